using System.Collections.Generic;
using System.Linq;

namespace Welvatro.Data
{
    /// <summary>
    /// State shared by the whole program: the session's flags, the licence tier and what is
    /// installed (materials, welds, shapes).
    /// </summary>
    public static class CommonDataStatic
    {
        public static Preferences Preferences { get; } = new Preferences();

        /// <summary>
        /// No licence is activated on this installation, and nothing raises the tier.
        /// </summary>
        public static ELicenseType LicenseType { get; } = ELicenseType.License_None;

        public static bool LicenseMinimumNext
        {
            get { return LicenseType >= ELicenseType.License_Professional; }
        }

        public static class CommonLists
        {
            public static readonly Dictionary<ELicenseType, string> LicenseTypes = new Dictionary<ELicenseType, string>
            {
                { ELicenseType.License_None, "No" },
                { ELicenseType.License_Demo, "Demo" },
                { ELicenseType.License_Basic, "Basic" },
                { ELicenseType.License_Professional, "Professional" },
                { ELicenseType.License_Enterprise, "Enterprise" },
                { ELicenseType.License_EnterpriseInternal, "Enterprise Internal" }
            };
        }

        public static bool ForceSave { get; set; }
        /// <summary>
        /// Whether the file just loaded brought materials or welds that this installation did not
        /// have; batch loads leave it alone.
        /// </summary>
        public static bool NeedToSaveMaterialsOrWelds { get; set; }
        public static bool LoadingFileInProgress { get; set; }
        public static bool IsRunningBatchReports { get; set; }
        public static bool IsRunningDetailBatchReports { get; set; }
        public static EOpenTab OpenTab { get; set; }
        /// <summary>
        /// Set while connections are transferred from or to the project server.
        /// </summary>
        public static bool IsProcessing { get; set; }
        public static bool ChangesAppliedForReport { get; set; }

        /// <summary>
        /// The built-in grades, then the user grades saved on this installation.
        /// </summary>
        public static List<Material> Materials { get; } = new List<Material>
        {
            new Material { Name = "A36", Fy = 36, Fu = 58 },
            new Material { Name = "A992", Fy = 50, Fu = 65 },
            new Material { Name = "A572-50", Fy = 50, Fu = 65 }
        }.Concat(XmlFile.Read<List<Material>>(ConstString.FILE_MATERIALS) ?? new List<Material>()).ToList();

        public static List<Weld> Welds { get; } = new List<Weld>
        {
            new Weld { Name = "E60XX", Fexx = 60 },
            new Weld { Name = "E70XX", Fexx = 70 }
        }.Concat(XmlFile.Read<List<Weld>>(ConstString.FILE_WELDS) ?? new List<Weld>()).ToList();

        /// <summary>
        /// The shapes of the current steel code, as LoadShapes read them.
        /// </summary>
        public static List<Shape> ShapesList { get; set; } = new List<Shape>();
        public static List<Shape> AngleShapesList { get; set; } = new List<Shape>();
    }
}
