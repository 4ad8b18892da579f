/*
 * Builds the app's services: App, one shared RollDb on NextRoll.db3 in local app data, made here
 * at startup, and a new MainPage for each request.
 */
using Microsoft.Extensions.DependencyInjection;
using NextRoll.Database;

namespace NextRoll;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();
		builder.UseMauiApp<App>();

		string dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "NextRoll.db3");
		builder.Services.AddSingleton(new RollDb(dbPath));
		builder.Services.AddTransient<MainPage>();

		return builder.Build();
	}
}
