using System.Collections.Generic;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class DefaultData
    {
        /// <summary>
        /// Resets the editor to an empty drawing. A drawing is a project of one connection, which
        /// shares the editor's members, so the members loaded or edited afterwards are its own.
        /// </summary>
        public void SetDefaultData(CommonData data)
        {
            data.DetailDataDict = DetailData.NewDetailDataDict();
            data.JointConfig = EJointConfiguration.BeamToColumn;
            data.MemberType = (EMemberType)data.MemberList.GetKey(0);
            data.ColumnSplice = new ColumnSplice();
            data.ColumnStiffener = new ColumnStiffener();
            data.DimensionData = new List<string>();
            data.CameraData = new List<double>();
            Reporting.ResetReportLists(data);

            ProjectConnection connection = new ProjectConnection
            {
                Name = data.CurrentFileName,
                DetailDataDict = data.DetailDataDict,
                ConnectionType = data.JointConfig,
                ConnectionPreferences = data.Preferences.ConnectionPreferences,
                CalcMode = data.CalcMode,
                SteelCode = data.SteelCode,
                BracingType = data.Preferences.BracingType,
                ColumnSplice = data.ColumnSplice,
                ColumnStiffener = data.ColumnStiffener
            };
            data.ProjectFileStructure = new ProjectFileStructure { ConnectionList = { connection }, SelectedProjectConnection = connection };
            data.ProjectFileName = string.Empty;
        }
    }
}
