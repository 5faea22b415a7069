using System.Windows;
using System.Windows.Controls;
using Welvatro.UI.DataAccess;

namespace Welvatro.Forms
{
    /// <summary>
    /// Interaction logic for ControlProjectBatchEdit.xaml
    /// </summary>
    public partial class ControlProjectBatchEdit : UserControl
    {
        public ControlProjectBatchEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The bolt sizes are those of the drawing's units, and follow each switch of the units.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CommonData data = (CommonData)DataContext;
            cbxBoltSize.ItemsSource = CommonMethods.BoltSizes(data.Units);
            data.PropertyChanged += (s, args) =>
            {
                if (args.PropertyName == "Units")
                    cbxBoltSize.ItemsSource = CommonMethods.BoltSizes(data.Units);
            };
        }
        /// <summary>
        /// Each pick flips the branch between open and closed. Selected bubbles, so the pick is
        /// handled here: otherwise it would also flip every branch that holds the item, and
        /// focusing a box would close the branches that show it.
        /// </summary>
        private void treeView_Select(object sender, RoutedEventArgs e)
        {
            ((TreeViewItem)sender).IsExpanded = !((TreeViewItem)sender).IsExpanded;
            e.Handled = true;
        }

    }
}
