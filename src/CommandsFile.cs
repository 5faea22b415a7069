/*
 * Handles the drawing file commands: starting a new drawing, saving through a dialog, opening a
 * drawing or project, and deciding whether there are unsaved changes. SaveFile and OpenFile both
 * call IsSaveNeeded, which writes the current state to a temp file and compares its MD5 digest
 * with the file on disk. Dimension data held by the Unity view is flushed to a file and read back
 * before saving or comparing, so edits made there are included. Static flags in CommonDataStatic
 * (ForceSave, LoadingFileInProgress, NeedToSaveMaterialsOrWelds) carry state between these calls
 * and the rest of the program. OpenFile offers to save first, resets everything to defaults and
 * only then loads, and the recent-file list it and SaveFile maintain holds at most 20 paths.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Forms;

using Welvatro.Data;
using Welvatro.UI.DataAccess;

namespace Welvatro.Forms
{
    /// <summary>
    /// Holds no fields; each method builds the helpers it needs on every call, so instances can be
    /// created freely.
    /// </summary>
    class CommandsFile
    {
        /// <summary>
        /// Resets the shared data to an empty drawing named Drawing.dsn with fresh connection
        /// preferences and report settings taken from the defaults. Clearing ForceSave at the end
        /// means the fresh drawing is not treated as needing a forced save.
        /// </summary>
        internal void NewFile(CommonData data)
        {
            new MiscMethods_Forms().ClearProject(data);

            // Dimension and camera data are cleared before Unity is told to start a new drawing,
            // so no old view state is carried over.
            data.DimensionData.Clear();
            data.CameraData.Clear();
            data.UnityInteraction.SendDataToUnity("NEW_DRAWING");
            data.CurrentFilePath = "Drawing.dsn";
            data.SetDefaultUIData();
            data.Preferences.ConnectionPreferences = new ConnectionPreferences();
            data.Preferences.ReportSettings = data.Preferences.ReportSettingsDefault.ShallowCopy();
            // The copy's date flags are turned off, but the defaults' flags are read below. When a
            // default flag is set, today's date is written once as a fixed string instead of
            // tracking the current date.
            data.Preferences.ReportSettings.UseCurrentDateForCalcDate = false;
            data.Preferences.ReportSettings.UseCurrentDateForProjectDate = false;
            if (data.Preferences.ReportSettingsDefault.UseCurrentDateForCalcDate == true)
                data.Preferences.ReportSettings.Value_CalcDate = System.DateTime.Today.ToShortDateString();
            if (data.Preferences.ReportSettingsDefault.UseCurrentDateForProjectDate == true)
                data.Preferences.ReportSettings.Value_ProjectDate = System.DateTime.Today.ToShortDateString();

            CommonDataStatic.ForceSave = false;
        }

        /// <summary>
        /// Returns true without showing a dialog when neither the static ForceSave nor the
        /// forceSave argument is set and IsSaveNeeded finds no change. Otherwise it returns true
        /// only if the user picks a file and the save completes.
        /// </summary>
        internal bool SaveFile(CommonData data, bool forceSave)
        {
            bool saveFile = false;

            if (CommonDataStatic.ForceSave == false && forceSave == false && IsSaveNeeded(data) == false)
            {
                return true;
            }

            // Unity's dimensions are flushed to a file and read back so the saved drawing includes
            // them. If the read returns null, the existing dimension and camera data are kept.
            data.UnityInteraction.FlushUnityDimensions();
            var unityDrawing = new LoadDataFromXML().LoadWelvatroDrawing(ConstString.FILE_UNITY_DIMENSIONS, false);
            if (unityDrawing != null)
            {
                data.DimensionData = unityDrawing.DimensionData;
                data.CameraData = unityDrawing.CameraData;
            }

            try
            {
                SaveFileDialog dialog = new SaveFileDialog()
                {
                    AddExtension = true,
                    DefaultExt = ".dsn",
                    Filter = "Welvatro Drawing|*.dsn",
                    FileName = data.CurrentFileName,
                    InitialDirectory = data.CurrentFilePathOnly,
                    OverwritePrompt = true,
                    Title = "Save Drawing"
                };
                // A cancel returns false. The finally block still runs but leaves ForceSave as it
                // was.
                if (dialog.ShowDialog() == DialogResult.Cancel)
                {
                    saveFile = false;
                    return saveFile;
                }

                new SaveData().SaveWelvatroDrawing(data, dialog.FileName, true);
                // The current path is updated after the save, so later IsSaveNeeded calls compare
                // against the newly written file.
                data.CurrentFilePath = dialog.FileName;
                saveFile = true;
                AddFileToRecentFileList(data, dialog.FileName);
            }
            finally
            {
                // ForceSave is cleared only after a completed save. A cancelled dialog or an
                // exception from SaveWelvatroDrawing leaves it set, so the next save is still
                // forced.
                if (saveFile == true)
                {
                    CommonDataStatic.ForceSave = false;
                }
            }

            return saveFile;
        }

        /// <summary>
        /// Returns the path that was opened, or an empty string when the open is refused, cancelled
        /// or fails. An empty path means the user is asked with a dialog. A non-empty path that
        /// does not exist is rejected before any save prompt.
        /// </summary>
        internal string OpenFile(CommonData data, string path)
        {
            bool continueOpen = false;

            if (path != string.Empty)
            {
                if (!File.Exists(path))
                {
                    System.Windows.MessageBox.Show("File not found.", "WARNING", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return string.Empty;
                }
            }

            LoadData loadData = new LoadData();

            // Report lists are reset before the save prompt, so they are cleared even if the open
            // is then cancelled.
            Reporting.ResetReportLists(data);
            
            // The user is asked only when some component is active and changes are found. Yes
            // continues only if the save succeeds, so cancelling that save dialog stops the open.
            // No continues without saving, and Cancel stops.
            if (data.DetailDataDict.Any(component => component.Value.IsActive) && IsSaveNeeded(data))
            {
                MessageBoxResult result = System.Windows.MessageBox.Show("Save current drawing?", "Save", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes) // Yes
                {
                    if (SaveFile(data, false) == true)
                    {
                        continueOpen = true;
                    }
                }
                else if (result == MessageBoxResult.No) // No
                {
                    continueOpen = true;
                }
            }
            else
                continueOpen = true;

            if (continueOpen == false)
                return string.Empty;

            if (path == string.Empty)
            {
                OpenFileDialog dialog = new OpenFileDialog()
                {
                    AddExtension = true,
                    DefaultExt = ".dsn",
                    FileName = data.CurrentFileName,
                    InitialDirectory = data.CurrentFilePathOnly,
                    Title = "Open Drawing"
                };
                dialog.Filter = "Welvatro Drawing|*.dsn";
                // At the internal tier the filter becomes "Welvatro Drawing|*.dsn|Welvatro
                // Project|*.dpj", which adds the project choice.
                if (data.LicenseMinimumInternal)
                    dialog.Filter += "|Welvatro Project|*.dpj";

                if (dialog.ShowDialog() != DialogResult.Cancel)
                {
                    path = dialog.FileName;
                }
                else
                {
                    return string.Empty;
                }
            }

            // The dialog offers projects only at that tier, and below it a project that was typed
            // or handed in is refused too, before the drawing is reset.
            if (path.Contains(".dpj") && !data.LicenseMinimumInternal)
            {
                System.Windows.MessageBox.Show(CommonDataStatic.CommonLists.LicenseTypes[ELicenseType.License_EnterpriseInternal] + " license required to open this file.", "LICENSE ERROR", MessageBoxButton.OK, MessageBoxImage.Warning);
                return string.Empty;
            }

            // From this point the current drawing has been replaced by defaults and Unity has been
            // reset. Any later failure or cancel leaves an empty drawing rather than the one that
            // was open.
            new DefaultData().SetDefaultData(data);
            data.UnityInteraction.SendDataToUnity("NEW_DRAWING");

            // Project files are returned straight away. They get no check of the file's license, no
            // material import and no recent-file entry here; the caller loads them from the
            // returned path.
            if (path.Contains(".dpj"))
            {
                return path;
            }

            ELicenseType neededLicense;
            bool licenseCompatible = false;
            // This first load is used only to read the file's license type. The full load into
            // data follows after the license and material checks.
            SaveFileStructure tempData = loadData.LoadWelvatroDrawing(data, path, true, false);

            if (tempData != null)
                neededLicense = tempData.LicenseType;
            else
            {
                System.Windows.MessageBox.Show("Invalid file, no data loaded.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                // LoadingFileInProgress is cleared on this failure return and on the later one, so
                // the flag is never left set when OpenFile gives up.
                CommonDataStatic.LoadingFileInProgress = false;
                return string.Empty;
            }

            //License compatibility checks
            if (CommonDataStatic.LicenseType != ELicenseType.License_None && CommonDataStatic.LicenseType != neededLicense)
            {
                switch (CommonDataStatic.LicenseType)
                {
                    case ELicenseType.License_Basic:
                        if (neededLicense == ELicenseType.License_Professional || neededLicense == ELicenseType.License_Enterprise || neededLicense == ELicenseType.License_EnterpriseInternal)
                            licenseCompatible = true;
                        break;
                    case ELicenseType.License_Professional:
                        if (neededLicense == ELicenseType.License_Enterprise || neededLicense == ELicenseType.License_EnterpriseInternal)
                            licenseCompatible = true;
                        break;
                    case ELicenseType.License_Enterprise:
                        if (neededLicense == ELicenseType.License_EnterpriseInternal)
                            licenseCompatible = true;
                        break;
                    default:
                        break;
                }
                if (licenseCompatible == true)
                {
                    System.Windows.MessageBox.Show(CommonDataStatic.CommonLists.LicenseTypes[neededLicense] + " license required to open this file.", "LICENSE ERROR", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return string.Empty;
                }
            }

            if (CommonDataStatic.NeedToSaveMaterialsOrWelds == true)
            {
                SaveDataToXML saveDesign2007 = new SaveDataToXML();
                // Yes writes the file's materials and welds to this installation, and No keeps
                // them for this session only. Cancel returns early with the flag still set and the
                // drawing at its defaults. After Yes or No the flag is cleared.
                MessageBoxResult result = System.Windows.MessageBox.Show("User-Specified materials or welds are used in this file that are not present on this installation of Welvatro. Do you wish to import these to this installation?" + Environment.NewLine + Environment.NewLine + "If you select No, the new materials will be temporary unless saved through the Materials and Welds form.", "WARNING", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);

                if (result == MessageBoxResult.Yes)
                {
                    // Save Materials 
                    saveDesign2007.SaveMaterials();
                    // Save Welds 
                    saveDesign2007.SaveWelds();
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    return string.Empty;
                }
                //else - The file will continue to load with what the temporary materials and welds that were in the file being opened

                CommonDataStatic.NeedToSaveMaterialsOrWelds = false;
            }

            // The path is set before the full load, so the drawing carries the new file's location
            // even if that load fails below.
            data.CurrentFilePath = path;
            SaveFileStructure saveFileStructure = loadData.LoadWelvatroDrawing(data, path, false, false);
            // Shape lists are reloaded for whatever steel code data holds after the load.
            new LoadDataFromXML().LoadShapes(data.SteelCode);

            // The flag stays true while the remaining load steps run and is cleared before
            // returning the path.
            CommonDataStatic.LoadingFileInProgress = true;

            if (saveFileStructure is null)
            {
                System.Windows.MessageBox.Show("Invalid file, no data loaded.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                CommonDataStatic.LoadingFileInProgress = false;
                return string.Empty;
            }

            // Only a file that opened joins the recent files.
            AddFileToRecentFileList(data, path);

            // The drawing's one connection was made by SetDefaultData with the old settings; it
            // takes the drawing's.
            new CommandsProject().SaveFile(data, false);

            // Reset this to the first component.
            data.MemberType = (EMemberType)data.MemberList.GetKey(0);

            CommonDataStatic.LoadingFileInProgress = false;

            ConvertShapeUnits.ReloadAngleShapeLists(true);

            return path;
        }
        /// <summary>
        /// Moves the path to the front of the list and removes any earlier copy first, so no path
        /// appears twice. Example: a full list of 20 with a new path grows to 21, and its last,
        /// oldest entry is dropped. A path already at index 5 simply moves to index 0 and the count
        /// is unchanged.
        /// </summary>
        private void AddFileToRecentFileList(CommonData data, string path)
        {
            if (data.Preferences.RecentFileList.Contains(path))
                data.Preferences.RecentFileList.Remove(path);
            data.Preferences.RecentFileList.Insert(0, path);

            if (data.Preferences.RecentFileList.Count > 20)
                data.Preferences.RecentFileList.RemoveAt(data.Preferences.RecentFileList.Count - 1);

            // Raising the change notification lets bound menus rebuild their recent-file items.
            data.OnPropertyChanged("ContextMenuRecentFiles");
        }
        /// <summary>
        /// Starts from "save needed" and changes to false only when both the saved file and a
        /// freshly written temp copy exist and their digests match. So a drawing never saved to its
        /// current path always reports true. The demo license and a drawing with no active member
        /// always report false.
        /// </summary>
        internal bool IsSaveNeeded(CommonData data)
        {
            string fileHashTempFile;
            string fileHashCurrentFile;

            bool saveNeeded = true;
            bool standardDrawing = true;
            if (CommonDataStatic.LicenseType == ELicenseType.License_Demo)
                return false;

            if (!CommonMethods.IsAnyMemberActive(data))
                return false; // No comparison needed, all members are inactive

            // More than one connection, or a project file, makes this a project. Projects are
            // compared through the compressed project file rather than a .dsn, and only a
            // drawing's connection takes the file's name.
            if (data.ProjectConnectionList.Count > 1 || data.ProjectFileName != string.Empty)
            {
                standardDrawing = false;
            }

            // Appends the extension so the temp copy and the comparison use the saved file's name.
            // Example: "Bridge" becomes "Bridge.dsn" in both the name and the path.
            if (standardDrawing && !data.CurrentFileName.Contains(".dsn"))
            {
                data.CurrentFileName += ".dsn";
                data.CurrentFilePath += ".dsn";
            }

            // Unlike SaveFile, only the dimension data is copied back from Unity here.
            data.UnityInteraction.FlushUnityDimensions();
            var unityDrawing = new LoadDataFromXML().LoadWelvatroDrawing(ConstString.FILE_UNITY_DIMENSIONS, false);
            if (unityDrawing != null)
            {
                data.DimensionData = unityDrawing.DimensionData;
            }

            if (CommonMethods.IsAnyMemberActive(data) && standardDrawing) // Design is_save_needed
            {
                // Save to temp location
                new SaveData().SaveWelvatroDrawing(data, ConstString.FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA + data.CurrentFileName, true);

                //Compare with last saved and return if needed if different - Design is_save_needed
                if (File.Exists(data.CurrentFilePath) && File.Exists(ConstString.FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA + data.CurrentFileName))
                {
                    using (MD5 md5 = MD5.Create())
                    {
                        using (FileStream fileStream = File.OpenRead(data.CurrentFilePath))
                        {

                            fileHashTempFile = Encoding.UTF7.GetString(md5.ComputeHash(fileStream), 0, md5.ComputeHash(fileStream).Length);
                        }
                        using (FileStream fileStream = File.OpenRead(ConstString.FOLDER_MYDOCUMENTS_WELVATRO_PROGRAMDATA + data.CurrentFileName))
                        {
                            fileHashCurrentFile = Encoding.UTF7.GetString(md5.ComputeHash(fileStream), 0, md5.ComputeHash(fileStream).Length);
                        }
                    }

                    // Equal digests mean the current state would produce the same bytes as the
                    // last save.
                    if (fileHashTempFile == fileHashCurrentFile)
                        saveNeeded = false;
                }
            }
            else
            {
                // Save the project file to look for changes
                new SaveDataToXML().CompressAndSaveFile(data.ProjectFileStructure, ConstString.FILE_TEMP_PROJECT);

                if (File.Exists(data.ProjectFileName))
                {
                    using (MD5 md5 = MD5.Create())
                    {
                        using (FileStream fileStream = File.OpenRead(data.ProjectFileName))
                        {
                            fileHashTempFile = Encoding.UTF7.GetString(md5.ComputeHash(fileStream), 0, md5.ComputeHash(fileStream).Length);
                        }
                        using (FileStream fileStream = File.OpenRead(ConstString.FILE_TEMP_PROJECT))
                        {
                            fileHashCurrentFile = Encoding.UTF7.GetString(md5.ComputeHash(fileStream), 0, md5.ComputeHash(fileStream).Length);
                        }
                    }

                    if (fileHashTempFile == fileHashCurrentFile)
                        saveNeeded = false;
                }
            }

            return saveNeeded;
        }
    }
}
