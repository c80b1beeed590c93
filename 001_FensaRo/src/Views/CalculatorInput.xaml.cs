using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Styling;

namespace FensaRo.Views;

public partial class CalculatorView : UserControl
{
    public CalculatorView()
    {
        // InitializeComponent loads the markup; named controls exist only after it returns.
        InitializeComponent();
    }
}
