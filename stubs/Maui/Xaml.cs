// Stand-in for .NET MAUI's XAML loading (Microsoft.Maui.Controls.Xaml): builds the object tree of a .xaml
// that the app embeds under its path in the project, at InitializeComponent().
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Linq;

namespace Microsoft.Maui.Controls.Xaml;

public static class Extensions
{
	const string Maui = "http://schemas.microsoft.com/dotnet/2021/maui";
	const string ClrNamespace = "clr-namespace:";
	static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

	// fills root from its XAML: attributes, children, and events bound to root's own handlers
	public static TXaml LoadFromXaml<TXaml>(this TXaml root, string resourceId)
	{
		// Here resourceId names an embedded resource, while MAUI's public LoadFromXaml takes the
		// XAML text itself.
		Load(root, root, resourceId);
		return root;
	}

	static void Load(object target, object root, string resourceId)
	{
		using var stream = root.GetType().Assembly.GetManifestResourceStream(resourceId)
			?? throw new InvalidOperationException($"No XAML is embedded as {resourceId}");
		Fill(target, XElement.Load(stream), root, resourceId);
	}

	static void Fill(object target, XElement element, object root, string resourceId)
	{
		var type = target.GetType();
		// An attribute that matches no event, attached setter or writable property is kept as text
		// here, whereas MAUI raises a XAML error for it.
		foreach (var attribute in element.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration))
		{
			string name = attribute.Name.LocalName, text = attribute.Value;
			if (attribute.Name.Namespace == X)
			{
				// Only x:Name has an effect here; other x: attributes, such as x:Key, are ignored,
				// unlike in MAUI.
				if (name == "Name")
					((Element)target).StyleId = text;
			}
			else if (target is ResourceDictionary dictionary && name == nameof(ResourceDictionary.Source))
			{
				dictionary.Source = text;
				Load(dictionary, root, Path.Combine(Path.GetDirectoryName(resourceId), text));
			}
			else if (type.GetEvent(name) is EventInfo @event)
			{
				var handler = root.GetType().GetMethod(text, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					?? throw new InvalidOperationException($"{root.GetType()} has no handler {text}");
				@event.AddEventHandler(target, Delegate.CreateDelegate(@event.EventHandlerType, root, handler));
			}
			else if (AttachedSetter(name, element, root) is MethodInfo setter)
				setter.Invoke(null, [target, Convert(text, setter.GetParameters()[1].ParameterType)]);
			else if (type.GetProperty(name) is { CanWrite: true } property)
				property.SetValue(target, text.StartsWith('{') ? Markup(text, element, root) : Convert(text, property.PropertyType));
			else
				((BindableObject)target).Values[name] = text;
		}
		foreach (var child in element.Elements())
		{
			var dot = child.Name.LocalName.IndexOf('.');
			if (dot >= 0) // a property element, such as Grid.GestureRecognizers
			{
				var property = type.GetProperty(child.Name.LocalName[(dot + 1)..]);
				foreach (var value in child.Elements())
					Put(target, property, Create(value, root, resourceId));
			}
			else
				Put(target, type.GetProperty(type.GetCustomAttribute<ContentPropertyAttribute>().Name), Create(child, root, resourceId));
		}
	}

	static object Create(XElement element, object root, string resourceId)
	{
		var created = Activator.CreateInstance(TypeOf(element.Name, root));
		Fill(created, element, root, resourceId);
		return created;
	}

	static Type TypeOf(XName name, object root)
	{
		var space = name.NamespaceName;
		var type = space == Maui ? typeof(Element).Assembly.GetType("Microsoft.Maui.Controls." + name.LocalName)
			: space.StartsWith(ClrNamespace) ? root.GetType().Assembly.GetType(space[ClrNamespace.Length..] + "." + name.LocalName)
			: null;
		return type ?? throw new InvalidOperationException($"No type for the XAML element {name}");
	}

	// Owner.Property: Owner's static SetProperty, where it has one
	static MethodInfo AttachedSetter(string name, XElement element, object root)
	{
		var dot = name.IndexOf('.');
		return dot < 0 ? null : TypeOf(element.GetDefaultNamespace() + name[..dot], root).GetMethod("Set" + name[(dot + 1)..], BindingFlags.Static | BindingFlags.Public);
	}

	// {DataTemplate prefix:Type}, the one markup extension that the app uses
	static object Markup(string text, XElement element, object root)
	{
		// Any markup other than DataTemplate throws here, while MAUI also resolves extensions such
		// as StaticResource and Binding.
		if (text.Trim('{', '}').Split(' ', StringSplitOptions.RemoveEmptyEntries) is not ["DataTemplate", var typeName])
			throw new InvalidOperationException($"Unknown markup extension {text}");
		var colon = typeName.IndexOf(':');
		var space = colon < 0 ? element.GetDefaultNamespace() : element.GetNamespaceOfPrefix(typeName[..colon]);
		return new DataTemplate(TypeOf(space + typeName[(colon + 1)..], root));
	}

	// adds to a collection property, else sets it
	static void Put(object target, PropertyInfo property, object value)
	{
		if (property.GetValue(target) is IList list)
			list.Add(value);
		else
			property.SetValue(target, value);
	}

	static object Convert(string text, Type type) => TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
}
