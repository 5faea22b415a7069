using System.IO;
using Welvatro.Data;
using Welvatro.UI.DataAccess;

namespace Welvatro.Forms
{
    class CommandsProject
    {
        /// <summary>
        /// Loads a connection into the editor. The editor works on the connection's own members,
        /// so what is edited there is the connection's.
        /// </summary>
        internal void EditInMainWelvatroUI(CommonData data, ProjectConnection connection)
        {
            data.DetailDataDict = connection.DetailDataDict;
            data.JointConfig = connection.ConnectionType;
            data.Preferences.ConnectionPreferences = connection.ConnectionPreferences;
            data.CalcMode = connection.CalcMode;
            data.SteelCode = connection.SteelCode;
            data.Preferences.BracingType = connection.BracingType;
            data.ColumnStiffener = connection.ColumnStiffener;
            data.ColumnSplice = connection.ColumnSplice;
            data.CurrentFileName = connection.Name;
            Reporting.ResetReportLists(data);
            new LoadDataFromXML().LoadShapes(data.SteelCode);
            data.OnPropertyChanged(null);
        }

        /// <summary>
        /// Fills the project, which the caller has emptied, with the connections that the project
        /// server holds for the PDF. No connection is left selected, so that the caller selects
        /// and edits the first; when the server fails, the user is told why. Either way the
        /// project is no longer the file it was loaded from, so nothing is written over that file.
        /// </summary>
        internal void ImportSelectedPDF(CommonData data, int PK_ID)
        {
            CommonDataStatic.IsProcessing = true;
            data.ProjectFileName = string.Empty;
            try
            {
                foreach (ProjectConnection connection in new ProjectServer().GetConnections(PK_ID))
                {
                    data.ProjectFileStructure.ConnectionList.Add(connection);
                }
                data.ProjectFileStructure.SelectedProjectConnection = null;
            }
            catch (IOException ex)
            {
                new FormConnectionError(ex.Message);
            }
            finally
            {
                CommonDataStatic.IsProcessing = false;
            }
        }

        /// <summary>
        /// Keeps the editor's edits in the selected connection, and writes the project file when
        /// the project has one.
        /// </summary>
        internal void SaveFile(CommonData data, bool writeProjectFile)
        {
            ProjectConnection connection = data.ProjectFileStructure.SelectedProjectConnection;
            if (connection == null)
            {
                return;
            }
            connection.DetailDataDict = data.DetailDataDict;
            connection.ConnectionType = data.JointConfig;
            connection.ConnectionPreferences = data.Preferences.ConnectionPreferences;
            connection.CalcMode = data.CalcMode;
            connection.SteelCode = data.SteelCode;
            connection.BracingType = data.Preferences.BracingType;
            connection.ColumnStiffener = data.ColumnStiffener;
            connection.ColumnSplice = data.ColumnSplice;
            connection.OnPropertyChanged(null);

            if (writeProjectFile && data.ProjectFileName != string.Empty)
            {
                new SaveDataToXML().CompressAndSaveFile(data.ProjectFileStructure, data.ProjectFileName);
            }
        }
    }
}
