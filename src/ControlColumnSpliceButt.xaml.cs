/*
 * Holds the shared CommonData for the butt column splice form and, when the bolt button is
 * clicked, opens a modal dialog where the splice's bolt is edited.
 */
using System.Windows;
using System.Windows.Controls;
using Welvatro.UI.DataAccess;
using Welvatro.Data;

namespace Welvatro.Forms
{
	public partial class ControlColumnSpliceButt : UserControl
	{
                private CommonData _data;

        public ControlColumnSpliceButt(ref CommonData data)
        {
            InitializeComponent();
             _data = data;
        }

        #region Events

        private void btnBolt_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the shell window closes.
            FormControlShell frmShell = new FormControlShell(_data, new ControlBoltSelection(_data, _data.ColumnSplice.Bolt), "Bolt Selection");
            frmShell.ShowDialog();
        }

        #endregion
	}
}
