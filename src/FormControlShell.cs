/*
 * Wraps one user control in a dialog that cannot be resized and is centred on the main window. The
 * dialog sizes itself to the control and has a Close button below it, and both the control and the
 * button bind to the session data.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using Welvatro.UI.DataAccess;

namespace Welvatro.Forms
{
    /// <summary>
    /// A dialog that hosts one control, such as the bolt selection, over the session's data.
    /// </summary>
    public class FormControlShell : MetroWindow
    {
        public FormControlShell(CommonData data, UserControl control, string title)
        {
            Title = title;
            DataContext = data;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // CenterOwner needs this owner to place the dialog.
            Owner = Application.Current.MainWindow;

            // IsCancel lets Escape close the dialog, and IsDefault lets Enter close it.
            Button close = new Button { Content = "Close", IsCancel = true, IsDefault = true, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(8), Padding = new Thickness(16, 2, 16, 2) };
            close.Click += (sender, e) => Close();
            DockPanel panel = new DockPanel { Margin = new Thickness(8) };
            DockPanel.SetDock(close, Dock.Bottom);
            panel.Children.Add(close);
            // The control is added last, so the DockPanel's default LastChildFill gives it all the
            // space above the docked button.
            panel.Children.Add(control);
            Content = panel;
        }
    }
}
