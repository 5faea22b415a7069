using System.Windows.Controls;
using Welvatro.Data;
using Welvatro.UI.DataAccess;

namespace Welvatro.Forms
{
    /// <summary>
    /// Edits one bolt group in place: its size, from the standard sizes of the drawing's units,
    /// and its number of bolts.
    /// </summary>
    public partial class ControlBoltSelection : UserControl
    {
        public ControlBoltSelection(CommonData data, Bolt bolt)
        {
            InitializeComponent();
            cbxBoltSize.ItemsSource = CommonMethods.BoltSizes(data.Units);
            DataContext = bolt;
        }
    }
}
