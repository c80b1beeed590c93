using Avalonia.Controls;

namespace FensaRo.Views;

public partial class OtherCalculationsView : UserControl
{
    /// <summary>
    /// The markup binds to OtherCalculationsModel, so DataContext must be one.
    /// </summary>
    public OtherCalculationsView()
    {
        InitializeComponent();
    }
}
