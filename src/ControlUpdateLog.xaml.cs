using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Diagnostics;

namespace Welvatro.Forms
{
    /// <summary>
    /// Interaktionslogik für ControlUpdateLog.xaml
    /// </summary>
    public partial class ControlUpdateLog : UserControl
    {
        public ControlUpdateLog()
        {
            InitializeComponent();
            // The log ships beside the program; the link needs its absolute address.
            linkUpdateLog.NavigateUri = new System.Uri(System.IO.Path.Combine(System.AppContext.BaseDirectory, "UpdateLog.txt"));
        }

        private void link_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute hands the link to the default browser; without it .NET tries to
            // start the address as an executable.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
