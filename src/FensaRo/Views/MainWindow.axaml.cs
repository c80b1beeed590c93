/*
 * Code-behind for the main window: each button handler opens one of the platform's file pickers or
 * launchers, then hands a JSON flight, a KML path or the manual's address to the MainViewModel
 * held in DataContext. Loading and saving go through JsonSerializer with SavedFlight and
 * SaveFlightModel, while the view model writes the KML file itself.
 */
using System;
using System.Text.Json;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using FensaRo.Models;
using FensaRo.ViewModels;

namespace FensaRo.Views;

public partial class MainWindow : Window
{
    public MainWindow()
    {
        InitializeComponent();
    }

    /// <summary>
    /// This cast throws unless DataContext holds a MainViewModel, which App.CreateMainWindow and
    /// the tests set before the window is used.
    /// </summary>
    private MainViewModel ViewModel => (MainViewModel)this.DataContext!;

    /// <summary>
    /// Reads a flight saved by Save Flight and hands it to the view model.
    /// </summary>
    private async void OnLoadFlightClick(object? sender, RoutedEventArgs e)
    {
        var files = await this.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions { Title = "Load Flight" });
        // A cancelled picker gives an empty list, so nothing is loaded.
        if (files.Count == 0) return;

        await using var stream = await files[0].OpenReadAsync();
        this.ViewModel.LoadFlightModel(await JsonSerializer.DeserializeAsync<SavedFlight>(stream));
    }

    private async void OnSaveFlightClick(object? sender, RoutedEventArgs e)
    {
        var file = await this.StorageProvider.SaveFilePickerAsync(new FilePickerSaveOptions { Title = "Save Flight", DefaultExtension = "json" });
        // SaveFilePickerAsync gives null when the dialog is cancelled.
        if (file == null) return;

        await using var stream = await file.OpenWriteAsync();
        await JsonSerializer.SerializeAsync(stream, this.ViewModel.SaveFlightModel());
    }

    /// <summary>
    /// Export is offered only after a calculation, while the disclaimer stays accepted.
    /// </summary>
    private async void OnExportKMLClick(object? sender, RoutedEventArgs e)
    {
        // Checked before the picker opens, so no dialog appears when export is not allowed.
        if (!this.ViewModel.CanExportKMLFile()) return;

        var file = await this.StorageProvider.SaveFilePickerAsync(new FilePickerSaveOptions { Title = "Export KML", DefaultExtension = "kml" });
        // TryGetLocalPath gives null for a file with no local path, and ExportKMLFile needs a
        // path, so that case ends here just as a cancel does.
        var path = file?.TryGetLocalPath();
        if (path == null) return;

        await this.ViewModel.ExportKMLFile(path);
    }

    private async void OnUserManualClick(object? sender, RoutedEventArgs e)
    {
        // UserManualUri comes from the UserManualUri setting read in App.CreateMainWindow.
        await this.Launcher.LaunchUriAsync(new Uri(this.ViewModel.UserManualUri));
    }
}
