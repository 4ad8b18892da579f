/*
 * Builds the app's main page as a shell, handing it the database it receives.
 */
using NextRoll.Database;

namespace NextRoll;

public partial class App : Application
{
	public App(RollDb database)
	{
		InitializeComponent();

		MainPage = new AppShell(database);
	}
}
