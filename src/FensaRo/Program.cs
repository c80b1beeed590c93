using System;
using Avalonia;

namespace FensaRo;

internal sealed class Program
{
    /// <summary>
    /// Nothing that uses Avalonia may run before AppMain is called, since the platform is not set
    /// up until then.
    /// </summary>
    [STAThread]
    public static void Main(string[] args) => BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

    public static AppBuilder BuildAvaloniaApp()
        => AppBuilder.Configure<App>()
            .UsePlatformDetect()
            .WithInterFont()
            .LogToTrace();
}
