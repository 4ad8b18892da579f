// Console stand-in for the phone platform that starts NextRoll: it calls MauiProgram.CreateMauiApp(), shows the page
// that the app's Shell shows, as text, and hands it the user's commands from standard input, one a line:
// tap ROW COLUMN, click TEXT, type NAME [TEXT], quit. An alert is answered by the next line.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;
using NextRoll;

var app = MauiProgram.CreateMauiApp().Services.GetRequiredService<Application>();
var page = ((Shell)app.MainPage).CurrentPage;
Show(page);
while (Console.ReadLine()?.Trim() is string line && line != "quit")
{
	var space = line.IndexOf(' ');
	var (command, rest) = space < 0 ? (line, "") : (line[..space], line[(space + 1)..].Trim());
	var views = page.GetVisualTreeDescendants().ToList();
	switch (command)
	{
		case "tap" when rest.Split(' ', StringSplitOptions.RemoveEmptyEntries) is [var row, var column]
			&& int.TryParse(row, out var r) && int.TryParse(column, out var c):
			if (!views.OfType<Grid>().Any(grid => grid.SendTapped(r, c)))
				Console.WriteLine($"There is no square at row {r}, column {c}.");
			break;
		case "click":
			if (views.OfType<Button>().FirstOrDefault(button => button.Text == rest) is Button pressed)
				pressed.SendClicked();
			else
				Console.WriteLine($"There is no button \"{rest}\".");
			break;
		case "type":
			var nameEnd = rest.IndexOf(' ');
			var (name, text) = nameEnd < 0 ? (rest, "") : (rest[..nameEnd], rest[(nameEnd + 1)..]);
			if (page.FindByName<Entry>(name) is not Entry entry)
				Console.WriteLine($"There is no entry \"{name}\".");
			else if (entry.IsReadOnly)
				Console.WriteLine($"{name} is read-only.");
			else
				entry.Text = text;
			break;
		default:
			Console.WriteLine($"Unknown command \"{line}\": tap ROW COLUMN, click TEXT, type NAME [TEXT] or quit.");
			break;
	}
	Show(page);
}

// the page as text, in the XAML's order
static void Show(Page page)
{
	Console.WriteLine($"== {page.Title} ==");
	foreach (var view in page.GetVisualTreeDescendants())
	{
		switch (view)
		{
			case Label label:
				Console.WriteLine(label.Text);
				break;
			case Button button:
				Console.WriteLine($"[{button.Text}]");
				break;
			case Entry entry:
				Console.WriteLine($"{entry.StyleId}: {entry.Text}");
				break;
			case Grid grid:
				foreach (var named in grid.Children.Where(child => child.StyleId != null))
					Console.WriteLine($"{named.StyleId}: row {Grid.GetRow(named)}, column {Grid.GetColumn(named)}");
				break;
		}
	}
	Console.WriteLine();
}
