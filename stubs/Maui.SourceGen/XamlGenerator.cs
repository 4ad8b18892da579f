// Stand-in for .NET MAUI's XAML build step: for each .xaml with an x:Class, writes that partial class's
// InitializeComponent(), which loads the XAML embedded under its path in the project, and a field for each
// x:Name, typed by its element.
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Microsoft.CodeAnalysis;

namespace Maui.SourceGen;

[Generator]
public class XamlGenerator : IIncrementalGenerator
{
	const string Maui = "http://schemas.microsoft.com/dotnet/2021/maui";
	const string ClrNamespace = "clr-namespace:";
	static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2009/xaml";

	public void Initialize(IncrementalGeneratorInitializationContext context)
	{
		var projectDirectory = context.AnalyzerConfigOptionsProvider.Select((options, _) =>
			options.GlobalOptions.TryGetValue("build_property.MSBuildProjectDirectory", out var directory) ? directory : "");
		var xamlFiles = context.AdditionalTextsProvider.Where(file => file.Path.EndsWith(".xaml")).Combine(projectDirectory);
		context.RegisterSourceOutput(xamlFiles, (output, xaml) =>
		{
			var (file, directory) = xaml;
			var root = XElement.Parse(file.GetText().ToString());
			var className = (string)root.Attribute(X + "Class");
			if (className == null)
				return;
			var dot = className.LastIndexOf('.');
			var named = root.DescendantsAndSelf().Where(element => element.Attribute(X + "Name") != null).ToList();
			var source = new StringBuilder()
				.AppendLine($"namespace {className.Substring(0, dot)};")
				.AppendLine($"partial class {className.Substring(dot + 1)}")
				.AppendLine("{");
			foreach (var element in named)
				source.AppendLine($"\tprivate {TypeName(element)} {element.Attribute(X + "Name").Value};");
			source.AppendLine("\tprivate void InitializeComponent()")
				.AppendLine("\t{")
				.AppendLine($"\t\tglobal::Microsoft.Maui.Controls.Xaml.Extensions.LoadFromXaml(this, \"{file.Path.Substring(directory.Length + 1)}\");");
			foreach (var element in named)
				source.AppendLine($"\t\t{element.Attribute(X + "Name").Value} = global::Microsoft.Maui.Controls.ElementExtensions.FindByName<{TypeName(element)}>(this, \"{element.Attribute(X + "Name").Value}\");");
			output.AddSource(className + ".g.cs", source.AppendLine("\t}").AppendLine("}").ToString());
		});
	}

	static string TypeName(XElement element)
	{
		var space = element.Name.NamespaceName;
		// A clr-namespace is used whole after its prefix as the C# namespace, so an ;assembly=
		// part would end up in the type name; MAUI's own generator splits that part off.
		return "global::" + (space == Maui ? "Microsoft.Maui.Controls" : space.Substring(ClrNamespace.Length)) + "." + element.Name.LocalName;
	}
}
