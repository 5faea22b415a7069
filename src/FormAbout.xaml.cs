/*
 * Shows an About window owned by the application's main window. Its buttons either open the EULA
 * file in its default program or close the window.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using Welvatro.Data;
using System.Diagnostics;
using System.IO;

namespace Welvatro.Forms
{
    /// <summary>
    /// Interaction logic for FormAbout.xaml
    /// </summary>
    public partial class FormAbout : MetroWindow
    {
        public FormAbout()
        {
            this.InitializeComponent();
            // Setting Owner keeps this window above the main window and lets it minimize along
            // with it.
            this.Owner = Application.Current.MainWindow;
        }

        private void btnEULA_Click(object sender, RoutedEventArgs e)
        {
            // If the EULA file is missing, WriteResourceToFile writes it out first, so both
            // branches end by opening the same path.
            if (File.Exists(ConstString.FILE_EULA))
            {
                Process.Start(new ProcessStartInfo(ConstString.FILE_EULA) { UseShellExecute = true });
            }
            else
            {
                FileManipulatation fileManipulation = new FileManipulatation();
                fileManipulation.WriteResourceToFile(ConstString.FILE_EULA);
                Process.Start(new ProcessStartInfo(ConstString.FILE_EULA) { UseShellExecute = true });
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
