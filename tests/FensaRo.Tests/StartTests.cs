/*
 * Headless Avalonia tests that build the main window through the same factory the program's start
 * uses, show it, then check its controls against the view model set as its DataContext. They cover
 * the disclaimer text, Calculate staying disabled until the disclaimer is accepted, unticking
 * sending the tabs back to the first tab, the update line after the service check, and where the
 * user manual location comes from.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using FensaRo.ViewModels;
using FensaRo.Views;

namespace FensaRo.Tests;

/// <summary>
/// The main window as the program's start builds it, shown headless.
/// </summary>
[Collection("server")]
public class StartTests
{
    private static MainWindow Start()
    {
        var window = App.CreateMainWindow();
        window.Show();
        return window;
    }

    private static T Find<T>(Window window, Func<T, bool> match) where T : Control
    {
        // Single throws if no control or more than one control matches, so each predicate must
        // pick out exactly one control. Distinct stops a control reached twice from counting
        // twice.
        return window.GetLogicalDescendants().OfType<T>().Distinct().Single(match);
    }

    [AvaloniaFact]
    public void Start_ShowsLegalDisclaimer()
    {
        var window = Start();

        var text = window.FindControl<TextBlock>("DisclaimerTextBlock")!.Text;
        Assert.StartsWith("LEGAL DISCLAIMER", text);
        Assert.Equal(((MainViewModel)window.DataContext!).DisclaimerText, text);
    }

    [AvaloniaFact]
    public void Calculate_WaitsForDisclaimer_AndUntickingSendsTabsBack()
    {
        var window = Start();
        var viewModel = (MainViewModel)window.DataContext!;
        var calculate = Find<Button>(window, b => "Calculate".Equals(b.Content));
        var accept = Find<CheckBox>(window, c => c.Content is string s && s.Contains("accept"));
        // IsEffectivelyEnabled also takes in disabled parents and the bound command's state, not
        // only the button's own flag.
        Assert.False(calculate.IsEffectivelyEnabled);

        accept.IsChecked = true;
        Assert.True(viewModel.AcceptedDisclaimer);
        Assert.True(calculate.IsEffectivelyEnabled);

        var tabs = window.GetLogicalDescendants().OfType<TabControl>().Distinct().ToList();
        // Both tab controls move to index 2, and the bindings carry that into the view model.
        tabs.ForEach(t => t.SelectedIndex = 2);
        Assert.Equal((2, 2), (viewModel.SelectedParameterTab, viewModel.SelectedViewTab));

        accept.IsChecked = false;
        Assert.False(calculate.IsEffectivelyEnabled);
        Assert.All(tabs, t => Assert.Equal(0, t.SelectedIndex));
    }

    [AvaloniaFact]
    public void Start_ShowsUpdateLine_WhenServiceHasNewerVersion()
    {
        var window = Start();
        var viewModel = (MainViewModel)window.DataContext!;
        var updateLine = Find<TextBlock>(window, t => t.Text?.Contains("update") == true);

        // The update check finishes asynchronously, so queued UI-thread jobs are run while
        // waiting.
        ServerFixture.WaitFor(() => viewModel.UpdateAvailable, () => Dispatcher.UIThread.RunJobs());
        Assert.True(updateLine.IsVisible);
    }

    [AvaloniaFact]
    public void Start_TakesUserManualFromSettings()
    {
        Environment.SetEnvironmentVariable("UserManualUri", "file:///tmp/FensaRoManual.pdf");
        try
        {
            Assert.Equal("file:///tmp/FensaRoManual.pdf", ((MainViewModel)Start().DataContext!).UserManualUri);
        }
        finally
        {
            // The variable is process-wide, so it is cleared even when the assertion fails and
            // later tests get the default.
            Environment.SetEnvironmentVariable("UserManualUri", null);
        }
        Assert.Equal("https://www.fensaro.example/files/UserManual.pdf", ((MainViewModel)Start().DataContext!).UserManualUri);
    }
}
