/*
 * Application shell whose constructor loads its layout from the paired XAML.
 */
using NextRoll.Database;

namespace NextRoll;

public partial class AppShell : Shell
{
	public AppShell(RollDb database)
	{
		InitializeComponent();
	}
}
