/*
 * Shear clip angle panel with two bolt buttons, one for the bolts into the column and one for
 * those into the gusset. Each opens the same modal bolt selection window on its own bolt object
 * under SelectedMember.WinConnect.ShearClipAngle.
 */
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using System.Windows.Controls;
using System.Windows;

namespace Welvatro.Forms
{
    public partial class ControlClipAngleBrace : UserControl
    {
        private CommonData _data;

        //---------------------------------------------------------------------
        // Constructor
        //---------------------------------------------------------------------
        public ControlClipAngleBrace(CommonData data)
        {
            InitializeComponent();
            _data = data;
        }

        //---------------------------------------------------------------------
        // Events
        //---------------------------------------------------------------------
        private void btnBoltColumn_Click(object sender, RoutedEventArgs e)
        {
            // Column-side bolt; ShowDialog blocks until the selection window closes.
            FormControlShell frmShell = new FormControlShell(_data, new ControlBoltSelection(_data, _data.SelectedMember.WinConnect.ShearClipAngle.BoltOnColumn), "Bolt Selection");
            frmShell.ShowDialog();
        }

        private void btnBoltGusset_Click(object sender, RoutedEventArgs e)
        {
            // Gusset-side bolt of the same clip angle, opened the same way as the column button.
            FormControlShell frmShell = new FormControlShell(_data, new ControlBoltSelection(_data, _data.SelectedMember.WinConnect.ShearClipAngle.BoltOnGusset), "Bolt Selection");
            frmShell.ShowDialog();
        }
    }
}
