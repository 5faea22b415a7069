using System.Windows;
using System.Windows.Controls;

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
        /// Each pick flips the branch between open and closed. Selected bubbles from nested items,
        /// so a child pick also reaches its parent's handler.
        /// </summary>
        private void treeView_Select(object sender, RoutedEventArgs e)
        {
            ((TreeViewItem)sender).IsExpanded = !((TreeViewItem)sender).IsExpanded;
        }

    }
}
