using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Welvatro.Data;

namespace Welvatro.UI.DataAccess
{
    /// <summary>
    /// The data of one session or of one batch thread: the drawing in the editor, its results,
    /// and the project with its filters.
    /// </summary>
    public class CommonData : NotifyPropertyChangedWelvatro
    {
        /// <summary>
        /// True for the program's own session data, which shares the program's preferences and
        /// loads the shapes; false for the blank copy of one batch thread, whose preferences are
        /// its own so that threads do not set each other's.
        /// </summary>
        public CommonData(bool isSessionData)
        {
            Preferences = isSessionData ? CommonDataStatic.Preferences : CommonDataStatic.Preferences.ShallowCopy();
            new DefaultData().SetDefaultData(this);
            if (isSessionData)
            {
                new LoadDataFromXML().LoadShapes(SteelCode);
            }
        }

        #region Drawing
        private EJointConfiguration _jointConfig;
        private EMemberType _memberType;
        private Dictionary<EMemberType, DetailData> _detailDataDict;
        private ECalcMode _calcMode;
        private ESteelCode _steelCode;
        private string _currentFilePath = string.Empty;
        private string _currentFileName = string.Empty;

        public Preferences Preferences { get; private set; }

        public EJointConfiguration JointConfig
        {
            get { return _jointConfig; }
            set
            {
                _jointConfig = value;
                // A member of the old configuration may not take part in the new one.
                if (!MemberList.ContainsKey(_memberType))
                    _memberType = (EMemberType)MemberList.GetKey(0);
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// The name that the batch runs use for JointConfig.
        /// </summary>
        public EJointConfiguration BeamToColumnType
        {
            get { return JointConfig; }
            set { JointConfig = value; }
        }

        public EMemberType MemberType
        {
            get { return _memberType; }
            set
            {
                _memberType = value;
                OnPropertyChanged("MemberType");
                OnPropertyChanged("SelectedMember");
            }
        }

        public DetailData SelectedMember
        {
            get { return DetailDataDict[MemberType]; }
        }

        /// <summary>
        /// The members of the joint configuration, keyed by EMemberType, with their display names.
        /// </summary>
        public SortedList MemberList
        {
            get
            {
                SortedList members = new SortedList();
                foreach (EMemberType member in CommonMethods.MembersOf(JointConfig))
                    members.Add(member, DisplayName(member));
                return members;
            }
        }

        public Dictionary<EMemberType, DetailData> DetailDataDict
        {
            get { return _detailDataDict; }
            set
            {
                _detailDataDict = value;
                OnPropertyChanged("SelectedMember");
            }
        }

        public ECalcMode CalcMode
        {
            get { return _calcMode; }
            set { Set(ref _calcMode, value); }
        }

        public ESteelCode SteelCode
        {
            get { return _steelCode; }
            set { Set(ref _steelCode, value); }
        }

        /// <summary>
        /// Setting the units converts nothing of the drawing, only the default bolt and the batch
        /// edit's bolt size that start from it. The bolt sizes that the batch edit offers follow
        /// the units, so they are raised before its size is set.
        /// </summary>
        public EUnit Units
        {
            get { return Preferences.Units; }
            set
            {
                if (Preferences.Units == value)
                    return;
                Preferences.DefaultBolt = Preferences.DefaultBolt.ShallowCopy();
                Preferences.DefaultBolt.BoltSize = CommonMethods.NearestBoltSize(Preferences.DefaultBolt.BoltSize, value);
                Preferences.Units = value;
                OnPropertyChanged("Units");
                ProjectFileStructure.BatchBoltSize = Preferences.DefaultBolt.BoltSize;
            }
        }

        public ColumnSplice ColumnSplice { get; set; }
        public ColumnStiffener ColumnStiffener { get; set; }

        /// <summary>
        /// Setting the path also sets the file name from it.
        /// </summary>
        public string CurrentFilePath
        {
            get { return _currentFilePath; }
            set
            {
                _currentFilePath = value;
                CurrentFileName = Path.GetFileName(value);
                OnPropertyChanged("CurrentFilePath");
            }
        }

        /// <summary>
        /// A drawing is a project of one connection, which is named by the drawing's file.
        /// </summary>
        public string CurrentFileName
        {
            get { return _currentFileName; }
            set
            {
                Set(ref _currentFileName, value);
                if (ProjectFileStructure.ConnectionList.Count == 1)
                    ProjectFileStructure.ConnectionList[0].Name = value;
            }
        }

        public string CurrentFilePathOnly
        {
            get { return Path.GetDirectoryName(Path.GetFullPath(_currentFilePath == string.Empty ? "." : _currentFilePath)); }
        }

        /// <summary>
        /// The .dpj the project was loaded from; empty when it has none.
        /// </summary>
        public string ProjectFileName { get; set; } = string.Empty;
        public List<string> DimensionData { get; set; } = new List<string>();
        public List<double> CameraData { get; set; } = new List<double>();
        public UnityInteraction UnityInteraction { get; } = new UnityInteraction();

        public bool LicenseMinimumDeveloper
        {
            get { return CommonDataStatic.LicenseType >= ELicenseType.License_Enterprise; }
        }

        public bool LicenseMinimumInternal
        {
            get { return CommonDataStatic.LicenseType >= ELicenseType.License_EnterpriseInternal; }
        }

        /// <summary>
        /// A copy of the recent files, so that the menu sees a new list each time it is raised.
        /// </summary>
        public List<string> ContextMenuRecentFiles
        {
            get { return Preferences.RecentFileList.ToList(); }
        }

        /// <summary>
        /// The start of a drawing in the editor: its first member, and nothing calculated.
        /// </summary>
        public void SetDefaultUIData()
        {
            _memberType = (EMemberType)MemberList.GetKey(0);
            ReportText = string.Empty;
            NumberOfNoGoods = 0;
            OnPropertyChanged(null);
        }
        #endregion

        #region Results
        private int _numberOfNoGoods;
        private string _reportText = string.Empty;

        public int NumberOfNoGoods
        {
            get { return _numberOfNoGoods; }
            set { Set(ref _numberOfNoGoods, value); }
        }

        public string ReportText
        {
            get { return _reportText; }
            set { Set(ref _reportText, value); }
        }

        public bool IsCalcFirstPass { get; set; }
        public List<ReportPanel> ReportPanelList { get; set; } = new List<ReportPanel>();
        public List<ReportLine> DetailReportLineList { get; set; } = new List<ReportLine>();
        public List<EMemberType> ReportOverCapacityList { get; set; } = new List<EMemberType>();
        public List<string> ReportCapacityCheckList { get; set; } = new List<string>();
        public List<double> ReportCapacityResultList { get; set; } = new List<double>();
        public List<MethodCall> ReportMethodList { get; set; } = new List<MethodCall>();
        public List<MethodCall> ReportCapacityMethodList { get; set; } = new List<MethodCall>();
        public List<string> ReportCapacityCheckListOutput { get; set; } = new List<string>();
        public List<string> ReportCapacityResultListOutput { get; set; } = new List<string>();
        public List<string> ReportMethodListOutput { get; set; } = new List<string>();
        public List<string> ReportCapacityMethodListOutput { get; set; } = new List<string>();
        #endregion

        #region Project
        private ProjectFileStructure _projectFileStructure = new ProjectFileStructure();

        public ProjectFileStructure ProjectFileStructure
        {
            get { return _projectFileStructure; }
            set
            {
                _projectFileStructure = value ?? new ProjectFileStructure();
                OnPropertyChanged(null);
            }
        }

        public bool IsProcessingData { get; set; }

        public List<EJointConfiguration> FilterConfigurations { get; } = new List<EJointConfiguration>();
        public List<EShearCarriedBy> FilterShear { get; } = new List<EShearCarriedBy>();
        public List<EMomentCarriedBy> FilterMoment { get; } = new List<EMomentCarriedBy>();
        public List<EBraceConnectionTypes> FilterGussetToColumn { get; } = new List<EBraceConnectionTypes>();
        public List<EConnectionStyle> FilterBraceToGusset { get; } = new List<EConnectionStyle>();
        public List<ESteelCode> FilterSteelCode { get; } = new List<ESteelCode>();
        public List<ECalcMode> FilterCalcMode { get; } = new List<ECalcMode>();

        public Dictionary<EProjectTreeViewFilters, string> ProjectFilterDict { get; } = DisplayNames<EProjectTreeViewFilters>();
        public Dictionary<ESteelCode, string> ProjectSteelCodeDict { get; } = DisplayNames<ESteelCode>();
        public Dictionary<ECalcMode, string> ProjectCalcModeDict { get; } = DisplayNames<ECalcMode>();
        public Dictionary<EJointConfiguration, string> ProjectJointConfigDict { get; } = DisplayNames<EJointConfiguration>();
        public Dictionary<EShearCarriedBy, string> ProjectShearDict { get; } = DisplayNames<EShearCarriedBy>();
        public Dictionary<EMomentCarriedBy, string> ProjectMomentDict { get; } = DisplayNames<EMomentCarriedBy>();
        public Dictionary<EBraceConnectionTypes, string> ProjectGussetToColumnDict { get; } = DisplayNames<EBraceConnectionTypes>();
        public Dictionary<EConnectionStyle, string> ProjectGussetToBraceDict { get; } = DisplayNames<EConnectionStyle>();

        /// <summary>
        /// The connections that pass the filters: within one header any checked value will do,
        /// and every header with some of its values checked must be passed. The shear and moment
        /// headers look at the active beams, the gusset headers at the active gussets and braces.
        /// </summary>
        public List<ProjectConnection> ProjectConnectionList
        {
            get
            {
                return ProjectFileStructure.ConnectionList.Where(c =>
                    Passes(FilterConfigurations, new[] { c.ConnectionType }) &&
                    Passes(FilterShear, ActiveMembers(c, EMemberType.Beam, EMemberType.SingleCleat).Select(d => d.ShearConnection)) &&
                    Passes(FilterMoment, ActiveMembers(c, EMemberType.Beam, EMemberType.SingleCleat).Select(d => d.MomentConnection)) &&
                    Passes(FilterGussetToColumn, ActiveMembers(c, EMemberType.Gusset1, EMemberType.Gusset2, EMemberType.Brace1, EMemberType.Brace2).Select(d => d.GussetToColumnConnection)) &&
                    Passes(FilterBraceToGusset, ActiveMembers(c, EMemberType.Gusset1, EMemberType.Gusset2, EMemberType.Brace1, EMemberType.Brace2).Select(d => d.BraceToGussetWeldedOrBolted)) &&
                    Passes(FilterSteelCode, new[] { c.SteelCode }) &&
                    Passes(FilterCalcMode, new[] { c.CalcMode })).ToList();
            }
        }

        public int ProjectConnectionListCount
        {
            get { return ProjectConnectionList.Count; }
        }

        public string ProjectTotalConnectionsText
        {
            get { return ProjectConnectionListCount + " of " + ProjectFileStructure.ConnectionList.Count + " connections shown"; }
        }

        /// <summary>
        /// The NG count of the connections shown.
        /// </summary>
        public int ProjectNumberOfNoGoodsTotal
        {
            get { return ProjectConnectionList.Sum(c => c.NumberOfNoGoods); }
        }

        /// <summary>
        /// The headers that limit the list, for instance "Shear, Steel Code".
        /// </summary>
        public string ProjectSelectedFiltersText
        {
            get
            {
                List<string> headers = SelectedFilters().Select(f => f.Key).ToList();
                return headers.Count == 0 ? "None" : string.Join(", ", headers);
            }
        }

        /// <summary>
        /// Each limiting header with its checked values, for instance
        /// "Shear: Clip Angle; Steel Code: AISC360, CSA S16".
        /// </summary>
        public string ProjectSelectedFiltersTextComplete
        {
            get
            {
                List<string> filters = SelectedFilters().Select(f => f.Key + ": " + string.Join(", ", f.Value)).ToList();
                return "Filters: " + (filters.Count == 0 ? "None" : string.Join("; ", filters));
            }
        }

        /// <summary>
        /// The PDFs of the project server that can be imported.
        /// </summary>
        public ObservableCollection<Project_Pdfs> ProjectImportList { get; } = new ObservableCollection<Project_Pdfs>();

        public bool IsProjectImportGridVisible
        {
            get { return ProjectImportList.Count > 0; }
        }

        private IEnumerable<KeyValuePair<string, List<string>>> SelectedFilters()
        {
            return new[]
            {
                Selected(EProjectTreeViewFilters.Type, FilterConfigurations, ProjectJointConfigDict),
                Selected(EProjectTreeViewFilters.Shear, FilterShear, ProjectShearDict),
                Selected(EProjectTreeViewFilters.Moment, FilterMoment, ProjectMomentDict),
                Selected(EProjectTreeViewFilters.GussetToColumn, FilterGussetToColumn, ProjectGussetToColumnDict),
                Selected(EProjectTreeViewFilters.GussetToStartingBrace, FilterBraceToGusset, ProjectGussetToBraceDict),
                Selected(EProjectTreeViewFilters.SteelCode, FilterSteelCode, ProjectSteelCodeDict),
                Selected(EProjectTreeViewFilters.CalcMode, FilterCalcMode, ProjectCalcModeDict)
            }.Where(f => f.Value.Count > 0);
        }

        private KeyValuePair<string, List<string>> Selected<T>(EProjectTreeViewFilters header, List<T> filter, Dictionary<T, string> names)
        {
            return new KeyValuePair<string, List<string>>(ProjectFilterDict[header], filter.Select(v => names[v]).ToList());
        }

        /// <summary>
        /// A header with no value checked, or with all of them, does not limit the list: a
        /// connection without a member of the header's kind still passes it.
        /// </summary>
        private static bool Passes<T>(List<T> filter, IEnumerable<T> values) where T : struct, Enum
        {
            return filter.Count == 0 || filter.Count == Enum.GetValues<T>().Length || values.Any(filter.Contains);
        }

        private static IEnumerable<DetailData> ActiveMembers(ProjectConnection connection, params EMemberType[] memberTypes)
        {
            return memberTypes.Select(m => connection.DetailDataDict[m]).Where(d => d.IsActive);
        }
        #endregion

        /// <summary>
        /// The counts and totals follow the filtered list, so a change of the list refreshes them.
        /// </summary>
        public override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == "ProjectConnectionList")
            {
                base.OnPropertyChanged("ProjectConnectionListCount");
                base.OnPropertyChanged("ProjectTotalConnectionsText");
                base.OnPropertyChanged("ProjectNumberOfNoGoodsTotal");
            }
        }

        #region Display names
        /// <summary>
        /// "BeamToColumn" reads "Beam To Column", "CSA_S16" reads "CSA S16".
        /// </summary>
        public static string DisplayName(Enum value)
        {
            return Regex.Replace(value.ToString(), "(?<=[a-z])(?=[A-Z0-9])", " ").Replace('_', ' ');
        }

        private static Dictionary<T, string> DisplayNames<T>() where T : struct, Enum
        {
            return Enum.GetValues<T>().ToDictionary(v => v, v => DisplayName(v));
        }
        #endregion
    }
}
