using System.Collections.Generic;

namespace Welvatro.Data
{
    /// <summary>
    /// The content of a drawing file (.dsn), and of what is sent to and read back from the
    /// drawing engine.
    /// </summary>
    public class SaveFileStructure
    {
        /// <summary>
        /// The licence tier the file was saved under.
        /// </summary>
        public ELicenseType LicenseType { get; set; }
        public EJointConfiguration JointConfig { get; set; }
        public ECalcMode CalcMode { get; set; }
        public ESteelCode SteelCode { get; set; }
        public EUnit Units { get; set; }
        public List<DetailData> Members { get; set; } = new List<DetailData>();
        public ColumnSplice ColumnSplice { get; set; }
        public ColumnStiffener ColumnStiffener { get; set; }
        public ConnectionPreferences ConnectionPreferences { get; set; }
        public ReportSettings ReportSettings { get; set; }
        public string BracingType { get; set; }
        public List<string> DimensionData { get; set; } = new List<string>();
        public List<double> CameraData { get; set; } = new List<double>();
        /// <summary>
        /// The user materials and welds that the drawing uses, so that another installation can
        /// take them in.
        /// </summary>
        public List<Material> UserMaterials { get; set; } = new List<Material>();
        public List<Weld> UserWelds { get; set; } = new List<Weld>();
    }

    public class ReportLine
    {
        public string LineString { get; set; }
    }

    /// <summary>
    /// One check of the report; CapacityValue is its demand over its capacity.
    /// </summary>
    public class ReportPanel
    {
        public string Title { get; set; }
        public double CapacityValue { get; set; }
    }

    /// <summary>
    /// One method of the calculation, as the detailed batch reports list it.
    /// </summary>
    public class MethodCall
    {
        public string CallingMember { get; set; }
        public string CapacityCheckDescription { get; set; }
        /// <summary>
        /// The chain of methods that led to the call, each followed by " > ".
        /// </summary>
        public string CallingMethodListFormatted { get; set; }
        public string CapacityCheckLine { get; set; }
        public string LineString { get; set; }
    }
}
