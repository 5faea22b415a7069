// Stand-in for the connection calculation engine: no package does this work, and the real engine
// would outgrow all its callers. It computes from the input, never from canned answers: for each
// active member of the joint configuration it checks the shear of every bolt group the member's
// connections use, and writes the report lines, panels and detailed lists that the program reads.
using System;
using System.Linq;
using System.Text;
using Welvatro.Data;
using Welvatro.UI.DataAccess;

namespace Welvatro.Calculations
{
    public class Calculations_Step_1
    {
        /// <summary>
        /// Nominal shear stress of a Group A bolt with threads in the shear plane.
        /// </summary>
        private const double FNV_KSI = 54.0;
        private const double FNV_KN_PER_MM2 = 0.372;
        private const double PHI = 0.75;
        private const double OMEGA = 2.00;

        /// <summary>
        /// The interactive run: what could not be checked is reported as a line of its own.
        /// </summary>
        public void RunCalculations(CommonData data)
        {
            string errors = Run(data);
            if (errors.Length > 0)
            {
                data.DetailReportLineList.Add(new ReportLine { LineString = "Not checked: " + errors.TrimEnd() });
            }
        }

        /// <summary>
        /// The batch run; returns what could not be checked, one line each.
        /// </summary>
        public string RunCalculationsInBackground(CommonData data, bool isCalcFirstPass)
        {
            data.IsCalcFirstPass = isCalcFirstPass;
            return Run(data);
        }

        private string Run(CommonData data)
        {
            data.DetailReportLineList.Clear();
            data.ReportPanelList.Clear();
            data.ReportOverCapacityList.Clear();
            StringBuilder errors = new StringBuilder();

            if (!CommonMethods.MembersOf(data.JointConfig).Any(m => data.DetailDataDict[m].IsActive))
            {
                errors.AppendLine("No active member in the joint configuration.");
            }
            foreach ((DetailData member, string description, Bolt bolt) in CommonMethods.BoltsInUse(data.DetailDataDict, data.JointConfig, data.ColumnSplice))
            {
                Record(data, member.MemberType.ToString(), "RunCalculations > ", "CheckBoltShear " + description);
                if (bolt.NumberOfBolts < 1 || bolt.BoltSize <= 0)
                {
                    errors.AppendLine(member.MemberType + ", " + description + ": no bolt size or count.");
                    continue;
                }
                CheckBoltShear(data, member, description, bolt);
            }
            return errors.ToString();
        }

        /// <summary>
        /// The shear capacity of the bolt group against the member's shear force: phi Rn in LRFD,
        /// Rn / Omega in ASD, with Rn = Fnv Ab n.
        /// </summary>
        private void CheckBoltShear(CommonData data, DetailData member, string description, Bolt bolt)
        {
            bool metric = data.Units == EUnit.Metric;
            double nominal = (metric ? FNV_KN_PER_MM2 : FNV_KSI) * Math.PI * bolt.BoltSize * bolt.BoltSize / 4 * bolt.NumberOfBolts;
            double capacity = data.CalcMode == ECalcMode.LRFD ? PHI * nominal : nominal / OMEGA;
            double demand = Math.Abs(member.ShearForce);
            double ratio = demand / capacity;
            string unit = metric ? "kN" : "kips";
            string line = string.Format("{0}, {1}: {2} x {3} {4} bolts, bolt shear {5} = {6:0.00} {7} {8} {9:0.00} {7} ({10})",
                member.MemberType, description, bolt.NumberOfBolts, bolt.BoltSize, metric ? "mm" : "in.",
                data.CalcMode == ECalcMode.LRFD ? "phi Rn" : "Rn/Omega", capacity, unit, ratio <= 1 ? ">=" : "<", demand, ratio <= 1 ? "OK" : "NG");

            data.DetailReportLineList.Add(new ReportLine { LineString = line });
            data.ReportPanelList.Add(new ReportPanel { Title = member.MemberType + ", " + description, CapacityValue = ratio });
            if (ratio > 1 && !data.ReportOverCapacityList.Contains(member.MemberType))
            {
                data.ReportOverCapacityList.Add(member.MemberType);
            }
            if (CommonDataStatic.IsRunningDetailBatchReports)
            {
                MethodCall call = Record(data, member.MemberType.ToString(), "RunCalculations > CheckBoltShear > ", line);
                call.CapacityCheckDescription = "Bolt shear, " + description;
                call.CapacityCheckLine = line;
                data.ReportCapacityMethodList.Add(call);
                data.ReportCapacityCheckList.Add(member.MemberType + ", " + call.CapacityCheckDescription + ": " + line);
                data.ReportCapacityResultList.Add(ratio);
            }
        }

        /// <summary>
        /// Lists a method call for the detailed batch reports.
        /// </summary>
        private MethodCall Record(CommonData data, string member, string callingMethods, string line)
        {
            MethodCall call = new MethodCall { CallingMember = member, CallingMethodListFormatted = callingMethods, LineString = line };
            if (CommonDataStatic.IsRunningDetailBatchReports)
            {
                data.ReportMethodList.Add(call);
            }
            return call;
        }
    }
}
