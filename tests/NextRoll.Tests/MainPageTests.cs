/*
 * Drives MainPage through its grid taps, buttons and entries, then checks the roll shown in
 * firstRollEntry and the grid cell of playerMarker. Each test instance makes its own temporary
 * data folder and starts the app on it, so saved rolls never carry over between tests. A second
 * Start on the same folder reopens the same database.
 */
using static NextRoll.Tests.StartTests;

namespace NextRoll.Tests;

// MainPage's jobs, through the page that the app loads from MainPage.xaml
public class MainPageTests
{
	readonly string dataHome = Directory.CreateTempSubdirectory().FullName;
	readonly MainPage page;

	public MainPageTests() => page = Start(dataHome);

	string NextRoll => page.FindByName<Entry>("firstRollEntry").Text;

	(int, int) Marker()
	{
		var marker = page.FindByName<Frame>("playerMarker");
		return (Grid.GetRow(marker), Grid.GetColumn(marker));
	}

	/// <summary>
	/// Fails the test when the cell is off the grid, because SendTapped then returns false.
	/// </summary>
	void Tap(int row, int column) => Assert.True(page.FindByName<Grid>("grid").SendTapped(row, column));

	void Insert(string roll)
	{
		page.FindByName<Entry>("rollEntry").Text = roll;
		Click(page, "Insert Roll");
	}

	void Answer(string buttonText, string answer)
	{
		// DisplayAlert reads its answer from the next line of standard input, so the answer has to
		// be queued before the click that raises the alert.
		Console.SetIn(new StringReader(answer + "\n"));
		Click(page, buttonText);
	}

	[Fact]
	public void TapOnSquareMovesMarkerThere()
	{
		Tap(0, 3);
		Assert.Equal((0, 3), Marker());
	}

	[Theory]
	[InlineData(0, 0, 0, 1)]
	[InlineData(0, 10, 1, 10)]
	[InlineData(10, 10, 10, 9)]
	[InlineData(10, 0, 9, 0)]
	public void MoveMarkerStepsOneSquareClockwise(int row, int column, int nextRow, int nextColumn)
	{
		Tap(row, column);
		Click(page, "Move Marker");
		Assert.Equal((nextRow, nextColumn), Marker());
	}

	[Fact]
	public void InsertRollSavesNumbersAndShowsTheFirst()
	{
		Insert("abc");
		Assert.Equal("0", NextRoll);
		Assert.Equal("abc", page.FindByName<Entry>("rollEntry").Text);

		Insert("4");
		Assert.Equal("4", NextRoll);
		Assert.Equal("", page.FindByName<Entry>("rollEntry").Text);

		Insert("7");
		Assert.Equal("4", NextRoll);
	}

	[Fact]
	public void ShowNextPositionMovesByFirstRollRoundCorners()
	{
		Click(page, "Show Next Postion");
		Assert.Equal((10, 10), Marker());

		Tap(10, 2);
		Insert("5");
		Click(page, "Show Next Postion");
		// From (10,2), five steps clockwise go left to (10,0) and then up to (7,0).
		Assert.Equal((7, 0), Marker());

		Answer("Confirm Roll", "Yes");
		Insert("17");
		Tap(0, 5);
		Click(page, "Show Next Postion");
		// Seventeen steps from (0,5): five to (0,10), ten down to (10,10) and two left to (10,8).
		Assert.Equal((10, 8), Marker());
	}

	[Fact]
	public void ConfirmRollDeletesFirstRollOnYes()
	{
		Insert("4");
		Insert("7");

		Answer("Confirm Roll", "No");
		Assert.Equal("4", NextRoll);
		Answer("Confirm Roll", "Yes");
		Assert.Equal("7", NextRoll);
		Answer("Confirm Roll", "Yes");
		Assert.Equal("0", NextRoll);
	}

	[Fact]
	public void ClearSavedRollsDeletesAllOnYes()
	{
		Insert("4");
		Insert("7");

		Answer("Clear Saved Rolls", "No");
		Assert.Equal("4", NextRoll);
		Answer("Clear Saved Rolls", "Yes");
		Assert.Equal("0", NextRoll);
		Assert.Equal("0", Start(dataHome).FindByName<Entry>("firstRollEntry").Text);
	}
}
