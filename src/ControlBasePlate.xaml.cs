using System.Windows.Controls;

namespace Welvatro.Forms;

/// <summary>
/// Interaction logic for ControlBasePlate.xaml
/// </summary>
public partial class ControlBasePlate : UserControl
{
    /// <summary>
    /// The unit captions that the fields bind to through their UserControl ancestor.
    /// </summary>
    public UnitConversion UnitConversion { get; set; }

    /// <summary>
    /// Sets no DataContext; the XAML bindings use the one inherited from the parent.
    /// </summary>
    public ControlBasePlate()
    {
        InitializeComponent();
    }
}
