/*
 * Shows a dialog while batch processing runs and switches it to a completion message when
 * processing ends. After the window's opening transition finishes, a background worker polls a
 * shared static flag until the flag clears. Its completion handler then retitles the window and
 * relabels Cancel as OK.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.ComponentModel;
using System.Threading;
using Welvatro.Data;
using System.Windows.Controls;

namespace Welvatro.Forms
{
    /// <summary>
    /// Interaction logic for FormCancelProcessing.xaml
    /// </summary>
    public partial class FormCancelProcessing : MetroWindow
    {
        public FormCancelProcessing(bool alternateMessage)
        {
            this.InitializeComponent();

            // True selects the text that leaves out the PDF export note.
            if (alternateMessage)
            {
                this.tbxMessage.Text = "Processing connections...\r\rPress Cancel to end the process. ";
            }
            else
            {
                this.tbxMessage.Text = "Processing connections and exporting to PDF files...\r\rPress Cancel to end the process. Completed PDF files will remain.";
            }
            
        }



        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void MetroWindow_WindowTransitionCompleted(object sender, RoutedEventArgs e)
        {
            BackgroundWorker backGround = new BackgroundWorker();
            backGround.DoWork += this.BackGroundStatusCheck_DoWork;
            backGround.RunWorkerCompleted += this.BackGroundStatusCheck_Finished;
            backGround.RunWorkerAsync();
        }

        private void BackGroundStatusCheck_DoWork(object sender, DoWorkEventArgs e)
        {
            // This loop checks every 100 ms on a worker thread, so the dialog stays responsive
            // while it waits.
            while (CommonDataStatic.IsRunningBatchReports)
            {
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread that started it, so the controls can be
        /// set directly.
        /// </summary>
        private void BackGroundStatusCheck_Finished(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Title = "COMPLETE";
            this.tbxMessage.Text = "COMPLETE: All connections have been processed.";
            this.btnCancel.Content = "OK";
        }
    }
}
