/*
 * Shows a project's connections in a data grid next to a tree of checkbox filters, working against
 * the CommonData taken from DataContext on the first Loaded. The filter tree is built once from
 * the dictionaries on that data, and each sub-filter item is registered by name so that
 * UpdateTreeViewCounts can find it later and write its count. Checking a box adds or removes an
 * enum value in one of the filter lists on the data, raises the change on ProjectConnectionList,
 * recounts the filters and selects row 0 when nothing is selected. Grid selection, the next and
 * previous NG navigation and _selectedIndex together decide which connection is passed to
 * EditInMainWelvatroUI. The update button applies batch edits, runs the batch calculations and
 * loads the current connection again.
 */
using Welvatro.Data;
using Welvatro.UI.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Welvatro.Forms
{
	/// <summary>
	/// Interaction logic for ControlProject.xaml
	/// </summary>
	public partial class ControlProject : UserControl
	{
        public ControlProject()
        {
            InitializeComponent();
        }

        #region Variables
        /// <summary>
        /// Set only in Loaded. SelectionChanged, TargetUpdated and UpdateTreeViewCounts test it for
        /// null; the other handlers use it directly, so they assume Loaded has already run with a
        /// CommonData DataContext.
        /// </summary>
        CommonData _data;
        /// <summary>
        /// A single instance that loads connections through EditInMainWelvatroUI and imports PDFs.
        /// </summary>
        CommandsProject _commandsProject = new CommandsProject();
        /// <summary>
        /// Index into ProjectConnectionList of the connection this control treats as current. It
        /// starts at 0, TargetUpdated can set it to -1, the NG navigation steps from it, and
        /// SelectionChanged compares the grid's index with it to decide whether the editor must be
        /// loaded again.
        /// </summary>
        int _selectedIndex;

		/// <summary>
		/// A bubbling routed event, so handlers attached on any ancestor element through
		/// ApplyChanges receive it when it is raised from this control.
		/// </summary>
		public static readonly RoutedEvent ApplyChangesEvent = EventManager.RegisterRoutedEvent("ApplyChanges",RoutingStrategy.Bubble,typeof(RoutedEventHandler),typeof(ControlProject));

		/// <summary>
		/// The CLR wrapper stores handlers in the element's routed-event handler store, not in a
		/// delegate field.
		/// </summary>
		public event RoutedEventHandler ApplyChanges
		{
			add { AddHandler(ApplyChangesEvent,value); }
			remove { RemoveHandler(ApplyChangesEvent,value); }
		}
        #endregion Variables

        #region Form Events
        /// <summary>
        /// DataContext is cast to CommonData only when set. The tree is built before the counts are
        /// filled in, because the counts are written into the per-filter items the build registers.
        /// It is built on the first Loaded only: a host that unloads and reloads the control (a
        /// TabControl does) would register the names again, which throws.
        /// </summary>
        void ControlProject_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                // Throws InvalidCastException when DataContext is of another type. When
                // DataContext is null, _data keeps the value from an earlier Loaded, and building
                // the tree and the notification below need one.
                _data = (CommonData)DataContext;
            }

            if (treeViewFilterPanel.Items.Count == 0)
            {
                BuildTreeView();
            }
            UpdateTreeViewCounts();
            // The property name passed is null. When the name is forwarded to PropertyChanged, WPF
            // takes a null name to mean that every property changed, so all bindings on
            // ProjectFileStructure refresh.
            _data.ProjectFileStructure.OnPropertyChanged(null);
        }

        /// <summary>
        /// Replaces the default wheel scrolling with a scroll by the raw wheel delta. The delta is
        /// subtracted because a wheel turned toward the user gives a negative delta, and that
        /// should scroll the content down.
        /// </summary>
        void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            if (sender is ScrollViewer)
            {
                ScrollViewer scroll = (ScrollViewer)sender;
                // Example: offset 300 and one notch down (Delta -120) give 300 - (-120) = 420.
                scroll.ScrollToVerticalOffset(scroll.VerticalOffset - e.Delta);
                // Marking the tunnelling event handled means the paired MouseWheel arrives already
                // handled, so elements inside do not scroll a second time.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Moves the selection forward to the next connection whose NumberOfNoGoods is non-zero,
        /// wrapping from the last row to row 0. It does nothing when the list has one row or fewer,
        /// or when no connection in the shown list has failed checks: the loop steps through that
        /// list, so it would never end if the NGs were only in connections filtered out.
        /// </summary>
        internal void ScrollGridToNextNG()
        {
            if (!(_data.ProjectConnectionListCount <= 1))
            {
                if (_data.ProjectConnectionList.Sum(c => c.NumberOfNoGoods) > 0)
                {
                    if (_data.ProjectFileStructure.SelectedProjectConnection == null)
                    {
                        // Only the selected connection changes here; the search below still starts
                        // from _selectedIndex, not from row 0.
                        _data.ProjectFileStructure.SelectedProjectConnection = _data.ProjectConnectionList[0];
                    }
                    do
                    {
                        // Example: 5 rows, _selectedIndex 3, NGs on rows 1 and 4 gives 4. From 4
                        // the next call tries 0 and then stops on 1. An index of -1 or one past
                        // the end starts the search at row 0.
                        _selectedIndex += 1;
                        if (_selectedIndex >= _data.ProjectConnectionListCount)
                        {
                            _selectedIndex = 0;
                        }
                    } while (_data.ProjectConnectionList[_selectedIndex].NumberOfNoGoods == 0);

                    _data.ProjectFileStructure.SelectedProjectConnection = _data.ProjectConnectionList[_selectedIndex];
                    // Setting the grid index raises SelectionChanged, but by then it sees the same
                    // value as _selectedIndex and does not load the editor itself, so the editor
                    // is loaded explicitly below.
                    dataGrid.SelectedIndex = _selectedIndex;
                    _data.ProjectFileStructure.SelectedProjectConnection = _data.ProjectConnectionList[_selectedIndex];
                    // The editor is loaded only after both the grid and ProjectFileStructure point
                    // at the chosen row.
                    _commandsProject.EditInMainWelvatroUI(_data, _data.ProjectFileStructure.SelectedProjectConnection);
                }
            }
        }

		/// <summary>
		/// The mirror of ScrollGridToNextNG: it steps backward, wrapping from row 0 to the last
		/// row, and shares its guards, so it returns at once when the list has at most one row or
		/// the shown connections have no NGs.
		/// </summary>
		internal void ScrollGridToPreviousNG()
        {
            if (!(_data.ProjectConnectionListCount <= 1))
            {
                if (_data.ProjectConnectionList.Sum(c => c.NumberOfNoGoods) > 0)
                {
                    if (_data.ProjectFileStructure.SelectedProjectConnection == null)
                    {
                        _data.ProjectFileStructure.SelectedProjectConnection = _data.ProjectConnectionList[0];
                    }

                    do
                    {
                        // Example: 5 rows, _selectedIndex 1, NG only on row 3: it tries 0, wraps
                        // to 4, then stops on 3. From -1 the first step gives -2, which wraps to
                        // the last row.
                        _selectedIndex -= 1;
                        if (_selectedIndex < 0)
                        {
                            _selectedIndex = _data.ProjectConnectionListCount - 1;
                        }
                    } while (_data.ProjectConnectionList[_selectedIndex].NumberOfNoGoods == 0);

                    // Here the grid index is set before the selected connection; SelectionChanged
                    // then finds the index equal to _selectedIndex and does not reload anything.
                    dataGrid.SelectedIndex = _selectedIndex;
                    _data.ProjectFileStructure.SelectedProjectConnection = _data.ProjectConnectionList[_selectedIndex];
                    _commandsProject.EditInMainWelvatroUI(_data, _data.ProjectFileStructure.SelectedProjectConnection);
                    // Scrolls the grid so the chosen row is visible.
                    dataGrid.ScrollIntoView(_data.ProjectConnectionList[_selectedIndex]);
                }
            }
        }

        /// <summary>
        /// Acts only when no connection is selected and the shown list is not empty. It then makes
        /// row 0 current and loads it, without touching the grid's SelectedIndex. Filter changes,
        /// imports and updates call it, so after a selection is filtered away the editor falls back
        /// to the first shown connection.
        /// </summary>
        void ResetSelectedConnection()
        {
            if (_data.ProjectFileStructure.SelectedProjectConnection == null &&
                _data.ProjectConnectionList.Count > 0)
            {
                _selectedIndex = 0;
                _data.ProjectFileStructure.SelectedProjectConnection = _data.ProjectConnectionList[_selectedIndex];
                _commandsProject.EditInMainWelvatroUI(_data, _data.ProjectConnectionList[_selectedIndex]);
            }
        }
        #endregion Form Events

        #region DataGridEvents
        /// <summary>
        /// True from a row checkbox's PreviewMouseDown until the next SelectionChanged, which then
        /// puts the grid back on the earlier row instead of loading a new connection.
        /// </summary>
        bool _skipSelectionChanged;
        /// <summary>
        /// Runs before the grid changes its selection for the same click, so the flag is already
        /// set when SelectionChanged arrives.
        /// </summary>
        void CheckBoxSelected_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            _skipSelectionChanged = true;
        }

        void dataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((_data != null) && (_data.ProjectFileStructure != null) && !_skipSelectionChanged)
            {
                DataGrid dg = (DataGrid)sender;
                // A cleared selection (-1) is turned into row 0. The assignment raises a nested
                // SelectionChanged before this call goes on.
                if (dg.SelectedIndex < 0)
                {
                    dg.SelectedIndex = 0;
                }

                // The editor is loaded only when the index really moves. When the NG navigation
                // has already set _selectedIndex, this step is skipped.
                if ((_data.ProjectConnectionListCount > 0) && (dg.SelectedIndex != _selectedIndex))
                {
                    _selectedIndex = dg.SelectedIndex;
                    // IsProcessingData is restored to its earlier value, not to false, so a caller
                    // that was already processing keeps its flag.
                    bool _isProcessingData = _data.IsProcessingData;
                    _data.IsProcessingData = true;  // temporarily set to true
                    _data.ProjectFileStructure.SelectedProjectConnection = _data.ProjectConnectionList[_selectedIndex];
                    _commandsProject.EditInMainWelvatroUI(_data, _data.ProjectConnectionList[_selectedIndex]);
                    _data.IsProcessingData = _isProcessingData;
                }

                // Each handled selection change resets the batch bolt size and weld name to the
                // defaults in Preferences.
                _data.ProjectFileStructure.BatchBoltSize =
                    CommonDataStatic.Preferences.DefaultBolt.BoltSize;
                _data.ProjectFileStructure.BatchWeldName = CommonDataStatic.Preferences.DefaultElectrode.Name;

                _data.ProjectFileStructure.OnPropertyChanged("BatchBoltSize");
            }
            // Assigning SelectedIndex here raises SelectionChanged again while the flag is still
            // set. The nested call assigns the same index, so it raises nothing more and clears
            // the flag. The outer call then clears it too, and the grid stays on the earlier row.
            if (_skipSelectionChanged)
            {
                dataGrid.SelectedIndex = _selectedIndex;
            }
            _skipSelectionChanged = false;
        }

        /// <summary>
        /// Toggles the row details panel when the selected row is clicked on a marked header
        /// TextBlock, an Ellipse or an Image.
        /// </summary>
        void dataGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_data.ProjectConnectionListCount > 0)
            {
                // Only when the grid's row is the one this control treats as current, for instance
                // not after a checkbox click that was undone.
                if (dataGrid.SelectedIndex == _selectedIndex)
                {
                    // The Tag is compared as a string, so a TextBlock with no Tag or another Tag
                    // does not toggle anything.
                    if (((e.OriginalSource is TextBlock) && ((string)((TextBlock)e.OriginalSource).Tag == "HEADER_CONTROL")) ||
                        (e.OriginalSource is System.Windows.Shapes.Ellipse) ||
                        (e.OriginalSource is Image))
                    {
                        // Any mode other than VisibleWhenSelected, Visible included, switches to
                        // VisibleWhenSelected.
                        if (dataGrid.RowDetailsVisibilityMode == DataGridRowDetailsVisibilityMode.VisibleWhenSelected)
                        {
                            dataGrid.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Collapsed;
                        }
                        else
                        {
                            dataGrid.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.VisibleWhenSelected;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When the shown list changes, the grid keeps a selected connection that stays in it, at
        /// whatever index, and raises no SelectionChanged; so the index is taken again here, -1
        /// when the selected connection is not shown. The first list comes before Loaded.
        /// </summary>
        void dataGrid_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            if (_data != null)
            {
                // With -1, the next call to ScrollGridToNextNG starts testing at row 0 and
                // ScrollGridToPreviousNG at the last row, and the update button skips its extra
                // reload.
                _selectedIndex = _data.ProjectConnectionList.IndexOf(_data.ProjectFileStructure.SelectedProjectConnection);
            }
        }

        void dataGrid_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            // Forces a synchronous measure and arrange, so row heights and the scroll extent
            // account for the details panel at once.
            dataGrid.UpdateLayout();
        }
        #endregion DataGridEvents

        #region Update Button Event
        /// <summary>
        /// Applies the pending batch edits, refreshes the filter counts, then recalculates all
        /// connections. With no connection shown, no editor is loaded.
        /// </summary>
        void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // update any connections that have modifications through the batch process form
            ProjectBatchEdit _batchEditor = new ProjectBatchEdit();
            // A true result means that some edits could not be applied; the warning below is shown
            // for it.
            bool _outcome = _batchEditor.ApplyEdits(_data);

            UpdateTreeViewCounts();

            if (_outcome)
            {
                MessageBox.Show("Some batch edits not applied to all connections due to invalid configurations.",
                    "WARNING", MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            BatchProcessProject _batchProcess = new BatchProcessProject();
            // The dirty flags are cleared and the totals raised only when BatchProcessCalculations
            // returns false. Otherwise the connections stay marked as needing an update.
            if (!_batchProcess.BatchProcessCalculations(_data))
            {
                foreach(ProjectConnection connection in _data.ProjectFileStructure.ConnectionList)
                {
                    connection.IsDirty = false;
                }
                _data.ProjectFileStructure.OnPropertyChanged("IsUpdateButtonEnabled");
                _data.ProjectFileStructure.OnPropertyChanged("ConnectionsRequiringUpdate");
                _data.OnPropertyChanged("ProjectTotalConnectionsText");
                _data.OnPropertyChanged("ProjectNumberOfNoGoodsTotal");
                _data.OnPropertyChanged("ProjectConnectionList");
            }

            // When nothing is selected, this loads row 0. The bounds check then skips the reload
            // when _selectedIndex is -1 from TargetUpdated or lies past the end of a list that
            // shrank.
            ResetSelectedConnection();
            if (_selectedIndex >= 0 && _selectedIndex < _data.ProjectConnectionListCount)
                _commandsProject.EditInMainWelvatroUI(_data, _data.ProjectConnectionList[_selectedIndex]);
        }
        #endregion Update Button Event

        /// <summary>
        /// Does nothing when no row in the PDF list is selected.
        /// </summary>
        void btnImportSelectedPDF_Click(object sender, RoutedEventArgs e)
        {
            if (gridPDFList.SelectedItem != null)
            {
                // The list is emptied first, so afterwards it holds only what ImportSelectedPDF
                // adds for the chosen PDF's PK_ID.
                _data.ProjectFileStructure.ConnectionList.Clear();
                _commandsProject.ImportSelectedPDF(_data, ((Project_Pdfs)gridPDFList.SelectedItem).PK_ID);
                // Makes the first imported connection current when none is selected.
                ResetSelectedConnection();
                // Emptying the import list and raising IsProjectImportGridVisible lets the
                // bindings on that property update the import grid.
                _data.ProjectImportList.Clear();

                _data.OnPropertyChanged("IsProjectImportGridVisible");
                _data.OnPropertyChanged("ProjectConnectionList");
                UpdateTreeViewCounts();
            }
        }

        #region TreeView Filters
        /// <summary>
        /// Recounts every sub-filter over the shown connections and writes each count into its tree
        /// item. It runs after filters, batch edits and imports change, and it does nothing before
        /// _data is set.
        /// </summary>
        internal void UpdateTreeViewCounts()
        {
            if (_data != null)
            {
                // The flag stays raised only while the shown list is read and copied with ToList;
                // all counts below then use that one snapshot.
                bool _isProcessingData = _data.IsProcessingData;
                _data.IsProcessingData = true;  // temporarily set to true

                // Only connections with at least one active detail are counted, so a connection
                // whose details are all inactive adds to no filter.
                List<ProjectConnection> _connectionList = _data.ProjectConnectionList.Where(c => c.DetailDataDict.Any(d => d.Value.IsActive)).ToList();

                _data.IsProcessingData = _isProcessingData;

                // Each key in the dictionary has a tree item registered as
                // MainFilter_SubFilter_Count by AddTreeViewItem. FindName builds the same name, so
                // a key that was added after the tree was built finds nothing and is skipped.
                foreach (KeyValuePair<EJointConfiguration, string> item in _data.ProjectJointConfigDict)
                {
                    int _count = _connectionList.Count(p => p.ConnectionType == item.Key);
                    object treeViewItem = treeViewFilterPanel.FindName(EProjectTreeViewFilters.Type.ToString() + "_" + item.Key.ToString() + COUNT);
                    AddCountToFilter(treeViewItem, _count);
                }
                // Beam is tested first and SingleCleat only when Beam does not match, so a
                // connection adds at most 1 to each key. With Beam and cleat both active and both
                // on key X, X gets 1. With the Beam on X and the cleat on Y, X and Y get 1 each.
                foreach (KeyValuePair<EShearCarriedBy, string> item in _data.ProjectShearDict)
                {
                    int _count = 0;
                    foreach (ProjectConnection _connection in _connectionList)
                    {
                        if (_connection.DetailDataDict[EMemberType.Beam].IsActive && 
                            _connection.DetailDataDict[EMemberType.Beam].ShearConnection == item.Key)
                        {
                            _count += 1;
                        }
                        else if (_connection.DetailDataDict[EMemberType.SingleCleat].IsActive && 
                            _connection.DetailDataDict[EMemberType.SingleCleat].ShearConnection == item.Key)
                        {
                            _count += 1;
                        }
                    }
                    object treeViewItem = treeViewFilterPanel.FindName(EProjectTreeViewFilters.Shear.ToString() + "_" + item.Key.ToString() + COUNT);
                    AddCountToFilter(treeViewItem, _count);
                }
                foreach (KeyValuePair<EMomentCarriedBy, string> item in _data.ProjectMomentDict)
                {
                    int _count = 0;
                    foreach (ProjectConnection _connection in _connectionList)
                    {
                        if (_connection.DetailDataDict[EMemberType.Beam].IsActive && 
                            _connection.DetailDataDict[EMemberType.Beam].MomentConnection == item.Key)
                        {
                            _count += 1;
                        }
                        else if (_connection.DetailDataDict[EMemberType.SingleCleat].IsActive && 
                            _connection.DetailDataDict[EMemberType.SingleCleat].MomentConnection == item.Key)
                        {
                            _count += 1;
                        }
                    }
                    object treeViewItem = treeViewFilterPanel.FindName(EProjectTreeViewFilters.Moment.ToString() + "_" + item.Key.ToString() + COUNT);
                    AddCountToFilter(treeViewItem, _count);
                }
                // Counting uses the first match among Gusset1, Gusset2, Brace1 and Brace2, so a
                // connection whose gussets and braces share a type adds 1, not up to 4.
                foreach (KeyValuePair<EBraceConnectionTypes, string> item in _data.ProjectGussetToColumnDict)
                {
                    int _count = 0;
                    foreach (ProjectConnection _connection in _connectionList)
                    {
                        if (_connection.DetailDataDict[EMemberType.Gusset1].IsActive &&
                            _connection.DetailDataDict[EMemberType.Gusset1].GussetToColumnConnection == item.Key)
                        {
                            _count += 1;
                        }
                        else if (_connection.DetailDataDict[EMemberType.Gusset2].IsActive &&
                            _connection.DetailDataDict[EMemberType.Gusset2].GussetToColumnConnection == item.Key)
                        {
                            _count += 1;
                        }
                        else if (_connection.DetailDataDict[EMemberType.Brace1].IsActive &&
                            _connection.DetailDataDict[EMemberType.Brace1].GussetToColumnConnection == item.Key)
                        {
                            _count += 1;
                        }
                        else if (_connection.DetailDataDict[EMemberType.Brace2].IsActive &&
                            _connection.DetailDataDict[EMemberType.Brace2].GussetToColumnConnection == item.Key)
                        {
                            _count += 1;
                        }
                    }
                    object treeViewItem = treeViewFilterPanel.FindName(EProjectTreeViewFilters.GussetToColumn.ToString() + "_" + item.Key.ToString() + COUNT);
                    AddCountToFilter(treeViewItem, _count);
                }
                foreach (KeyValuePair<EConnectionStyle, string> item in _data.ProjectGussetToBraceDict)
                {
                    int _count = 0;
                    foreach (ProjectConnection _connection in _connectionList)
                    {
                        if (_connection.DetailDataDict[EMemberType.Gusset1].IsActive &&
                            _connection.DetailDataDict[EMemberType.Gusset1].BraceToGussetWeldedOrBolted == item.Key)
                        {
                            _count += 1;
                        }
                        else if (_connection.DetailDataDict[EMemberType.Gusset2].IsActive &&
                            _connection.DetailDataDict[EMemberType.Gusset2].BraceToGussetWeldedOrBolted == item.Key)
                        {
                            _count += 1;
                        }
                        else if (_connection.DetailDataDict[EMemberType.Brace1].IsActive &&
                            _connection.DetailDataDict[EMemberType.Brace1].BraceToGussetWeldedOrBolted == item.Key)
                        {
                            _count += 1;
                        }
                        else if (_connection.DetailDataDict[EMemberType.Brace2].IsActive &&
                            _connection.DetailDataDict[EMemberType.Brace2].BraceToGussetWeldedOrBolted == item.Key)
                        {
                            _count += 1;
                        }
                    }
                    object treeViewItem = treeViewFilterPanel.FindName(EProjectTreeViewFilters.GussetToStartingBrace.ToString() + "_" + item.Key.ToString() + COUNT);
                    AddCountToFilter(treeViewItem, _count);
                }
                // Steel code and calculation mode are properties of the connection itself, so each
                // connection adds to exactly one key of each when its value appears in the
                // dictionary.
                foreach (KeyValuePair<ESteelCode, string> item in _data.ProjectSteelCodeDict)
                {
                    int _count = 0;
                    foreach (ProjectConnection _connection in _connectionList)
                    {
                        if (_connection.SteelCode == item.Key)
                        {
                            _count += 1;
                        }
                    }
                    object treeViewItem = treeViewFilterPanel.FindName(EProjectTreeViewFilters.SteelCode.ToString() + "_" + item.Key.ToString() + COUNT);
                    AddCountToFilter(treeViewItem, _count);
                }
                foreach (KeyValuePair<ECalcMode, string> item in _data.ProjectCalcModeDict)
                {
                    int _count = 0;
                    foreach (ProjectConnection _connection in _connectionList)
                    {
                        if (_connection.CalcMode == item.Key)
                        {
                            _count += 1;
                        }
                    }
                    object treeViewItem = treeViewFilterPanel.FindName(EProjectTreeViewFilters.CalcMode.ToString() + "_" + item.Key.ToString() + COUNT);
                    AddCountToFilter(treeViewItem, _count);
                }
            }
        }

        /// <summary>
        /// A null item, a name that was never registered, is ignored. Otherwise the third header
        /// child, the count TextBlock built by AddTreeViewItem, is set; a count of 3 shows as "
        /// (3)". The casts depend on that header layout.
        /// </summary>
        private void AddCountToFilter(object treeViewItem, int count)
        {
            if (treeViewItem != null)
            {
                ((TextBlock)((StackPanel)((TreeViewItem)treeViewItem).Header).Children[2]).Text = " (" + count.ToString() + ")";
            }
        }

        /// <summary>
        /// RegisterName in AddTreeViewItem and FindName in UpdateTreeViewCounts both use this
        /// suffix. If they differ, every lookup returns null and the counts silently stop showing.
        /// </summary>
        const string COUNT = "_Count";

        /// <summary>
        /// Builds three levels: a root "Filters" item, one header per ProjectFilterDict entry
        /// tagged with its EProjectTreeViewFilters key, and one sub-item per dictionary value under
        /// the matching header.
        /// </summary>
        private void BuildTreeView()
        {
            treeViewFilterPanel.Items.Clear();
            // The root is always Items[0]; AddFilter and CheckAllFilters find headers by going
            // through it.
            treeViewFilterPanel.Items.Add(AddTreeViewItem(null, "Filters", EProjectFilterLevel.MainFilter));
            // Headers must exist before the sub-filter loops below, because AddFilter looks up its
            // header by Tag.
            foreach (KeyValuePair<EProjectTreeViewFilters, string> item in _data.ProjectFilterDict)
            {
                ((TreeViewItem)treeViewFilterPanel.Items[0]).Items.Add(
                    AddTreeViewItem(item.Key, item.Value, EProjectFilterLevel.FilterHeader));
            }
            // Each sub-item is registered by name as it is built. Running this again in the same
            // namescope would register the names a second time.
            foreach (KeyValuePair<ESteelCode, string> item in _data.ProjectSteelCodeDict)
            {
                AddFilter(item.Key, item.Value, EProjectTreeViewFilters.SteelCode);
            }
            foreach (KeyValuePair<ECalcMode, string> item in _data.ProjectCalcModeDict)
            {
                AddFilter(item.Key, item.Value, EProjectTreeViewFilters.CalcMode);
            }
            foreach (KeyValuePair<EJointConfiguration, string> item in _data.ProjectJointConfigDict)
            {
                AddFilter(item.Key, item.Value, EProjectTreeViewFilters.Type);
            }
            foreach (KeyValuePair<EShearCarriedBy, string> item in _data.ProjectShearDict)
            {
                AddFilter(item.Key, item.Value, EProjectTreeViewFilters.Shear);
            }
            foreach (KeyValuePair<EMomentCarriedBy, string> item in _data.ProjectMomentDict)
            {
                AddFilter(item.Key, item.Value, EProjectTreeViewFilters.Moment);
            }
            foreach (KeyValuePair<EBraceConnectionTypes, string> item in _data.ProjectGussetToColumnDict)
            {
                AddFilter(item.Key, item.Value, EProjectTreeViewFilters.GussetToColumn);
            }
            foreach (KeyValuePair<EConnectionStyle, string> item in _data.ProjectGussetToBraceDict)
            {
                AddFilter(item.Key, item.Value, EProjectTreeViewFilters.GussetToStartingBrace);
            }
        }

        /// <summary>
        /// Adds a sub-item under the header whose Tag equals filterType. First throws
        /// InvalidOperationException when ProjectFilterDict has no such header.
        /// </summary>
        private void AddFilter(object filter, string value, EProjectTreeViewFilters filterType)
        {
            ((TreeViewItem)treeViewFilterPanel.Items[0]).Items.
                Cast<TreeViewItem>().First(i => (EProjectTreeViewFilters)i.Tag == filterType).Items.Add(
                AddTreeViewItem(new ProjectFilterData() { MainFilter = filterType, SubFilter = filter },
                value, EProjectFilterLevel.FilterSubItem));
        }

        /// <summary>
        /// Builds an item whose header is a horizontal StackPanel of checkbox, label and count, in
        /// that order. Children[0] and Children[2] are read elsewhere by position.
        /// </summary>
        private TreeViewItem AddTreeViewItem(Object filterType, string header, EProjectFilterLevel filterLevel)
        {
            // Treeview section
            TreeViewItem _treeViewItem = new TreeViewItem();
            // Checkbox section
            CheckBox _checkBox = new CheckBox();
            TextBlock _text = new TextBlock();
            TextBlock _count = new TextBlock();

            // StackPanel section
            StackPanel _stackPanel = new StackPanel();
            // _treeViewItem
            _treeViewItem.IsExpanded = true;
            // Tag kinds set the level: null for the root, an EProjectTreeViewFilters for a header,
            // a ProjectFilterData for a sub-item. The checkbox Tag follows the same rule, except
            // that the root checkbox has none.
            _treeViewItem.Tag = filterType;
            _treeViewItem.Focusable = false;
            // stackPanel
            _stackPanel.Orientation = Orientation.Horizontal;
            // text
            _text.Text = header;
            _text.VerticalAlignment = VerticalAlignment.Center;
            // Each level gets its own click handler; stackPanel_MouseDown picks the same handler
            // from the checkbox Tag.
            switch (filterLevel)
            {
                case EProjectFilterLevel.MainFilter:
                    _text.FontSize = 14;
                    _text.FontWeight = FontWeights.Bold;
                    _checkBox.Click += new RoutedEventHandler(chxMainFilter_Click);
                    break;
                case EProjectFilterLevel.FilterHeader:
                    _treeViewItem.Selected += new RoutedEventHandler(treeView_Select);
                    // Headers start collapsed, while the root and sub-items stay expanded.
                    _treeViewItem.IsExpanded = false;
                    _checkBox.Tag = filterType;
                    _checkBox.Click += new RoutedEventHandler(chxHeader_Click);
                    break;
                case EProjectFilterLevel.FilterSubItem:
                    // The enum values are turned into text by concatenation, for example
                    // MainFilter SteelCode gives "SteelCode_<value name>_Count". RegisterName
                    // throws ArgumentException when the name is already registered in that
                    // namescope.
                    treeViewFilterPanel.RegisterName(((ProjectFilterData)filterType).MainFilter.ToString() + "_" + ((ProjectFilterData)filterType).SubFilter + COUNT, _treeViewItem);
                    _checkBox.Tag = filterType;
                    _checkBox.Click += new RoutedEventHandler(chxFilter_Click);
                    break;
            }
            _checkBox.Focusable = false;
            // _stackPanel
            _stackPanel.Children.Add(_checkBox);
            _stackPanel.Children.Add(_text);
            _stackPanel.Children.Add(_count);
            _stackPanel.MouseDown += stackPanel_MouseDown;
            _treeViewItem.Header = _stackPanel;
            return _treeViewItem;
        }

        /// <summary>
        /// Maps each main filter to its own list on _data. Checked adds the value when absent, so
        /// the list holds no duplicates; unchecked removes it. An indeterminate (null) state passes
        /// neither test and leaves the list as it is.
        /// </summary>
        private void UpdateFilterData(ProjectFilterData tag, bool? isChecked, bool needRefresh)
        {
            switch (tag.MainFilter)
            {
                case EProjectTreeViewFilters.Type:
                    if ((isChecked.GetValueOrDefault()) &&
                        (!_data.FilterConfigurations.Contains((EJointConfiguration)tag.SubFilter)))
                    {
                        _data.FilterConfigurations.Add((EJointConfiguration)tag.SubFilter);
                    }
                    else if (isChecked == false)
                    {
                        _data.FilterConfigurations.Remove((EJointConfiguration)tag.SubFilter);
                    }
                    break;
                case EProjectTreeViewFilters.Shear:
                    if ((isChecked.GetValueOrDefault()) &&
                        (!_data.FilterShear.Contains((EShearCarriedBy)tag.SubFilter)))
                    {
                        _data.FilterShear.Add((EShearCarriedBy)tag.SubFilter);
                    }
                    else if (isChecked == false)
                    {
                        _data.FilterShear.Remove((EShearCarriedBy)tag.SubFilter);
                    }
                    break;
                case EProjectTreeViewFilters.Moment:
                    if ((isChecked.GetValueOrDefault()) &&
                        (!_data.FilterMoment.Contains((EMomentCarriedBy)tag.SubFilter)))
                    {
                        _data.FilterMoment.Add((EMomentCarriedBy)tag.SubFilter);
                    }
                    else if (isChecked == false)
                    {
                        _data.FilterMoment.Remove((EMomentCarriedBy)tag.SubFilter);
                    }
                    break;
                case EProjectTreeViewFilters.GussetToColumn:
                    if ((isChecked.GetValueOrDefault()) &&
                        (!_data.FilterGussetToColumn.Contains((EBraceConnectionTypes)tag.SubFilter)))
                    {
                        _data.FilterGussetToColumn.Add((EBraceConnectionTypes)tag.SubFilter);
                    }
                    else if (isChecked == false)
                    {
                        _data.FilterGussetToColumn.Remove((EBraceConnectionTypes)tag.SubFilter);
                    }
                    break;
                case EProjectTreeViewFilters.GussetToStartingBrace:
                    if ((isChecked.GetValueOrDefault()) &&
                        (!_data.FilterBraceToGusset.Contains((EConnectionStyle)tag.SubFilter)))
                    {
                        _data.FilterBraceToGusset.Add((EConnectionStyle)tag.SubFilter);
                    }
                    else if (isChecked == false)
                    {
                        _data.FilterBraceToGusset.Remove((EConnectionStyle)tag.SubFilter);
                    }
                    break;
                case EProjectTreeViewFilters.SteelCode:
                    if ((isChecked.GetValueOrDefault()) &&
                        (!_data.FilterSteelCode.Contains((ESteelCode)tag.SubFilter)))
                    {
                        _data.FilterSteelCode.Add((ESteelCode)tag.SubFilter);
                    }
                    else if (isChecked == false)
                    {
                        _data.FilterSteelCode.Remove((ESteelCode)tag.SubFilter);
                    }
                    break;
                case EProjectTreeViewFilters.CalcMode:
                    if ((isChecked.GetValueOrDefault()) &&
                        (!_data.FilterCalcMode.Contains((ECalcMode)tag.SubFilter)))
                    {
                        _data.FilterCalcMode.Add((ECalcMode)tag.SubFilter);
                    }
                    else if (isChecked == false)
                    {
                        _data.FilterCalcMode.Remove((ECalcMode)tag.SubFilter);
                    }
                    break;
            }
            // CheckAllFilters passes false and raises the list change once after the whole batch,
            // instead of once per item.
            if (needRefresh)
            {
                _data.OnPropertyChanged("ProjectConnectionList");
            }
            _data.OnPropertyChanged("ProjectSelectedFiltersText");
            _data.OnPropertyChanged("ProjectSelectedFiltersTextComplete");
        }

        /// <summary>
        /// Lets a click anywhere on the header row toggle its checkbox and run the same handler as
        /// a direct click. The handlers do not read their event arguments, so null is passed.
        /// </summary>
        void stackPanel_MouseDown(object sender, RoutedEventArgs e)
        {
            CheckBox _checkBox = (CheckBox)((StackPanel)sender).Children[0];
            if (_checkBox != null)
            {
                // Negating a bool? turns null into null, so an indeterminate box stays
                // indeterminate.
                _checkBox.IsChecked = !_checkBox.IsChecked;
                // The checkbox Tag tells the level: ProjectFilterData for a sub-item,
                // EProjectTreeViewFilters for a header, and anything else, the root's null, goes
                // to the main filter handler.
                if (_checkBox.Tag is ProjectFilterData)
                {
                    chxFilter_Click(_checkBox, null);
                }
                else if (_checkBox.Tag is EProjectTreeViewFilters)
                {
                    chxHeader_Click(_checkBox, null);
                }
                else
                {
                    chxMainFilter_Click(_checkBox, null);
                }
                ResetSelectedConnection();
            }
        }

        /// <summary>
        /// For one sub-filter: update its list and refresh the grid, recount the filters, then pick
        /// row 0 if the selection was filtered away.
        /// </summary>
        void chxFilter_Click(object sender, RoutedEventArgs e)
        {
            CheckBox _checkBox = (CheckBox)sender;
            UpdateFilterData((ProjectFilterData)_checkBox.Tag, _checkBox.IsChecked, true);
            UpdateTreeViewCounts();
            ResetSelectedConnection();
        }

        /// <summary>
        /// The root checkbox applies its state to every header and all their sub-items.
        /// </summary>
        void chxMainFilter_Click(object sender, RoutedEventArgs e)
        {
            CheckBox _checkBox = (CheckBox)sender;
            foreach (KeyValuePair<EProjectTreeViewFilters, string> item in _data.ProjectFilterDict)
            {
                CheckAllFilters(item.Key, _checkBox.IsChecked);
            }
            ResetSelectedConnection();
        }

        /// <summary>
        /// Applies the header's state to all its sub-items. The StackPanel's parent is the header's
        /// TreeViewItem, which is then expanded so the changed boxes can be seen.
        /// </summary>
        void chxHeader_Click(object sender, RoutedEventArgs e)
        {
            CheckBox _checkBox = (CheckBox)sender;
            StackPanel _stackPanel = (StackPanel)_checkBox.Parent;

            CheckAllFilters((EProjectTreeViewFilters)_checkBox.Tag, _checkBox.IsChecked);
            ((TreeViewItem)_stackPanel.Parent).IsExpanded = true;

            ResetSelectedConnection();
        }

        /// <summary>
        /// Setting IsChecked in code raises no Click, so each sub-item's list is updated directly
        /// here. The header is found through the root item as in AddFilter.
        /// </summary>
        private void CheckAllFilters(EProjectTreeViewFilters filterType, bool? isChecked)
        {
            TreeViewItem _treeViewItem = ((TreeViewItem)treeViewFilterPanel.Items[0]).Items.
                Cast<TreeViewItem>().First(i => (EProjectTreeViewFilters)i.Tag == filterType);
            ((CheckBox)((StackPanel)_treeViewItem.Header).Children[0]).IsChecked = isChecked;
            // Every sub-item receives the same state, indeterminate included, which
            // UpdateFilterData ignores.
            foreach (TreeViewItem item in (_treeViewItem).Items)
            {
                ((CheckBox)((StackPanel)item.Header).Children[0]).IsChecked = isChecked;
                UpdateFilterData((ProjectFilterData)item.Tag, isChecked, false);
            }

            // A single refresh after all the changes to the list for this header.
            _data.OnPropertyChanged("ProjectConnectionList");
        }

        /// <summary>
        /// Selecting a header toggles its expansion. Reselecting the same header raises no
        /// Selected, so it does not toggle again until another item has been selected.
        /// </summary>
        void treeView_Select(object sender, RoutedEventArgs e)
        {
            ((TreeViewItem)sender).IsExpanded = !((TreeViewItem)sender).IsExpanded;
        }
        #endregion TreeView Filters
    }
}
