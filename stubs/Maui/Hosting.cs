// Stand-in for .NET MAUI's app hosting (Microsoft.Maui.Hosting), on the real Microsoft.Extensions.DependencyInjection.
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls;

namespace Microsoft.Maui.Hosting;

public class MauiApp
{
	MauiApp(IServiceProvider services) => Services = services;

	// the app last built: its services make the pages of data templates
	internal static MauiApp Current { get; private set; }

	public IServiceProvider Services { get; }

	public static MauiAppBuilder CreateBuilder() => new();

	internal static MauiApp Build(IServiceCollection services) => Current = new MauiApp(services.BuildServiceProvider());
}

public class MauiAppBuilder
{
	public IServiceCollection Services { get; } = new ServiceCollection();

	public MauiAppBuilder UseMauiApp<TApp>() where TApp : Application
	{
		Services.AddSingleton<Application, TApp>();
		return this;
	}

	public MauiApp Build() => MauiApp.Build(Services);
}
