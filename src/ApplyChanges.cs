/*
 * Reruns the connection calculations on the shared CommonData in two passes, counts the no-good
 * report lines, and then pushes the results out. It saves the project and notifies Unity, requests
 * drawings, rebuilds the report text and updates the selected project connection's summary. A
 * per-instance flag and the wait cursor wrap the work, and the finally block restores both whether
 * the run returns early, completes or throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Welvatro.UI.DataAccess;
using Welvatro.Calculations;
using Welvatro.Data;

namespace Welvatro.Forms
{
    /// <summary>
    /// This class is used to apply any changes to the current calculations.
    /// </summary>
    class ApplyChanges
    {
        private bool applying = false;

        /// <summary>
        /// Apply the changes to the drawing and report.
        /// </summary>
        /// <param name="data">The common data.</param>
        internal void ApplyChangesToDrawing(CommonData data)
        {
            try
            {
                Calculations_Step_1 calcsStep1 = new Calculations_Step_1();
                // A repeat call on this same object while a run is in progress returns here,
                // because the flag belongs to the instance.
                if (applying)
                {
                    return;
                }
                applying = true;//prevent from re-running calculations if user clicks many times in a row.

                if (data.SelectedMember == null)
                    return;

                Mouse.OverrideCursor = Cursors.Wait;

                // Both counters start fresh so that results from an earlier apply do not add to
                // this run.
                data.NumberOfNoGoods = 0;
                data.ReportOverCapacityList = new List<EMemberType>();

                // The panel list is cleared before each pass, so the panels left afterwards come
                // only from the second pass, which runs with IsCalcFirstPass false.
                data.ReportPanelList.Clear();
                data.IsCalcFirstPass = true;
                calcsStep1.RunCalculations(data);
                data.ReportPanelList.Clear();
                data.IsCalcFirstPass = false;
                calcsStep1.RunCalculations(data);

                // A line counts once if "(NG)" appears anywhere in it, even if the marker appears
                // more than once.
                foreach (ReportLine rl in data.DetailReportLineList)
                {
                    if(rl.LineString.Contains("(NG)"))
                        data.NumberOfNoGoods++;
                }

                if (CommonDataStatic.OpenTab != EOpenTab.SteelBeamMesher)
                {
                    // Marking dirty and saving happen only outside server upload or download, but
                    // the save structure is still sent to Unity in both cases. A project with no
                    // selected connection (an import that brought none) has nothing to mark.
                    if (!CommonDataStatic.IsProcessing)//if not uploading/downloading from the server.
                    {
                        if (data.ProjectFileStructure.SelectedProjectConnection != null)
                            data.ProjectFileStructure.SelectedProjectConnection.IsDirty = true;
                        CommandsProject cmdsProj = new CommandsProject();
                        cmdsProj.SaveFile(data, true);
                        data.UnityInteraction.SendDataToUnity("UNITY_PROJECT_FILE_CHANGED");                        
                    }
                    SaveData saveData = new SaveData();
                    data.UnityInteraction.SendDataToUnity(saveData.CreateSaveFileStructure(data, true));
                }
                // Drawings are requested only on the SimpleFramer tab, with drawings shown and at
                // least one view selected.
                if (CommonDataStatic.OpenTab == EOpenTab.SimpleFramer && data.Preferences.ReportSettings.ShowDrawing 
                    && data.Preferences.ReportSettings.NumberOfViewsSelected > 0)
                {
                    data.UnityInteraction.RequestDrawing();
                    data.UnityInteraction.RequestDrawing();
                }
                ReportBuilder reportBuilder = new ReportBuilder();
                // The report text is rebuilt from the second-pass results after the Unity updates
                // and the drawing requests.
                data.ReportText = reportBuilder.BuildReport(data, true, false, true, 0);

                if (data.LicenseMinimumDeveloper)
                {
                    if (data.ProjectFileStructure.SelectedProjectConnection != null)
                    {
                        // The summary is copied only when the open file is the selected
                        // connection, so that another connection's figures are not overwritten.
                        if (data.CurrentFileName == data.ProjectFileStructure.SelectedProjectConnection.Name)
                        {
                            data.ProjectFileStructure.SelectedProjectConnection.NumberOfNoGoods = data.NumberOfNoGoods;
                            // Max throws on an empty sequence, hence the count check; for example,
                            // panel capacities 0.4, 0.9 and 1.1 give a GaugeCapacity of 1.1.
                            if (data.ReportPanelList.Count > 0)
                            {
                                data.ProjectFileStructure.SelectedProjectConnection.GaugeCapacity = data.ReportPanelList.Max(g => g.CapacityValue);
                            }
                            data.ProjectFileStructure.SelectedProjectConnection.OnPropertyChanged(null);
                            data.OnPropertyChanged("ProjectNumberOfNoGoodsTotal");
                        }
                    }
                }

                data.OnPropertyChanged("IsMomentEnabled");
                data.OnPropertyChanged("IsAxialForceEnabled");
                data.OnPropertyChanged("AxialCompression");
                data.OnPropertyChanged("AxialTension");
                // This is set only when the try block runs to its end, so an early return leaves
                // the flag unchanged.
                CommonDataStatic.ChangesAppliedForReport = true;
            }
            finally
            {
                // Runs on every exit path so that the next apply is not blocked and the cursor
                // does not stay on Wait.
                applying = false;
                Mouse.OverrideCursor = Cursors.Arrow;
            }
        }
    }
}
