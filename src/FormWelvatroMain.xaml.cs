using MahApps.Metro.Controls;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Welvatro.Calculations;
using Welvatro.Data;
using Welvatro.UI.DataAccess;

namespace Welvatro.Forms
{
    /// <summary>
    /// The main window: the menu, the connection editor with its panel, the report and the
    /// drawing, the project view, and the beam and base plate tools.
    /// </summary>
    public partial class FormWelvatroMain : MetroWindow
    {
        #region Variables
        private CommonData _data;
        private readonly CommandsFile _commandsFile = new CommandsFile();
        private readonly CommandsProject _commandsProject = new CommandsProject();
        /// <summary>
        /// One instance, since it guards against a second run while one is going.
        /// </summary>
        private readonly ApplyChanges _applyChanges = new ApplyChanges();
        private readonly SwitchSettings _switchSettings = new SwitchSettings();
        private object _shownShapes;
        private EUnit _shownUnits;
        #endregion

        public FormWelvatroMain()
        {
            InitializeComponent();
            _data = new CommonData(true);
            _commandsFile.NewFile(_data);

            // The choices get their items before their first SelectedItem comes from the data.
            cbxJointConfig.ItemsSource = Enum.GetValues<EJointConfiguration>();
            cbxShear.ItemsSource = Enum.GetValues<EShearCarriedBy>();
            cbxMoment.ItemsSource = Enum.GetValues<EMomentCarriedBy>();
            cbxGussetToColumn.ItemsSource = Enum.GetValues<EBraceConnectionTypes>();
            cbxBraceToGusset.ItemsSource = Enum.GetValues<EConnectionStyle>();
            cbxColumnSplice.ItemsSource = Enum.GetValues<EColumnSplice>();
            DataContext = _data;

            BuildSteelBeamMesher();
            _data.PropertyChanged += Data_PropertyChanged;
            RefreshEditor();
        }

        #region Editor
        /// <summary>
        /// Shows the drawing, for the views that the drawing engine makes; showReport goes back to
        /// the report instead.
        /// </summary>
        public void SwitchToDrawing(bool showReport)
        {
            tabMain.SelectedIndex = 0;
            tabOutput.SelectedItem = showReport ? tabReport : tabDrawing;
            lstDrawing.ItemsSource = _data.UnityInteraction.DrawingViews.ToList();
        }

