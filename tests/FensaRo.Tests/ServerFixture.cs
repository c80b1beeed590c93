using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Avalonia;
using Avalonia.Headless;
using FensaRo;
using FensaRo.Data.Services;
using FensaRo.Tests;
using FensaRo.ViewModels;
using Microsoft.Extensions.Configuration;
using Microsoft.FeatureManagement;

[assembly: AvaloniaTestApplication(typeof(TestAppBuilder))]

namespace FensaRo.Tests;

public class TestAppBuilder
{
    public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
}

/// <summary>
/// Starts the stand-in data server on a free loopback port for the tests that share it, and
/// points the program's settings at it.
/// </summary>
public class ServerFixture : IDisposable
{
    private readonly Process server;

    public string BaseAddress { get; }

    public ServerFixture()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        this.BaseAddress = $"http://127.0.0.1:{port}";
        var dll = typeof(ServerFixture).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "PelteTraServer").Value!;
        this.server = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" --urls {this.BaseAddress}") { UseShellExecute = false })!;
        Environment.SetEnvironmentVariable("DataService__BaseAddress", this.BaseAddress);

        using var client = new HttpClient();
        var deadline = DateTime.Now.AddSeconds(60);
        while (true)
        {
            try
            {
                if (client.GetAsync(this.BaseAddress + "/api/Aircraft/All").Result.IsSuccessStatusCode) return;
            }
            catch (AggregateException) when (DateTime.Now < deadline)
            {
            }
            Thread.Sleep(200);
        }
    }

    /// <summary>
    /// A view model over the real data service, as the start makes it, once its aircraft are in.
    /// </summary>
    public MainViewModel CreateViewModel()
    {
        var featureManager = new FeatureManager(new ConfigurationFeatureDefinitionProvider(new ConfigurationBuilder().Build()));
        var viewModel = new MainViewModel(new PelteTraDataService(this.BaseAddress), featureManager);
        WaitFor(() => viewModel.Aircraft.Count > 1);
        return viewModel;
    }

    /// <summary>
    /// Waits until the condition holds, for the view model's work that its constructor leaves
    /// running.
    /// </summary>
    public static void WaitFor(Func<bool> condition, Action? pump = null)
    {
        var deadline = DateTime.Now.AddSeconds(20);
        while (!condition())
        {
            Assert.True(DateTime.Now < deadline, "timed out");
            pump?.Invoke();
            Thread.Sleep(20);
        }
    }

    public void Dispose()
    {
        this.server.Kill(true);
        this.server.Dispose();
    }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture>
{
}
