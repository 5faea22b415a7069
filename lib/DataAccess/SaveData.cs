using System.Collections.Generic;
using System.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class SaveData
    {
        /// <summary>
        /// Writes the drawing (.dsn) as indented XML. The same drawing always gives the same bytes,
        /// whichever caller saves it, since IsSaveNeeded compares saves by their hashes.
        /// </summary>
        /// <param name="interactive">Set by the editor's saves, clear for batch runs; it does not change the bytes.</param>
        public void SaveWelvatroDrawing(CommonData data, string path, bool interactive)
        {
            XmlFile.Write(path, CreateSaveFileStructure(data, true), true);
        }

        /// <summary>
        /// The drawing's content, with the user materials and welds it uses.
        /// </summary>
        /// <param name="includeDrawingData">Takes in the dimension and camera data of the drawing engine.</param>
        public SaveFileStructure CreateSaveFileStructure(CommonData data, bool includeDrawingData)
        {
            List<DetailData> members = data.DetailDataDict.Values.ToList();
            SaveFileStructure structure = new SaveFileStructure
            {
                LicenseType = CommonDataStatic.LicenseType,
                JointConfig = data.JointConfig,
                CalcMode = data.CalcMode,
                SteelCode = data.SteelCode,
                Units = data.Units,
                Members = members,
                ColumnSplice = data.ColumnSplice,
                ColumnStiffener = data.ColumnStiffener,
                ConnectionPreferences = data.Preferences.ConnectionPreferences,
                ReportSettings = data.Preferences.ReportSettings,
                BracingType = data.Preferences.BracingType
            };
            if (includeDrawingData)
            {
                structure.DimensionData = data.DimensionData;
                structure.CameraData = data.CameraData;
            }
            lock (CommonDataStatic.Materials)
            {
                structure.UserMaterials = CommonDataStatic.Materials.Where(m => m.IsUserDefined && members.Any(d => d.MaterialName == m.Name)).ToList();
                structure.UserWelds = CommonDataStatic.Welds.Where(w => w.IsUserDefined && w.Name == data.Preferences.ConnectionPreferences.WeldName).ToList();
            }
            return structure;
        }
    }
}
