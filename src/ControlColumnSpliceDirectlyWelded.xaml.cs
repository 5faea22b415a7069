/*
 * Holds the shared CommonData for the directly welded column splice form, lets the splice groupbox
 * size itself when CommonDataStatic.LicenseMinimumNext is set, and opens a modal dialog for
 * editing the splice's bolt.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Welvatro.Data;
using Welvatro.UI.DataAccess;

namespace Welvatro.Forms
{
	public partial class ControlColumnSpliceDirectlyWelded : UserControl
	{
       private CommonData _data;

        public ControlColumnSpliceDirectlyWelded(ref CommonData data)
        {
            InitializeComponent();
            _data = data;

                    // In LiteVersion, the groupbox border is too small vertically
            if (CommonDataStatic.LicenseMinimumNext)
            {
                // A NaN height makes WPF size the groupbox to fit its content instead of using a
                // fixed height.
                this.gbxSpliceData.Height = Double.NaN;
            }
        }

        #region Events

        private void btnBolt_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            FormControlShell frmShell = new FormControlShell(_data, new ControlBoltSelection(_data, _data.ColumnSplice.Bolt), "Bolt Selection");
            frmShell.ShowDialog();
        }

        #endregion
	}
}
