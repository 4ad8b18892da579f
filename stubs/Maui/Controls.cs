// Stand-in for .NET MAUI's controls (Microsoft.Maui.Controls), which this machine's NuGet does not serve.
// Only the members that NextRoll's C#, its XAML and the console host use; nothing is drawn. A XAML attribute
// that no code reads (colours, sizes, options) is kept as its text in Values.
using System.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui.Controls;

// names the property that a XAML element's children go to
[AttributeUsage(AttributeTargets.Class)]
public sealed class ContentPropertyAttribute(string name) : Attribute
{
	public string Name { get; } = name;
}

public class BindableObject : INotifyPropertyChanged
{
	// attached properties, by "Owner.Name", and the XAML attributes that no property takes, as their text
	internal readonly Dictionary<string, object> Values = new();

#pragma warning disable CS0067 // nothing here binds to it
	/// <summary>
	/// Never raised in this stub, unlike MAUI, where setting a bindable property raises it.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged;
#pragma warning restore CS0067
}

public class Element : BindableObject
{
	// the element's x:Name
	public string StyleId { get; set; }
}

public static class ElementExtensions
{
	// the element and all below it, in the XAML's order
	public static IEnumerable<Element> GetVisualTreeDescendants(this Element element)
	{
		IEnumerable<Element> children = element switch
		{
			ContentPage page when page.Content != null => [page.Content],
			Layout layout => layout.Children,
			_ => [],
		};
		return children.SelectMany(GetVisualTreeDescendants).Prepend(element);
	}

	public static T FindByName<T>(this Element element, string name) where T : Element =>
		element.GetVisualTreeDescendants().OfType<T>().FirstOrDefault(named => named.StyleId == name);
}

public class View : Element
{
	public IList<TapGestureRecognizer> GestureRecognizers { get; } = new List<TapGestureRecognizer>();
}

public class TapGestureRecognizer : BindableObject
{
	public event EventHandler Tapped;

	internal void SendTapped(View sender) => Tapped?.Invoke(sender, EventArgs.Empty);
}

/// <summary>
/// Has no Content in this stub, unlike MAUI's Frame, which holds one child view as its Content.
/// </summary>
public class Frame : View
{
}

public class Label : View
{
	public string Text { get; set; }
}

public class Entry : View
{
	public string Text { get; set; }

	public bool IsReadOnly { get; set; }
}

public class Button : View
{
	public string Text { get; set; }

	public event EventHandler Clicked;

	// what the platform calls when the button is pressed
	public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
}

[ContentProperty(nameof(Children))]
public class Layout : View
{
	public IList<View> Children { get; } = new List<View>();
}

public class StackLayout : Layout
{
}

public class VerticalStackLayout : Layout
{
}

public class Grid : Layout
{
	public static int GetRow(BindableObject bindable) => bindable.Values.TryGetValue("Grid.Row", out var row) ? (int)row : 0;

	public static int GetColumn(BindableObject bindable) => bindable.Values.TryGetValue("Grid.Column", out var column) ? (int)column : 0;

	public static void SetRow(BindableObject bindable, int value) => bindable.Values["Grid.Row"] = value;

	public static void SetColumn(BindableObject bindable, int value) => bindable.Values["Grid.Column"] = value;

	public int GetRow(View view) => GetRow((BindableObject)view);

	public int GetColumn(View view) => GetColumn((BindableObject)view);

	// Stand-in for a finger on the cell at row, column: the topmost view there with a tap recognizer takes the tap,
	// else the grid's own recognizers get it. False when the cell is off the grid.
	public bool SendTapped(int row, int column)
	{
		if (row < 0 || column < 0 || row >= Count("RowDefinitions") || column >= Count("ColumnDefinitions"))
			return false;
		View target = Children.LastOrDefault(child => GetRow(child) == row && GetColumn(child) == column && child.GestureRecognizers.Count > 0) ?? this;
		foreach (var recognizer in target.GestureRecognizers)
			recognizer.SendTapped(target);
		return true;
	}

	// how many rows or columns the XAML's "*,*,..." defines
	int Count(string definitions) => Values.TryGetValue(definitions, out var text) ? ((string)text).Split(',').Length : 1;
}

public class Page : Element
{
	public string Title { get; set; }

	// Stand-in for the platform's alert: writes it to standard output and takes the answer from the next line of standard input.
	public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
	{
		Console.WriteLine($"{title}: {message} [{accept}] [{cancel}]");
		return Task.FromResult(Console.ReadLine()?.Trim() == accept);
	}
}

[ContentProperty(nameof(Content))]
public class ContentPage : Page
{
	public View Content { get; set; }
}

[ContentProperty(nameof(Items))]
public class Shell : Page
{
	Page currentPage;

	public IList<ShellContent> Items { get; } = new List<ShellContent>();

	// the first item's page, made from its template when it is first shown
	public Page CurrentPage => currentPage ??= (Page)Items[0].ContentTemplate.CreateContent();
}

public class ShellContent : BindableObject
{
	public DataTemplate ContentTemplate { get; set; }
}

public class DataTemplate(Type type)
{
	// made through the app's services, so that it gets what they hold
	public object CreateContent() => ActivatorUtilities.GetServiceOrCreateInstance(MauiApp.Current.Services, type);
}

public class Application : Element
{
	public Application() => Current = this;

	public static Application Current { get; private set; }

	public Page MainPage { get; set; }

	public ResourceDictionary Resources { get; set; }
}

/// <summary>
/// Holds no resources in this stub, unlike MAUI's, which is a dictionary of keyed resources.
/// </summary>
public class ResourceDictionary
{
	public IList<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

	// the XAML, beside the one that names it, whose dictionary this one is
	public string Source { get; set; }
}
