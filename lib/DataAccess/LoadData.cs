using System.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class LoadData
    {
        /// <summary>
        /// Reads a drawing (.dsn); null for a missing or invalid file. User materials and welds
        /// that this installation lacks join the installed ones for now, on either kind of load.
        /// </summary>
        /// <param name="readOnly">Only reads the file, so that it can be checked before anything of it is taken into data.</param>
        /// <param name="batch">A batch run: nothing is asked of the user, so no import of materials is offered.</param>
        public SaveFileStructure LoadWelvatroDrawing(CommonData data, string path, bool readOnly, bool batch)
        {
            SaveFileStructure structure = XmlFile.Read<SaveFileStructure>(path);
            if (structure == null)
                return null;

            bool joined = false;
            lock (CommonDataStatic.Materials)
            {
                foreach (Material material in structure.UserMaterials.Where(m => !CommonDataStatic.Materials.Any(i => i.Name == m.Name)))
                {
                    CommonDataStatic.Materials.Add(material);
                    joined = true;
                }
                foreach (Weld weld in structure.UserWelds.Where(w => !CommonDataStatic.Welds.Any(i => i.Name == w.Name)))
                {
                    CommonDataStatic.Welds.Add(weld);
                    joined = true;
                }
            }
            if (!batch)
                CommonDataStatic.NeedToSaveMaterialsOrWelds = joined;

            if (readOnly)
                return structure;

            foreach (DetailData member in structure.Members)
            {
                data.DetailDataDict[member.MemberType] = member;
            }
            data.JointConfig = structure.JointConfig;
            data.CalcMode = structure.CalcMode;
            data.SteelCode = structure.SteelCode;
            data.Units = structure.Units;
            data.ColumnSplice = structure.ColumnSplice ?? new ColumnSplice();
            data.ColumnStiffener = structure.ColumnStiffener ?? new ColumnStiffener();
            data.Preferences.ConnectionPreferences = structure.ConnectionPreferences ?? new ConnectionPreferences();
            data.Preferences.ReportSettings = structure.ReportSettings ?? data.Preferences.ReportSettingsDefault.ShallowCopy();
            data.Preferences.BracingType = structure.BracingType;
            data.DimensionData = structure.DimensionData;
            data.CameraData = structure.CameraData;
            data.OnPropertyChanged(null);
            return structure;
        }
    }
}
