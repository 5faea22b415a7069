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
        /// The bolt sizes follow the drawing's units, which may have changed since the last time.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            cbxBoltSize.ItemsSource = CommonMethods.BoltSizes(((CommonData)DataContext).Units);
        }
        /// <summary>
        /// Each pick flips the branch between open and closed. Selected bubbles from nested items,
        /// so a child pick also reaches its parent's handler.
        /// </summary>
        private void treeView_Select(object sender, RoutedEventArgs e)
        {
            ((TreeViewItem)sender).IsExpanded = !((TreeViewItem)sender).IsExpanded;
        }

    }
}
