using Avalonia;
using Avalonia.Controls;
using Avalonia.Data.Converters;
using Avalonia.Media;
using FensaRo.Converters;

namespace FensaRo.Views;

public partial class ScenarioView : UserControl
{
    /// <summary>
    /// Bindings expect a ScenarioModel as DataContext, per the markup's x:DataType.
    /// </summary>
    public ScenarioView()
    {
        InitializeComponent();
    }
}
