using System.Collections.Generic;

namespace Welvatro.Data
{
    /// <summary>
    /// The program's preferences. There is one object for the session (CommonDataStatic.Preferences);
    /// batch threads work on shallow copies, so what they set for one connection stays theirs.
    /// </summary>
    public class Preferences
    {
        /// <summary>
        /// The session's units, kept here so that the blank copies of batch runs calculate in them.
        /// </summary>
        public EUnit Units { get; set; }
        /// <summary>
        /// In the units above: a new drawing's bolts and the batch edit's bolt size start from it.
        /// </summary>
        public Bolt DefaultBolt { get; set; } = new Bolt();
        public Weld DefaultElectrode { get; set; } = new Weld { Name = "E70XX", Fexx = 70 };
        public ConnectionPreferences ConnectionPreferences { get; set; } = new ConnectionPreferences();
        /// <summary>
        /// The working copy that the report of the open drawing uses.
        /// </summary>
        public ReportSettings ReportSettings { get; set; } = new ReportSettings();
        /// <summary>
        /// What a new drawing's report settings start from.
        /// </summary>
        public ReportSettings ReportSettingsDefault { get; set; } = new ReportSettings { UseCurrentDateForCalcDate = true, UseCurrentDateForProjectDate = true };
        public List<string> RecentFileList { get; set; } = new List<string>();
        public EDetailedReportType DetailedReportType { get; set; }
        public string BracingType { get; set; } = "Vertical";

        public Preferences ShallowCopy()
        {
            return (Preferences)MemberwiseClone();
        }
    }

    /// <summary>
    /// The preferences that each connection keeps for itself.
    /// </summary>
    public class ConnectionPreferences
    {
        /// <summary>
        /// The electrode of the connection's welds: one of the installed welds.
        /// </summary>
        public string WeldName { get; set; } = "E70XX";
    }

    public class ReportSettings
    {
        public string Value_CalcDate { get; set; } = string.Empty;
        public string Value_ProjectDate { get; set; } = string.Empty;
        /// <summary>
        /// When set, the report shows the day it is built instead of Value_CalcDate.
        /// </summary>
        public bool UseCurrentDateForCalcDate { get; set; }
        public bool UseCurrentDateForProjectDate { get; set; }
        public bool ShowDrawing { get; set; } = true;
        public int NumberOfViewsSelected { get; set; } = 1;

        public ReportSettings ShallowCopy()
        {
            return (ReportSettings)MemberwiseClone();
        }
    }
}
