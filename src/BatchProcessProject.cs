/*
 * Runs the project's connection calculations in bulk and can write one report per connection.
 * BatchSaveReports asks for a target file and format, then takes one of two paths. PDFs with
 * drawings go through the sequential path. Every other format goes through the threaded path,
 * which calculates selected and dirty connections in groups of twenty worker threads. Both paths
 * can show a cancel window on its own STA thread and poll whether it is still open. Each
 * connection goes through DoWork, which copies it into a fresh CommonData, calculates it, records
 * capacity and NG count on the connection, and exports.
 */
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Welvatro.Forms
{
    public class BatchProcessProject
    {
        /// <summary>
        /// Entry point for exporting; with no selected connection it only shows a warning. The
        /// dialog's chosen file name is used only for its folder, except for CSV, where it is
        /// passed on whole.
        /// </summary>
        public void BatchSaveReports(CommonData data, FormWelvatroMain formWelvatroMain)
        {
            if (data.ProjectFileStructure.ConnectionList.Any(c => c.IsSelected))
            {
                System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog
                {
                    AddExtension = true,
                    Filter = @"PDF (No Drawings) (*.pdf)|*.pdf",
                    Title = "Save and Overwrite All Reports To Selected Folder"
                };
                saveFileDialog.Filter += @"|PDF (Include Drawings) (*.pdf)|*.pdf";
                saveFileDialog.Filter += @"|Text File (*.txt) (Formatting and header will be lost)|*.txt";
                saveFileDialog.Filter += @"|Rich Text File (*.rtf) (Some formatting and header will be lost)|*.rtf";
                saveFileDialog.Filter += @"|CSV (*.csv) (One file for each shear type)|*.csv";
                // The placeholder name makes the dialog return a path inside the chosen folder,
                // and for every format but CSV the name part is then dropped.
                saveFileDialog.FileName = "SAVE AND OVERWRITE SELECTED REPORTS HERE";

                if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    string extension;
                    // FilterIndex is one-based and follows the order in which the filters were
                    // appended: 1 and 2 are PDF, 3 is text, 4 is RTF, and 5 falls to the default,
                    // CSV.
                    switch (saveFileDialog.FilterIndex)
                    {
                        case 1:
                        case 2:
                            extension = ".pdf";
                            break;
                        case 3:
                            extension = ".txt";
                            break;
                        case 4:
                            extension = ".rtf";
                            break;
                        default:
                            extension = ".csv";
                            break;
                    }

                    // Drawings use the sequential path, after SwitchToDrawing(false) is called on
                    // the main form; this path writes PDFs only for selected connections.
                    if (saveFileDialog.FilterIndex == 2)
                    {
                        formWelvatroMain.SwitchToDrawing(false);
                        BatchProcessCalculationsNoThreads(data, saveFileDialog.FileName);
                    }
                    else
                    {
                        // Every other format uses the threaded batch with saveReport set, so
                        // selected connections and any dirty ones are calculated and exported.
                        BatchProcessCalculations(data, true, extension, saveFileDialog.FileName);
                    }

                    // After an export, the connections that were calculated are marked clean: the
                    // threaded batch calculates the dirty ones too, the PDF with drawings only the
                    // selected ones.
                    foreach (ProjectConnection connection in data.ProjectFileStructure.ConnectionList)
                    {
                        if (saveFileDialog.FilterIndex != 2 || connection.IsSelected)
                            connection.IsDirty = false;
                    }
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("No connections selected to export.", "WARNING", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
            }
        }

        // Necessary for drawings to work.
        internal void BatchProcessCalculationsNoThreads(CommonData data, string directoryName)
        {
            // Processes selected connections one at a time on the calling thread, with DoWork's
            // showDrawing set. The cancel window is always started here; closing it stops the loop
            // before the next connection, while the current one finishes.
            Thread msgThread = null;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            CommonDataStatic.IsRunningBatchReports = true;
            // An empty name is left as it is; otherwise only the folder part of the dialog's file
            // name is kept, so each report becomes folder\name.pdf.
            if (directoryName != string.Empty)
            {
                directoryName = Path.GetDirectoryName(directoryName);
            }

            msgThread = new Thread(() =>
            {
                FormCancelProcessing formCancel = new FormCancelProcessing(false);
                formCancel.ShowDialog();
            });
            // The window runs its own ShowDialog loop on this thread, and UI windows require the
            // STA apartment, which must be set before Start.
            msgThread.SetApartmentState(ApartmentState.STA);
            msgThread.Start();


            foreach (ProjectConnection connection in data.ProjectFileStructure.ConnectionList.Where(c => c.IsSelected))
            {
                // Stop if the processing has been canceled.
                if (msgThread == null || msgThread.IsAlive)
                {
                    CommonDataStatic.LoadingFileInProgress = true;
                    // The 100 ms pause comes before each connection, and the flag is set again
                    // because DoWork clears it at its end.
                    Thread.Sleep(100);
                }
                else
                {
                    break;
                }

                DoWork(connection, true, directoryName, ".pdf", true);
            }

            CommonDataStatic.IsRunningBatchReports = false;
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
        }// Batch Update End

        /// <summary>
        /// Recalculates only dirty connections without exporting; the result is true if the batch
        /// was canceled or nothing was dirty.
        /// </summary>
        internal bool BatchProcessCalculations(CommonData data)
        {
            return BatchProcessCalculations(data, false, string.Empty, string.Empty);
        }

        /// <summary>
        /// Returns true when the user closed the cancel window, or when no connection was dirty and
        /// no report was asked for, and false once every group ran. Workers read connections by
        /// index from the shared list while they run, so the list must not change during the batch.
        /// </summary>
        internal bool BatchProcessCalculations(CommonData data, bool saveReport, string extension, string directoryName)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            List<Thread> listOfThreads = new List<Thread>();    // Keep track of every thread instance
            Thread msgThread = null;
            bool calcsCanceled = false;
            bool threadLimit = false;
            // Used as the loop bound: with 45 connections the groups start at 0, 20 and 40, and
            // the last group stops at index 44 through the Count check inside.
            int fileNumber = data.ProjectFileStructure.ConnectionList.Count;
            // Threads are created and started in groups of 20 connections, and each group is
            // waited for before the next one starts.
            int simulThreads = 20;

            // A cancel window is used for PDF export, or when more than 200 connections are dirty.
            if ((saveReport && extension == ".pdf") || data.ProjectFileStructure.ConnectionList.Count(p => p.IsDirty) > 200)
            {
                // threadLimit only decides whether a cancel window is shown; the group size stays
                // 20 either way.
                threadLimit = true;
            }

            CommonDataStatic.IsRunningBatchReports = true;
            // CSV keeps the full dialog file name, which ProjectExportCSV receives; other formats
            // keep just the folder.
            if (directoryName != string.Empty && extension != ".csv")
            {
                directoryName = Path.GetDirectoryName(directoryName);
            }

            // The batch runs if any connection is dirty or a report is wanted; otherwise the else
            // branch reports it like a cancel.
            if (data.ProjectFileStructure.ConnectionList.Count(p => p.IsDirty) > 0 | saveReport)
            {
                // If there are too many jobs, prompt the user with a cancel message box.
                if (threadLimit)
                {
                    // Add in a separate thread for the cancel button.
                    if (saveReport && extension == ".pdf")
                    {
                        // The PDF export passes false to FormCancelProcessing, and the large
                        // recalculation passes true.
                        msgThread = new Thread(() =>
                        {
                            FormCancelProcessing formCancel = new FormCancelProcessing(false);
                            formCancel.ShowDialog();
                        });
                    }
                    else
                    {
                        msgThread = new Thread(() =>
                        {
                            FormCancelProcessing formCancel = new FormCancelProcessing(true);
                            formCancel.ShowDialog();
                        });
                    }

                    msgThread.SetApartmentState(ApartmentState.STA);
                    msgThread.Start();
                }

                for (int startFileNumber = 0; startFileNumber <= fileNumber; startFileNumber += simulThreads)
                {
                    if (calcsCanceled == false)
                    {
                        for (int innerNumber = 0; innerNumber < simulThreads; innerNumber++)
                        {
                            // fileIndex is declared inside the loop, so each lambda captures its
                            // own value rather than the last value of a shared variable.
                            int fileIndex = innerNumber + startFileNumber; // send this value to dowork (fileIndex)
                            if (fileIndex < data.ProjectFileStructure.ConnectionList.Count)
                            {
                                /*it sends this to dowork (array position)*/
                                if ((saveReport && data.ProjectFileStructure.ConnectionList[fileIndex].IsSelected) || data.ProjectFileStructure.ConnectionList[fileIndex].IsDirty)
                                {
                                    // A thread is made for a selected connection when exporting,
                                    // or for any dirty one, and the others in the group are
                                    // skipped. Each worker builds its own CommonData in DoWork, so
                                    // only the connection object is shared.
                                    Thread t = new Thread(() =>
                                    {
                                        DoWork(data.ProjectFileStructure.ConnectionList[fileIndex], saveReport, directoryName, extension, false);
                                    });
                                    // SetApartmentState only works before Start, which is why it
                                    // is called while the thread is created.
                                    t.SetApartmentState(System.Threading.ApartmentState.STA);
                                    listOfThreads.Add(t);
                                }
                            }
                        }

                        // All threads of a group are created first and then started together, and
                        // the group is waited for, so at most 20 workers run at once.
                        foreach (Thread t in listOfThreads)
                        {
                            t.Start();
                        }


                        // Every group is waited for, so that the CSV, and the caller's totals, come
                        // after the calculations.
                        {
                            while (listOfThreads.Any(t => t.IsAlive))
                            {
                                // With no cancel window, msgThread is null and the loop just polls
                                // every 100 ms until the group ends.
                                if (msgThread == null || msgThread.IsAlive)
                                {
                                    CommonDataStatic.LoadingFileInProgress = true;
                                    Thread.Sleep(100);
                                }
                                else
                                {
                                    // After the cancel window closes, the threads of the current
                                    // group are let finish, since .NET cannot abort a thread. The
                                    // outer loop then skips all remaining groups.
                                    calcsCanceled = true;
                                    foreach (Thread thread in listOfThreads)
                                    {
                                        thread.Join();
                                    }
                                }
                            }
                        }

                        // Clearing the list lets the next group start empty; after a cancel the
                        // outer loop keeps stepping but does nothing.
                        listOfThreads.Clear();
                    }
                }
            }
            else
            {
                calcsCanceled = true;
            }

            //Save CSV file Process all connections just if needed
            if (saveReport && extension == ".csv")
            {
                // The CSV is written after all groups from the project data, and this also happens
                // after a cancel.
                new ReportCSV().ProjectExportCSV(data, directoryName);
            }

            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
            CommonDataStatic.IsRunningBatchReports = false;
            return calcsCanceled;
        }// Batch Update End

        /// <summary>
        /// Calculates one connection on its own and writes capacity and NG count back to it; with
        /// saveReport and a non-CSV extension it also exports the report to fullPath.
        /// </summary>
        private void DoWork(ProjectConnection connection, bool saveReport, string directoryName, string extension, bool showDrawing)
        {
            /* Start of doing work
            * Data is all blank
            */
            CommonData data = new CommonData(false);

            /*Any changes are made to classes instead of this method
             * Create the PDF class
             */
            ReportSave reportSave = new ReportSave();
            Calculations.Calculations_Step_1 calculationsStep1 = new Calculations.Calculations_Step_1();

            // For directory D, connection B1 and .pdf this gives D\B1.pdf; an empty directory
            // gives a path that starts with the separator.
            string fullPath = directoryName + "\\" + connection.Name + extension;

            /*
             * Connection is what reads the FilePath: the drive, folder path, and file name
             */

            data.DetailDataDict[EMemberType.Beam] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.Beam).Value;
            // Each of the twelve member types is looked up by MemberType with First, which throws
            // if the connection has no entry of that type.
            data.DetailDataDict[EMemberType.Column] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.Column).Value;
            data.DetailDataDict[EMemberType.SecondaryBeam] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.SecondaryBeam).Value;
            data.DetailDataDict[EMemberType.SecondaryColumn] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.SecondaryColumn).Value;
            data.DetailDataDict[EMemberType.Bracing] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.Bracing).Value;
            data.DetailDataDict[EMemberType.Girder] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.Girder).Value;
            data.DetailDataDict[EMemberType.AllMembers] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.AllMembers).Value;
            data.DetailDataDict[EMemberType.SingleCleat] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.SingleCleat).Value;
            data.DetailDataDict[EMemberType.Gusset1] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.Gusset1).Value;
            data.DetailDataDict[EMemberType.Gusset2] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.Gusset2).Value;
            data.DetailDataDict[EMemberType.Brace1] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.Brace1).Value;
            data.DetailDataDict[EMemberType.Brace2] = connection.DetailDataDict.First(m => m.Value.MemberType == EMemberType.Brace2).Value;
            // The remaining settings are copied so the calculation sees the connection as if it
            // were opened alone; both file name and file path are set to the connection name.
            data.JointConfig = connection.ConnectionType;
            data.Preferences.ConnectionPreferences = connection.ConnectionPreferences;
            data.CalcMode = connection.CalcMode;
            data.SteelCode = connection.SteelCode;
            data.Preferences.BracingType = connection.BracingType;
            data.ColumnStiffener = connection.ColumnStiffener;
            data.ColumnSplice = connection.ColumnSplice;
            data.CurrentFileName = connection.Name;
            data.CurrentFilePath = connection.Name;

            //Start off with the files total open.
            CommonDataStatic.LoadingFileInProgress = true;

            //Run calculations just like we were normally.
            string retMsg = calculationsStep1.RunCalculationsInBackground(data, false);  //Loads the file and calculates it -- Does not show drawing

            // Before adding or anything you need to reset it or it may not be zero.
            data.NumberOfNoGoods = 0;

            // A connection without report panels gets a capacity of 0.1, because Max would throw
            // on an empty list.
            if (data.ReportPanelList.Count < 1)
            {
                connection.GaugeCapacity = .1;
            }
            else
            {
                connection.GaugeCapacity = data.ReportPanelList.Max(g => g.CapacityValue);
            }

            // Each detail line containing (NG) adds one, even if the mark appears on it more than
            // once.
            foreach (ReportLine reportLine in data.DetailReportLineList)
            {
                if (reportLine.LineString.Contains("(NG)"))
                {
                    data.NumberOfNoGoods++;
                }
            }

            connection.NumberOfNoGoods = data.NumberOfNoGoods;


            if (showDrawing)
            {
                // With drawings, the full save structure is sent to Unity and a drawing is
                // requested three times before the export.
                data.UnityInteraction.SendDataToUnity(new SaveData().CreateSaveFileStructure(data, true));
                data.UnityInteraction.RequestDrawing();
                data.UnityInteraction.RequestDrawing();
                data.UnityInteraction.RequestDrawing();
            }

            if (saveReport && extension != ".csv")
            {
                // CSV is skipped here because the caller writes one project-wide CSV after the
                // batch.
                reportSave.ExportReport(data, retMsg, fullPath, showDrawing, false, true);
            }

            // Flag that it doesn't need to be opened anymore
            CommonDataStatic.LoadingFileInProgress = false;
        }
    }
}
