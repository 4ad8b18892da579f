using Microsoft.Extensions.DependencyInjection;

// the app keeps its data folder in the environment and answers alerts from standard input
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NextRoll.Tests;

public class StartTests
{
	// starts the app as its platform does, with its data in dataHome, and gives the page that its Shell shows
	internal static MainPage Start(string dataHome)
	{
		// On Linux, LocalApplicationData follows XDG_DATA_HOME, so this puts the database file in
		// dataHome.
		Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
		var app = MauiProgram.CreateMauiApp().Services.GetRequiredService<Application>();
		return (MainPage)((Shell)app.MainPage).CurrentPage;
	}

	internal static void Click(Page page, string text) =>
		page.GetVisualTreeDescendants().OfType<Button>().Single(button => button.Text == text).SendClicked();

	[Fact]
	public void StartShowsFirstSavedRollAndKeepsItAcrossRestarts()
	{
		var dataHome = Directory.CreateTempSubdirectory().FullName;
		var page = Start(dataHome);
		Assert.Equal("0", page.FindByName<Entry>("firstRollEntry").Text);

		page.FindByName<Entry>("rollEntry").Text = "6";
		Click(page, "Insert Roll");

		// A second start on the same folder reads the saved 6 back.
		Assert.Equal("6", Start(dataHome).FindByName<Entry>("firstRollEntry").Text);
	}
}
