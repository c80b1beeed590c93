using Avalonia.Controls;
using SkiaSharp;
using Avalonia.Threading;

namespace FensaRo.Views;

/// <summary>
/// Code-behind for the Flight Picture Data View
/// </summary>
public partial class FlightPictureDataView : UserControl
{
    public FlightPictureDataView()
    {
        // Loads the markup; nothing in the view is built before this call.
        InitializeComponent();
    }
}
