using Welvatro.UI.DataAccess;
using Welvatro.Data;
using System.Windows.Controls;

namespace Welvatro.Forms;

/// <summary>
/// Interaction logic for ControlBeam.xaml
/// </summary>
public partial class ControlBeam : UserControl
{
    /// <summary>
    /// The unit captions that the fields bind to through their UserControl ancestor.
    /// </summary>
    public UnitConversion UnitConversion { get; set; }

    public ControlBeam( CommonData data )
    {
        InitializeComponent();

        // Read once: with inch units the span field stays hidden for this control's life.
        if (data.Units == EUnit.Inch)
        {
            stackPanelTopEl.Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
