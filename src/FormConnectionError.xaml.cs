/*
 * Displays a given error message in a modal window that its button closes.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Welvatro.Forms
{
    /// <summary>
    /// Interaction logic for FormConnectionError.xaml
    /// </summary>
    public partial class FormConnectionError : MetroWindow
    {
        public FormConnectionError(string message)
        {
            this.InitializeComponent();
            this.tbxMessage.Text = message;
            // Constructing the window shows it modally and blocks until it is closed.
            this.ShowDialog();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
