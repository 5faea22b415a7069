using Welvatro.Data;
using System;
using System.Windows;
using System.Windows.Controls;

namespace Welvatro.Forms
{
    /// <summary>
    /// Interaction logic for ControlProjectRowDetail.xaml
    /// </summary>
    public partial class ControlProjectRowDetail : UserControl
    {
        ProjectConnection _data;

        public ControlProjectRowDetail()
        {
            InitializeComponent();
        }
        /// <summary>
        /// A context that is not a connection, such as the {DisconnectedItem} that WPF gives the
        /// details of a row whose list was replaced, leaves the control without one. Until a
        /// context is set, the field stays null.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _data = this.DataContext as ProjectConnection;
        }

        /// <summary>
        /// Any edit from a child control flags this row as changed, then raises a change with a
        /// null name so every bound property refreshes. Only the selected row shows its details,
        /// and the editor holds that connection, so ApplyChanges bubbles up for the main window to
        /// calculate it again.
        /// </summary>
        private void welvatroControl_DataChanged(object sender, EventArgs e)
        {
            _data.IsDirty = true;
            _data.OnPropertyChanged(null);
            RaiseEvent(new RoutedEventArgs(ControlProject.ApplyChangesEvent));
        }

        private void tbxName_GotFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).SelectAll();
        }
    }
}
