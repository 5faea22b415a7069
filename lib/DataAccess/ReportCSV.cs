using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    public class ReportCSV
    {
        /// <summary>
        /// Writes the results of the selected connections, one file for each shear type, named
        /// after the chosen file: "Project.csv" gives "Project_ClipAngle.csv" and so on.
        /// </summary>
        public void ProjectExportCSV(CommonData data, string path)
        {
            string directory = Path.GetDirectoryName(Path.GetFullPath(path));
            string name = Path.GetFileNameWithoutExtension(path);
            foreach (IGrouping<EShearCarriedBy, ProjectConnection> shearType in data.ProjectFileStructure.ConnectionList.Where(c => c.IsSelected).GroupBy(ShearType))
            {
                List<string> rows = new List<string> { "Name,Type,Steel Code,Calc Mode,Number Of NG,Capacity" };
                rows.AddRange(shearType.Select(c => string.Join(",", "\"" + c.Name.Replace("\"", "\"\"") + "\"", c.ConnectionType, c.SteelCode, c.CalcMode,
                    c.NumberOfNoGoods, c.GaugeCapacity.ToString("0.000", System.Globalization.CultureInfo.InvariantCulture))));
                File.WriteAllLines(Path.Combine(directory, name + "_" + shearType.Key + ".csv"), rows);
            }
        }

        /// <summary>
        /// The shear connection of the connection's first active beam; None when it has none.
        /// </summary>
        private static EShearCarriedBy ShearType(ProjectConnection connection)
        {
            DetailData beam = new[] { EMemberType.Beam, EMemberType.SingleCleat }.Select(m => connection.DetailDataDict[m]).FirstOrDefault(d => d.IsActive);
            return beam == null ? EShearCarriedBy.None : beam.ShearConnection;
        }
    }
}
