using System.Windows.Controls;

namespace Welvatro.Forms;

/// <summary>
/// Interaction logic for ControlBasePlate.xaml
/// </summary>
public partial class ControlBasePlate : UserControl
{
    /// <summary>
    /// Sets no DataContext; the XAML bindings use the one inherited from the parent.
    /// </summary>
    public ControlBasePlate()
    {
        InitializeComponent();
    }
}
