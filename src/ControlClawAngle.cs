/*
 * Claw angle panel whose only logic is a button that opens bolt selection for the selected
 * member's gusset bolt.
 */
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using System.Windows.Controls;
using System.Windows;

namespace Welvatro.Forms
{
    public partial class ControlClawAngle : UserControl
    {
        private CommonData _data;

        //---------------------------------------------------------------------
        // Constructor
        //---------------------------------------------------------------------
        public ControlClawAngle(CommonData data)
        {
            InitializeComponent();
            _data = data;
        }

        //---------------------------------------------------------------------
        // Events
        //---------------------------------------------------------------------
        private void btnBolt_Click(object sender, RoutedEventArgs e)
        {
            // Same modal shell as the brace panel, but it passes BoltGusset rather than BoltBrace,
            // so the gusset bolt is the one offered for selection.
            FormControlShell frmShell = new FormControlShell(_data, new ControlBoltSelection(_data, _data.SelectedMember.BoltGusset), "Bolt Selection");
            frmShell.ShowDialog();
        }
    }
}
