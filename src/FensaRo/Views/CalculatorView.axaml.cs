/*
 * Forwards the lookup and reset button clicks to the MainViewModel held in DataContext, running
 * the ICAO lookup only after the view model's check passes.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Styling;
using FensaRo.ViewModels;

namespace FensaRo.Views;

public partial class CalculatorView : UserControl
{
    public CalculatorView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// The cast runs on every access, so a DataContext that is null or not a MainViewModel throws
    /// here.
    /// </summary>
    private MainViewModel ViewModel => (MainViewModel)this.DataContext!;

    /// <summary>
    /// An empty ICAO code asks the data service nothing.
    /// </summary>
    private async void OnLookupClick(object? sender, RoutedEventArgs e)
    {
        if (await this.ViewModel.canlookupICAOCode())
        {
            await this.ViewModel.lookupICAOCode();
        }
    }

    private async void OnResetClick(object? sender, RoutedEventArgs e)
    {
        await this.ViewModel.ResetFlight();
    }
}
