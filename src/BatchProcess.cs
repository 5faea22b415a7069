/*
 * Prompts for a folder and recalculates every .dsn drawing in it, writing a text report per
 * drawing and saving each drawing back to its path. Detailed batch runs with detailed reporting on
 * process the files one by one on the shared CommonData and gather each file's capacity and method
 * lists into combined files for the whole folder. Other runs give each file its own CommonData on
 * STA threads, started in groups of up to twenty, and wait for each group to finish before
 * starting the next. CommonDataStatic flags mark the batch and the file loading while they run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Welvatro.Calculations;
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using System.Threading;

namespace Welvatro.Forms
{
    /// <summary>
    /// This class handles batch processing.
    /// </summary>
    class BatchProcess
    {
        /// <summary>
        /// Run batch reports on all drawings in a selected directory. 
        /// </summary>
        /// <param name="data">The common data.</param>
        internal void RunBatchReports(CommonData data)
        {
            // The flag is set before the dialog and cleared after it, including when the dialog is
            // cancelled.
            CommonDataStatic.IsRunningBatchReports = true;
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                // GetFiles lists only the top level of the folder, not its subfolders; files that
                // are not .dsn are filtered out later.
                var files = Directory.GetFiles(dlg.SelectedPath);
                ProcessFiles(data, files);
                Mouse.OverrideCursor = Cursors.Arrow;
                MessageBox.Show("All files have been processed and saved.", "Complete", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            CommonDataStatic.IsRunningBatchReports = false;
        }

        /// <summary>
        /// Process all the files in the files array.
        /// </summary>
        /// <param name="data">Common data.</param>
        /// <param name="files">Files to process.</param>
        private void ProcessFiles(CommonData data, string[] files)
        {
            LoadData loadData = new LoadData();
            ReportSave reportSave = new ReportSave();
            List<string> batchProcessLoadingErrors = new List<string>();
            List<Thread> threads = new List<Thread>();

            CommonDataStatic.LoadingFileInProgress = true;
            // Detailed batch runs process files one at a time on the shared data, because each
            // run's lists are copied out and then cleared. An empty folder has no first path to
            // take the folder from, and goes to the branch below, which has nothing to run.
            if (files.Length > 0 && CommonDataStatic.IsRunningDetailBatchReports && data.Preferences.DetailedReportType != EDetailedReportType.Off)
            {//run no threads to avoid memory issue.
                
                // The base directory is the first path with its file name removed, e.g.
                // "C:\\a\\b.dsn" gives "C:\\a\\"; Replace removes every occurrence of the name,
                // not only the last one.
                string[] dirs = files[0].Split("\\".ToCharArray());
                string baseDirectoryVariable = dirs.Last();
                string baseDirectory = files[0].Replace(baseDirectoryVariable, string.Empty);
                List<string> capacitiesOutput = new List<string>();
                List<string> methodListOutput = new List<string>();
                List<string> capacityResultListOutput = new List<string>();
                List<string> capacityMethodListOutput = new List<string>();

                // EndsWith is case-sensitive here, so files named with ".DSN" are skipped.
                foreach (string file in files.Where(f => f.EndsWith(".dsn")))
                {
                    // After each file, its Output lists are appended to the folder-wide lists.
                    // Then both the source lists and the Output lists are cleared, because
                    // FillAndSaveLists appends to the Output lists and would otherwise repeat
                    // earlier files' entries.
                    DoWorkNoThreads(data, file);
                    capacitiesOutput.AddRange(data.ReportCapacityCheckListOutput);
                    capacityResultListOutput.AddRange(data.ReportCapacityResultListOutput);
                    methodListOutput.AddRange(data.ReportMethodListOutput);
                    capacityMethodListOutput.AddRange(data.ReportCapacityMethodListOutput);

                    data.ReportCapacityCheckList.Clear();
                    data.ReportCapacityResultList.Clear();
                    data.ReportMethodList.Clear();
                    data.ReportCapacityMethodList.Clear();
                    data.ReportCapacityCheckListOutput.Clear();
                    data.ReportMethodListOutput.Clear();
                    data.ReportCapacityResultListOutput.Clear();
                    data.ReportCapacityMethodListOutput.Clear();
                }
                // Each combined file goes to the folder of the first path and replaces any file of
                // the same name.
                File.WriteAllLines(baseDirectory + "Capacities.txt", capacitiesOutput);
                File.WriteAllLines(baseDirectory + "CapacityResultList.txt", capacityResultListOutput);
                File.WriteAllLines(baseDirectory + "CapacityMethodList.txt", capacityMethodListOutput);
                File.WriteAllLines(baseDirectory + "MethodList.txt", methodListOutput);
                CommonDataStatic.LoadingFileInProgress = false;

            }
            else
            {
                int batchMax = files.Length;//How many files to process.
                int maxThreads = 20;//maximum user threads. (More threads is bad)
                // Example with 45 files: bm takes 0, 20 and 40, covering indices 0–19, 20–39 and
                // 40–59, and indices of 45 or more are skipped. With 40 files bm also reaches 40,
                // which starts no threads, and the wait loop ends at once.
                for (int bm = 0; bm <= batchMax; bm += maxThreads)
                {
                    for (int t = 0; t < maxThreads; t++)
                    {
                        // fileIndex is declared inside the loop, so each lambda captures its own
                        // copy rather than a shared loop variable.
                        int fileIndex = t +  bm;
                        if (fileIndex < files.Length && (files[fileIndex].EndsWith(".dsn")))
                        {
                            var thread = new Thread(() =>
                            {
                                DoWork(files[fileIndex]);
                            });
                            // SetApartmentState must be called before Start, so each thread is set
                            // to STA before it is queued.
                            thread.SetApartmentState(ApartmentState.STA);
                            threads.Add(thread);
                        }
                    }

                    foreach (var thread in threads)
                        thread.Start();

                    // Polls every 50 ms and blocks the calling thread until the whole group has
                    // finished.
                    while (threads.Any(t => t.IsAlive))
                    {
                        CommonDataStatic.LoadingFileInProgress = true;
                        Thread.Sleep(50);
                    }

                    // The list is emptied so the next group starts only its new threads; calling
                    // Start again on a finished thread throws.
                    threads.Clear();
                }                
                CommonDataStatic.LoadingFileInProgress = false;
            }
        }

        /// <summary>
        /// The serial variant reuses the caller's CommonData. FillAndSaveLists still runs when
        /// loading returns null, and then it adds only what the shared lists still hold.
        /// </summary>
        private void DoWorkNoThreads(CommonData data, string path)
        {
            LoadData loadData = new LoadData();
            string calculationErrors;
            ReportSave reportSave = new ReportSave();
            SaveData saveData = new SaveData();

            SaveFileStructure fileStructure = loadData.LoadWelvatroDrawing(data, path, false, true);
            if(fileStructure != null)
            {
                data.BeamToColumnType = fileStructure.JointConfig;
                Calculations_Step_1 calcStep1 = new Calculations_Step_1();
                calculationErrors = calcStep1.RunCalculationsInBackground(data, false);
                // The report path is the drawing path with ".dsn" removed and ".txt" added, e.g.
                // "C:\a\b.dsn" gives "C:\a\b.txt". Replace removes every occurrence of ".dsn" in
                // the path.
                reportSave.ExportReport(data, calculationErrors, path.Replace(".dsn", string.Empty) + ".txt", false, false, true);
                // The recalculated drawing is saved over the file it was loaded from.
                saveData.SaveWelvatroDrawing(data, path, false);
            }

            FillAndSaveLists(data, path);
        }

        /// <summary>
        /// Perform all the work items to process files.
        /// </summary>
        /// <param name="path">The file path.</param>
        private void DoWork(string path)
        {
            // Each thread gets a fresh CommonData, so parallel calculations share no state.
            CommonData data = new CommonData(false);
            LoadData loadData = new LoadData();
            string calculationErrors;
            ReportSave reportSave = new ReportSave();
            SaveData saveData = new SaveData();

            SaveFileStructure fileStructure = loadData.LoadWelvatroDrawing(data, path, false, true);
            if (fileStructure != null)
            {
                data.BeamToColumnType = fileStructure.JointConfig;
                Calculations_Step_1 calcStep1 = new Calculations_Step_1();
                calculationErrors = calcStep1.RunCalculationsInBackground(data, false);
                reportSave.ExportReport(data, calculationErrors, path.Replace(".dsn", string.Empty) + ".txt", false, false, true);
                saveData.SaveWelvatroDrawing(data, path, false);
            }

            // This branch can run with the flag set when the detailed report type is Off.
            // FillAndSaveLists then writes the per-file files, since only Brief suppresses them.
            if (CommonDataStatic.IsRunningDetailBatchReports)
            {
                FillAndSaveLists(data, path);
            }
        }

        /// <summary>
        /// Output list results to text files.
        /// </summary>
        /// <param name="data">Common data</param>
        /// <param name="path">Directory path</param>
        private void FillAndSaveLists(CommonData data, string path)
        {
            // Splits off the file name, e.g. "C:\a\b.dsn" gives the folder "C:\a\" and the name
            // "b".
            string[] pathVariables = path.Split("\\".ToCharArray());
            string file = pathVariables.Last();
            path = path.Replace(file, string.Empty);
            file = file.Replace(".dsn", string.Empty);

            // Each entry is prefixed with the drawing name and "@ " so entries in the combined
            // folder-wide files still show which drawing they came from.
            foreach (string checkOutput in data.ReportCapacityCheckList)
            {
                data.ReportCapacityCheckListOutput.Add(file + "@ " + checkOutput);
            }

            foreach (double resultOutput in data.ReportCapacityResultList)
            {
                data.ReportCapacityResultListOutput.Add(file + "@ " + resultOutput);
            }

            foreach (MethodCall methodCall in data.ReportCapacityMethodList)
            {
                // The formatted calling list is joined directly to the check line, with no "@ "
                // between them.
                data.ReportCapacityMethodListOutput.Add(file + "@ " + methodCall.CallingMember + "@ " + methodCall.CapacityCheckDescription + "@ " + methodCall.CallingMethodListFormatted + methodCall.CapacityCheckLine);
            }

            foreach (MethodCall methodCall in data.ReportMethodList)
            {
                data.ReportMethodListOutput.Add(file + "@ " + methodCall.CallingMember + "@ " + methodCall.CallingMethodListFormatted + methodCall.LineString);
            }

            // Brief still fills the Output lists, which the serial run gathers into its combined
            // files, but it writes no per-file files.
            if (data.Preferences.DetailedReportType != EDetailedReportType.Brief)
            {
                File.WriteAllLines(path + "Capacities_" + file + ".txt", data.ReportCapacityCheckListOutput);
                File.WriteAllLines(path + "CapacityResults_" + file + ".txt", data.ReportCapacityResultListOutput);
                File.WriteAllLines(path + "CapacityMethodList_" + file + ".txt", data.ReportCapacityMethodListOutput);
                File.WriteAllLines(path + "MethodList_" + file + ".txt", data.ReportMethodListOutput);

                // Writes the method flow diagram for this drawing as an HTML page beside its text
                // files.
                File.WriteAllText(path + "MethodDiagram_" + file + ".html", new VisualOutputBuilder().BuildMethodFlowDiagram(data));
            }
        }
    }
}
