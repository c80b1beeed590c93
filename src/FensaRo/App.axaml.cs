using System;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Microsoft.Extensions.Configuration;
using Microsoft.FeatureManagement;
using FensaRo.Data.Services;
using FensaRo.ViewModels;
using FensaRo.Views;

namespace FensaRo;

public partial class App : Application
{
    public override void Initialize()
    {
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            desktop.MainWindow = CreateMainWindow();
        }

        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>
    /// Builds the main window over a MainViewModel that talks to the data service named in the
    /// settings. appsettings.json beside the program is read first; environment variables override
    /// it, e.g. DataService__BaseAddress.
    /// </summary>
    public static MainWindow CreateMainWindow()
    {
        var config = new ConfigurationBuilder()
            .SetBasePath(AppContext.BaseDirectory)
            .AddJsonFile("appsettings.json", optional: true)
            .AddEnvironmentVariables()
            .Build();

        var dataService = new PelteTraDataService(config["DataService:BaseAddress"]!);
        var featureManager = new FeatureManager(new ConfigurationFeatureDefinitionProvider(config));
        var viewModel = new MainViewModel(dataService, featureManager)
        {
            UserManualUri = config["UserManualUri"]!
        };

        return new MainWindow { DataContext = viewModel };
    }
}