        private void Data_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == null || e.PropertyName == "SelectedMember" || e.PropertyName == "Units" || e.PropertyName == "SteelCode")
            {
                Dispatcher.BeginInvoke(new Action(RefreshEditor), DispatcherPriority.Background);
            }
        }

        /// <summary>
        /// A choice of the editor changed: after its binding has set the data, the panel is built
        /// again, since the panels read the member once, when they are made.
        /// </summary>
        private void editor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(BuildConnectionPanel), DispatcherPriority.Background);
        }

        private void RefreshEditor()
        {
            if (_shownShapes != CommonDataStatic.ShapesList)
            {
                _shownShapes = CommonDataStatic.ShapesList;
                cbxShape.ItemsSource = CommonDataStatic.ShapesList.Select(s => s.Name).ToList();
            }
            bool metric = _data.Units == EUnit.Metric;
            ctrlShearForce.Header = metric ? "kN" : "kips";
            ctrlMoment.Header = metric ? "kN-m" : "kip-ft";
            if (_shownUnits != _data.Units)
            {
                BuildSteelBeamMesher();
            }
            BuildConnectionPanel();
        }

        /// <summary>
        /// The panel that the selected member and its connection choices ask for.
        /// </summary>
        private void BuildConnectionPanel()
        {
            DetailData member = _data.SelectedMember;
            UserControl panel = null;
            if (CommonMethods.BeamMembers.Contains(member.MemberType) && member.ShearConnection == EShearCarriedBy.ClipAngle)
                panel = new ControlClipAngleShear(_data);
            else if (CommonMethods.BraceMembers.Contains(member.MemberType))
                panel = new ControlBrace(_data);
            else if (CommonMethods.GussetMembers.Contains(member.MemberType))
                panel = member.GussetToColumnConnection == EBraceConnectionTypes.ClipAngle ? new ControlClipAngleBrace(_data) : new ControlClawAngle(_data);
            else if (_data.JointConfig == EJointConfiguration.ColumnSplice && _data.ColumnSplice.SpliceType == EColumnSplice.Butt)
                panel = new ControlColumnSpliceButt(ref _data);
            else if (_data.JointConfig == EJointConfiguration.ColumnSplice)
                panel = new ControlColumnSpliceDirectlyWelded(ref _data);
            contentConnectionPanel.Content = panel;
            contentConnectionPanel.Visibility = panel == null ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// The beam reads the units once, so both tools are made again for other units.
        /// </summary>
        private void BuildSteelBeamMesher()
        {
            _shownUnits = _data.Units;
            contentBeam.Content = new ControlBeam(_data) { DataContext = new BeamReactions(_data.Units), UnitConversion = new UnitConversion(_data.Units) };
            contentBasePlate.Content = new ControlBasePlate { DataContext = new BasePlateCalculation(_data.Units), UnitConversion = new UnitConversion(_data.Units) };
        }

        private void Apply()
        {
            // Moving the focus takes in a value that is still being typed.
            btnApply.Focus();
            _applyChanges.ApplyChangesToDrawing(_data);
            lstDrawing.ItemsSource = _data.UnityInteraction.DrawingViews.ToList();
            ctrlProject.UpdateTreeViewCounts();
        }

        private void btnApply_Click(object sender, RoutedEventArgs e)
        {
            Apply();
        }

        private void ctrlProject_ApplyChanges(object sender, RoutedEventArgs e)
        {
            Apply();
        }

        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource == tabMain)
            {
                CommonDataStatic.OpenTab = tabMain.SelectedIndex == 0 ? EOpenTab.SimpleFramer : EOpenTab.SteelBeamMesher;
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            bool control = Keyboard.Modifiers == ModifierKeys.Control;
            if (e.Key == Key.F5)
                Apply();
            else if (e.Key == Key.F3 && ctrlProject.IsLoaded && Keyboard.Modifiers == ModifierKeys.Shift)
                ctrlProject.ScrollGridToPreviousNG();
            else if (e.Key == Key.F3 && ctrlProject.IsLoaded)
                ctrlProject.ScrollGridToNextNG();
            else if (control && e.Key == Key.N)
                NewFile();
            else if (control && e.Key == Key.O)
                OpenFile(string.Empty);
            else if (control && e.Key == Key.S)
                SaveFile();
            else
                return;
            e.Handled = true;
        }
        #endregion

        #region File menu
        private void menuNew_Click(object sender, RoutedEventArgs e)
        {
            NewFile();
        }

        private void menuOpen_Click(object sender, RoutedEventArgs e)
        {
            OpenFile(string.Empty);
        }

        private void menuSave_Click(object sender, RoutedEventArgs e)
        {
            SaveFile();
        }

        /// <summary>
        /// The click of a recent file bubbles up from the item that the list made for it.
        /// </summary>
        private void menuRecentFile_Click(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != sender && ((MenuItem)e.OriginalSource).Header is string path)
            {
                OpenFile(path);
            }
        }

        /// <summary>
        /// Neither a key gesture nor a menu click takes the focus from the box being typed in, so
        /// New, Open and Save move it, as Apply does, to take in the typed value first. The filter
        /// counts follow the project that New and Open leave.
        /// </summary>
        private void NewFile()
        {
            btnApply.Focus();
            _commandsFile.NewFile(_data);
            ctrlProject.UpdateTreeViewCounts();
        }

        /// <summary>
        /// A project (.dpj) comes back as its path, and is loaded here with its first connection
        /// in the editor.
        /// </summary>
        private void OpenFile(string path)
        {
            btnApply.Focus();
            string openedPath = _commandsFile.OpenFile(_data, path);
            if (Path.GetExtension(openedPath) == ".dpj")
            {
                ProjectFileStructure project = new LoadDataFromXML().DecompressAndLoadFile(openedPath);
                if (project == null || project.ConnectionList.Count == 0)
                {
                    MessageBox.Show("Invalid file, no data loaded.", "ERROR", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else
                {
                    _data.ProjectFileStructure = project;
                    _data.ProjectFileName = openedPath;
                    project.SelectedProjectConnection = project.ConnectionList[0];
                    _commandsProject.EditInMainWelvatroUI(_data, project.SelectedProjectConnection);
                }
            }
            ctrlProject.UpdateTreeViewCounts();
        }

        /// <summary>
        /// A project is written to its own file; a drawing goes through the save dialog.
        /// </summary>
        private void SaveFile()
        {
            btnApply.Focus();
            if (_data.ProjectFileName != string.Empty)
                _commandsProject.SaveFile(_data, true);
            else
                _commandsFile.SaveFile(_data, true);
        }

        private void menuExportReports_Click(object sender, RoutedEventArgs e)
        {
            new BatchProcessProject().BatchSaveReports(_data, this);
            _data.OnPropertyChanged("ProjectConnectionList");
        }

        private void menuBatchReports_Click(object sender, RoutedEventArgs e)
        {
            CommonDataStatic.IsRunningDetailBatchReports = false;
            new BatchProcess().RunBatchReports(_data);
        }

        private void menuDetailedBatchReports_Click(object sender, RoutedEventArgs e)
        {
            CommonDataStatic.IsRunningDetailBatchReports = true;
            try
            {
                new BatchProcess().RunBatchReports(_data);
            }
            finally
            {
                CommonDataStatic.IsRunningDetailBatchReports = false;
            }
        }

        private void menuDetailedReportType_Click(object sender, RoutedEventArgs e)
        {
            _data.Preferences.DetailedReportType = Enum.Parse<EDetailedReportType>((string)((MenuItem)sender).Tag);
            _data.OnPropertyChanged("Preferences");
        }

        private void menuExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        #region Settings menu
        /// <summary>
        /// A switch that goes ahead converts the drawing into the new units.
        /// </summary>
        private void menuUnits_Click(object sender, RoutedEventArgs e)
        {
            EUnit units = _data.Units;
            SwitchSetting(sender, () => _data.Units, u => _data.Units = u, _switchSettings.SwitchUnits);
            if (_data.Units != units)
                CommonMethods.ConvertToUnits(_data);
        }

        /// <summary>
        /// The shapes of the code are loaded with it, before the warning's message box lets the
        /// queued RefreshEditor show them.
        /// </summary>
        private void menuSteelCode_Click(object sender, RoutedEventArgs e)
        {
            SwitchSetting(sender, () => _data.SteelCode, c => { new LoadDataFromXML().LoadShapes(c); _data.SteelCode = c; }, _switchSettings.SwitchSteelCode);
        }

        private void menuCalcMode_Click(object sender, RoutedEventArgs e)
        {
            SwitchSetting(sender, () => _data.CalcMode, m => _data.CalcMode = m, _switchSettings.SwitchCalcMode);
        }

        /// <summary>
        /// Sets the value that the menu item names, then lets SwitchSettings ask about the values
        /// that depend on it; Cancel puts the old value back.
        /// </summary>
        private void SwitchSetting<T>(object sender, Func<T> get, Action<T> set, Func<CommonData, MessageBoxResult> switchSetting) where T : struct, Enum
        {
            T oldValue = get();
            set(Enum.Parse<T>((string)((MenuItem)sender).Tag));
            if (!oldValue.Equals(get()) && switchSetting(_data) == MessageBoxResult.Cancel)
            {
                set(oldValue);
            }
        }
        #endregion

        #region Project
        /// <summary>
        /// Asks the project server for its PDFs when the project view opens; the import grid shows
        /// when there are any.
        /// </summary>
        private void expanderProject_Expanded(object sender, RoutedEventArgs e)
        {
            _data.ProjectImportList.Clear();
            try
            {
                foreach (Project_Pdfs pdf in new ProjectServer().GetProjectPdfs())
                {
                    _data.ProjectImportList.Add(pdf);
                }
            }
            catch (IOException ex)
            {
                new FormConnectionError(ex.Message);
            }
            _data.OnPropertyChanged("IsProjectImportGridVisible");
        }
        #endregion

        #region Help menu
        private void menuAbout_Click(object sender, RoutedEventArgs e)
        {
            new FormAbout().ShowDialog();
        }

        private void menuUpdateLog_Click(object sender, RoutedEventArgs e)
        {
            new FormControlShell(_data, new ControlUpdateLog(), "Update Log").ShowDialog();
        }

        private void menuShortCuts_Click(object sender, RoutedEventArgs e)
        {
            new FormControlShell(_data, new ControlShortCuts(), "Shortcuts").ShowDialog();
        }
        #endregion
    }
}
