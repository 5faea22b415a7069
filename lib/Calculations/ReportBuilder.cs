using System;
using System.Linq;
using System.Text;
using Welvatro.Data;
using Welvatro.UI.DataAccess;

namespace Welvatro.Calculations
{
    public class ReportBuilder
    {
        /// <summary>
        /// The report text: a header from the report settings, the calculation's report lines and
        /// a count of the (NG) lines.
        /// </summary>
        /// <param name="onlyNoGoods">Leaves out the lines that pass.</param>
        /// <param name="startIndex">The first report line to take, for a report that goes on from another.</param>
        public string BuildReport(CommonData data, bool includeHeader, bool onlyNoGoods, bool includeSummary, int startIndex)
        {
            StringBuilder report = new StringBuilder();
            if (includeHeader)
            {
                ReportSettings settings = data.Preferences.ReportSettings;
                string today = DateTime.Today.ToShortDateString();
                report.AppendLine("Drawing: " + data.CurrentFileName);
                report.AppendLine("Project date: " + (settings.UseCurrentDateForProjectDate ? today : settings.Value_ProjectDate));
                report.AppendLine("Calc date: " + (settings.UseCurrentDateForCalcDate ? today : settings.Value_CalcDate));
                report.AppendLine("Steel code: " + CommonData.DisplayName(data.SteelCode) + ", " + data.CalcMode + ", units: " + data.Units
                    + ", electrode: " + data.Preferences.ConnectionPreferences.WeldName);
                report.AppendLine();
            }

            foreach (ReportLine line in data.DetailReportLineList.Skip(startIndex).Where(l => !onlyNoGoods || l.LineString.Contains("(NG)")))
            {
                report.AppendLine(line.LineString);
            }

            if (includeSummary)
            {
                int noGoods = data.DetailReportLineList.Skip(startIndex).Count(l => l.LineString.Contains("(NG)"));
                report.AppendLine();
                report.AppendLine(noGoods == 0 ? "All checks pass." : "Checks that fail: " + noGoods);
            }
            return report.ToString();
        }
    }
}
