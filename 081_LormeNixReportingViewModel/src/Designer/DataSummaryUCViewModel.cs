/*
 * Builds and maintains the tree shown in the report designer's data summary panel. The tree has
 * one DataSourceItem for each non-internal data source of the current DesignReport, each holding
 * that source's data sets followed by one blank, unnamed data set, and one trailing null entry
 * after all the sources. Assigning DesignReport subscribes to its PropertyChanged and rebuilds the
 * tree through UpdateItems, which runs again whenever the report signals a change to its data
 * source or data set collections. Selection flows from SelectedItem into SelectedDataSource, which
 * drives the context panel's enabled state, title and allowed context types. Commands open edit
 * dialogs on clones or new definitions, write accepted results back into the report, patch the
 * tree and wrap each edit in an undo record opened through RecordChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.Controls;
using LormeNix.Reporting.Controls.Helpers;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.View.Designer;

namespace LormeNix.Reporting.ViewModel.Designer
{
    public class DataSummaryUCViewModel : BaseViewModel
    {
        /// <summary>
        /// Target of the calls the commands make for insert mode, find, data set updates and data
        /// model refreshes.
        /// </summary>
        private readonly DesignerMainViewModel _designerMainViewModel;
        private DesignReport _designReport;
        /// <summary>
        /// View over _dataSourceItems. Some steps create a new instance instead of refreshing this
        /// one, so that bindings read the rows again.
        /// </summary>
        private ListCollectionView _items;
        /// <summary>
        /// Backing list of the tree. After UpdateItems its last entry is null, and
        /// AddDesignDataSource inserts at Count - 1 to keep that null entry last.
        /// </summary>
        private ObservableCollection<DataSourceItem> _dataSourceItems;
        private DesignDataSourceDefn _selectedDataSource;
        private object _selectedItem;
        /// <summary>
        /// Copy of the SortDataSetFieldsAlphabetically setting. OnSortFieldsPropertyChanged
        /// compares against it so the view is rebuilt only when the value really changes.
        /// </summary>
        private bool _sortDataSetFields;
        private bool _showContextMenus = true;
        /// <summary>
        /// Set here only to a one-element list holding the row the tree should show as selected.
        /// </summary>
        private IList _treeViewSelectedItem;
        /// <summary>
        /// This and the next two texts switch between report wording and block wording each time
        /// DesignReport is set.
        /// </summary>
        private string _allowedContextTypesText;
        private string _primaryContextTypeText;
        private string _allowedContextTypesToolTip;
        private bool _contextPanelOpen;
        /// <summary>
        /// When true, ContextPanelOpen is read from and written back to ReportDesignerSettings.
        /// When false, the panel starts open and its state is not kept.
        /// </summary>
        private bool _isInToolWindow;
        /// <summary>
        /// Stored once, so the handler instance added to a report's PropertyChanged is the same one
        /// removed when another report is assigned.
        /// </summary>
        private readonly PropertyChangedEventHandler _designReportPropertyChanged;

        /// <summary>
        /// Used outside a tool window, where the context panel always starts open and its state is
        /// not saved.
        /// </summary>
        public DataSummaryUCViewModel(DesignerMainViewModel designerMainViewModel) : this(designerMainViewModel, false)
        {
        }

        public DataSummaryUCViewModel(DesignerMainViewModel designerMainViewModel, bool isInToolWindow)
        {
            this._designerMainViewModel = designerMainViewModel;
            // PropertyChangedEventManager attaches a weak event, so the settings singleton does
            // not keep this view model alive. The handler checks the property name itself.
            PropertyChangedEventManager.AddHandler(ReportDesignerSettings.Instance, OnSortFieldsPropertyChanged, string.Empty);
            this._designReportPropertyChanged = OnDesignReportPropertyChanged;
            this._sortDataSetFields = ReportDesignerSettings.Instance.SortDataSetFieldsAlphabetically;
            // Report wording is the default until the DesignReport setter sees a report block.
            this._allowedContextTypesText = ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_ReportAllowedContextText");
            this._primaryContextTypeText = ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_ReportPrimaryContextText");
            this._allowedContextTypesToolTip = ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_ReportAllowedContextToolTip");

            this._isInToolWindow = isInToolWindow;

            if (this._isInToolWindow)
            {
                this._contextPanelOpen = ReportDesignerSettings.Instance.DataSummaryContextPanelOpen;
            }
            else
            {
                this._contextPanelOpen = true;
            }

            // Edit and Delete both use GetItemToProcess as their can-execute test, so the blank
            // data set rows and the null source row can be neither edited nor deleted.
            this.SelectedItemChangedCommand = new DelegateCommand(SelectionChanged);
            this.EditDataSummaryCommand = new DelegateCommand(EditDataSummaryItem, CanEditDataSummaryItem);
            this.DeleteDataSummaryCommand = new DelegateCommand(DeleteDataSummaryItem, CanDeleteDataSummaryItem);
            this.NewDataSetCommand = new DelegateCommand(NewDataSet);
            this.NewDataSourceCommand = new DelegateCommand(NewDataSource);
            this.FindCommand = new DelegateCommand(Find);
            this.RefreshAllCommand = new DelegateCommand(RefreshAll, CanRefreshAll);
            this.RefreshDataSetCommand = new DelegateCommand(RefreshDataSet, CanRefreshDataSet);
            this.ArrangeDataSummaryCommand = new DelegateCommand(ArrangeDataSummary, CanArrangeDataSummary);
            this.EditAllowedContextCommand = new DelegateCommand(EditAllowedContext, CanEditAllowedContext);
            // Primary and secondary context editing share one can-execute test,
            // CanEditRequiredContext.
            this.EditPrimaryContextCommand = new DelegateCommand(EditPrimaryContext, CanEditRequiredContext);
            this.EditSecondaryContextCommand = new DelegateCommand(EditSecondaryContext, CanEditRequiredContext);
        }

        public DesignerMainViewModel DesignerMainViewModel => this._designerMainViewModel;

        #region Public properties

        /// <summary>
        /// Replacing the report moves the PropertyChanged subscription from the old report to the
        /// new one, then rebuilds the tree, or clears it when the new report is null. The label
        /// texts and all five notifications are refreshed on every set, even when the same report
        /// is assigned again.
        /// </summary>
        public DesignReport DesignReport
        {
            get { return this._designReport; }
            set
            {
                if (this._designReport != value)
                {
                    if (this._designReport != null)
                        this._designReport.PropertyChanged -= this._designReportPropertyChanged;

                    this._designReport = value;

                    if (this._designReport == null)
                    {
                        ClearItems();
                    }
                    else
                    {
                        this._designReport.PropertyChanged += this._designReportPropertyChanged;
                        UpdateItems();
                    }
                }

                // Sits outside the change check, so assigning the same report again still re-reads
                // the wording for its current IsReportBlock value.
                if (_designReport != null && this._designReport.IsReportBlock)
                {
                    this._allowedContextTypesText = ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_BlockAllowedContextText");
                    this._primaryContextTypeText = ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_BlockRequiredContextText");
                    this._allowedContextTypesToolTip = ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_BlockAllowedContextToolTip");
                }
                else
                {
                    this._allowedContextTypesText = ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_ReportAllowedContextText");
                    this._primaryContextTypeText = ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_ReportPrimaryContextText");
                    this._allowedContextTypesToolTip = ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_ReportAllowedContextToolTip");
                }
                OnPropertyChanged("DesignReport");
                OnPropertyChanged("DesigningReportBlock");
                OnPropertyChanged("AllowedContextTypesText");
                OnPropertyChanged("PrimaryContextTypeText");
                OnPropertyChanged("AllowedContextTypesToolTip");
            }
        }

        public ListCollectionView Items
        {
            get { return _items; }
            set
            {
                if (_items != value)
                {
                    _items = value;
                    OnPropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// Any change is passed to UpdateSelectedDataSource, which maps data source rows, data sets
        /// and fields to the DesignDataSourceDefn that owns them.
        /// </summary>
        public object SelectedItem
        {
            get { return this._selectedItem; }
            set
            {
                if (this._selectedItem != value)
                {
                    this._selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                    // Runs after the notification. If the new item maps to no known source,
                    // including null, SelectedDataSource keeps its previous value.
                    UpdateSelectedDataSource(this._selectedItem);
                }
            }
        }

        public IList TreeViewSelectedItem
        {
            get { return this._treeViewSelectedItem; }
            set
            {
                if (this._treeViewSelectedItem != value)
                {
                    this._treeViewSelectedItem = value;
                    OnPropertyChanged("TreeViewSelectedItem");
                }
            }
        }

        public bool ShowContextMenus
        {
            get 
            { 
                return this._showContextMenus; 
            }
            set
            {
                if (this._showContextMenus != value)
                {
                    this._showContextMenus = value;
                    OnNonEntityPropertyChanged("ShowContextMenus");
                }
            }
        }

        public DesignDataSourceDefn SelectedDataSource
        {
            get { return this._selectedDataSource; }
            set
            {
                // All four notifications are raised because the context list, the panel title and
                // the enabled state are all derived from the selected source.
                if (this._selectedDataSource != value)
                {
                    this._selectedDataSource = value;
                    OnPropertyChanged("SelectedDataSource");
                    OnPropertyChanged("AllowedContextTypesCollection");
                    OnPropertyChanged("ContextPanelTitle");
                    OnPropertyChanged("IsContextEnabled");
                }
            }
        }

        /// <summary>
        /// A report block reads ParentSelectedContextTypes and a report reads SelectedContextTypes.
        /// The result is null when no source is selected or the selected source has no
        /// ContextDescriptor.
        /// </summary>
        public IList<DataContextType> AllowedContextTypesCollection
        {
            get
            {
                if (this._selectedDataSource != null && this._selectedDataSource.ContextDescriptor != null)
                {
                    if (this._designReport.IsReportBlock)
                        return this._selectedDataSource.ContextDescriptor.ParentSelectedContextTypes;
                    else
                        return this._selectedDataSource.ContextDescriptor.SelectedContextTypes;
                }
                return null;
            }
        }

        public bool DesigningReportBlock
        {
            get { return this._designReport != null && this._designReport.IsReportBlock; }
        }

        /// <summary>
        /// In a block, context editing is enabled only for the data source that is the report's
        /// ContextController. In a report, it is enabled for any source that has a
        /// ContextDescriptor.
        /// </summary>
        public bool IsContextEnabled
        {
            get
            {
                if (this._designReport != null && this._selectedDataSource != null)
                {
                    if (this._designReport.IsReportBlock)
                        return this._selectedDataSource == this._designReport.DataSourceDefinitions.ContextController;
                    else
                        return this._selectedDataSource.ContextDescriptor != null;
                }
                return false;
            }
        }

        public bool ContextPanelOpen
        {
            get
            {
                return this._contextPanelOpen;
            }
            set
            {
                if (this._contextPanelOpen != value)
                {
                    this._contextPanelOpen = value;
                    // The value is persisted only in tool window mode, which matches how the
                    // constructor reads it.
                    if (this._isInToolWindow)
                    {
                        ReportDesignerSettings.Instance.DataSummaryContextPanelOpen = this._contextPanelOpen;
                    }
                    OnPropertyChanged("ContextPanelOpen");
                }
            }
        }

        public string ContextPanelTitle
        {
            get
            {
                // With nothing selected the title is a fixed resource string; otherwise the source
                // name is formatted into a resource format string.
                if (this.SelectedDataSource == null)
                {
                    return ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_EmptyContextPanelTitle");
                }
                return string.Format(ReportingResourceHelper.GetResourceString("DataSummaryUCViewModel_ContextPanelTitleFormat"), this.SelectedDataSource.Name);
            }
        }

        public string AllowedContextTypesText
        {
            get { return this._allowedContextTypesText; }
        }

        public string AllowedContextTypesToolTip
        {
            get { return this._allowedContextTypesToolTip; }
        }

        public string PrimaryContextTypeText
        {
            get { return this._primaryContextTypeText; }
        }

        #endregion

        #region Commands

        public ICommand SelectedItemChangedCommand { get; private set; }

        public ICommand EditDataSummaryCommand { get; private set; }

        public ICommand ArrangeDataSummaryCommand { get; private set; }

        public ICommand DeleteDataSummaryCommand { get; private set; }

        public ICommand NewDataSetCommand { get; private set; }

        public ICommand NewDataSourceCommand { get; private set; }

        public ICommand EditAllowedContextCommand { get; private set; }

        public ICommand EditPrimaryContextCommand { get; private set; }

        public ICommand EditSecondaryContextCommand { get; private set; }

        public ICommand FindCommand { get; private set; }

        public ICommand RefreshAllCommand { get; private set; }

        public ICommand RefreshDataSetCommand { get; private set; }

        #endregion

        #region Implementation

        /// <summary>
        /// Each value goes through its setter, so every binding is notified. SelectedDataSource is
        /// cleared explicitly because setting SelectedItem to null leaves it unchanged.
        /// </summary>
        private void ClearItems()
        {
            this.Items = null;
            this.SelectedItem = null;
            this.SelectedDataSource = null;
            this.TreeViewSelectedItem = null;
        }

        /// <summary>
        /// Rebuilds the whole tree from DesignReport. For each non-internal source it gathers the
        /// data sets whose query names that source, then appends a new blank data set with the
        /// source name already set, which is the row NewDataSet acts on. Example: sources A and B
        /// with data sets a1 on A and b1, b2 on B give the rows [A: a1, blank], [B: b1, b2, blank],
        /// null.
        /// </summary>
        internal void UpdateItems()
        {
            object selectedItem = null;

            this._dataSourceItems = new ObservableCollection<DataSourceItem>();
            foreach (DesignDataSourceDefn dataSourceDefn in this.DesignReport.DataSourceDefinitions)
            {
                string name = dataSourceDefn.Name;
                if (!ReportingDataProvider.IsInternalDataSource(name))
                {
                    DataSourceItem dataSourceItem = new DataSourceItem();
                    dataSourceItem.DataSourceName = name;
                    dataSourceItem.DataSetDefinitions = new ObservableCollection<DesignDataSetDefn>();

                    foreach (DesignDataSetDefn newDataSet in DesignReport.DataSetDefinitions)
                    {
                        // UpdateStatus runs on every data set, once for each visible source, so
                        // every status is current before the rows are filled.
                        newDataSet.UpdateStatus();
                        if (newDataSet.Query.DataSourceName == name)
                        {
                            dataSourceItem.DataSetDefinitions.Add(newDataSet);
                        }
                    }

                    //Add new DataSetDefn
                    DesignDataSetDefn newDataSetDefn = DesignReport.DataSetDefinitions.CreateDesignDataSetDefn("");
                    newDataSetDefn.Query.DataSourceName = name;
                    dataSourceItem.DataSetDefinitions.Add(newDataSetDefn);

                    // The first source row becomes the selection. With no visible sources nothing
                    // is selected, and TreeViewSelectedItem keeps its old value.
                    if (selectedItem == null)
                        selectedItem = dataSourceItem;

                    _dataSourceItems.Add(dataSourceItem);
                }
            }
            //Add the New DataSource
            DataSourceItem lastdataSourceItem = null;
            // Trailing null entry that stands for adding a new data source. It counts toward
            // Items.Count, which CanArrangeDataSummary takes into account.
            _dataSourceItems.Add(lastdataSourceItem);
            this.Items = new ListCollectionView(this._dataSourceItems);

            // Set after Items so that the selection refers to a row of the new view.
            this.SelectedItem = selectedItem;
            if (selectedItem != null)
            {
                List<object> selectedItemAsList = new List<object>(1);
                selectedItemAsList.Add(selectedItem);
                this.TreeViewSelectedItem = selectedItemAsList;
            }
        }

        /// <summary>
        /// Finds the source name in this order: a DataSourceItem's own name, a data set's query
        /// source name, or the query source name of a field's parent data set. A null or empty
        /// name, or a name the report does not know, leaves SelectedDataSource unchanged.
        /// </summary>
        private void UpdateSelectedDataSource(object selectedItem)
        {
            string selectedDataSourceName = null;
            DataSourceItem dataSourceItem = selectedItem as DataSourceItem;
            if (dataSourceItem != null)
            {
                selectedDataSourceName = dataSourceItem.DataSourceName;
            }
            else
            {
                DesignDataSetDefn dataSetDefn = selectedItem as DesignDataSetDefn;

                if (dataSetDefn == null)
                {
                    DesignField designField = selectedItem as DesignField;
                    if (designField != null)
                        dataSetDefn = designField.DesignParent as DesignDataSetDefn;
                }

                if (dataSetDefn != null && dataSetDefn.Query != null)
                {
                    selectedDataSourceName = dataSetDefn.Query.DataSourceName;
                }
            }

            DesignDataSourceDefn selectedDataSource;
            if (!string.IsNullOrEmpty(selectedDataSourceName) && this._designReport.DataSourceDefinitions.TryGetNamedDataSource(selectedDataSourceName, out selectedDataSource))
            {
                this.SelectedDataSource = selectedDataSource;
            }
        }

        /// <summary>
        /// Looks for a source row whose name matches, or a data set with that name in any row. The
        /// first match wins, and TreeViewSelectedItem is set before SelectedItem. When nothing
        /// matches, no selection changes.
        /// </summary>
        internal void SelectTreeViewItemByName(string itemName, bool isDataSource)
        {
            // if the current viewmodel.SelectedDataSource and viewmodel.TreeView.SelectedItem are already the same items,
            // then do not select a new one.
            if (SelectedItem as LormeNix.Reporting.DesignerModel.Facade.DesignField == null)
            {
                // The shortcut applies only when the tree and the view model agree on the current
                // item.
                if (TreeViewSelectedItem != null && TreeViewSelectedItem.Count > 0 && TreeViewSelectedItem[0] == SelectedItem)
                {
                    object currentTreeViewItem = TreeViewSelectedItem[0];
                    if (isDataSource)
                    {
                        if (currentTreeViewItem is DataSourceItem && ((DataSourceItem)currentTreeViewItem).DataSourceName == itemName)
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (currentTreeViewItem is DesignDataSetDefn && ((DesignDataSetDefn)currentTreeViewItem).Name == itemName)
                        {
                            return;
                        }
                    }
                }
            }
            // A new list is created for each selection, so the TreeViewSelectedItem setter always
            // sees a different reference and raises its notification.
            List<object> selectedItemAsList = new List<object>(1);
            foreach (DataSourceItem dataSourceItem in Items)
            {
                if (isDataSource)
                {
                    if (dataSourceItem.DataSourceName == itemName)
                    {
                        selectedItemAsList.Add(dataSourceItem);
                        TreeViewSelectedItem = selectedItemAsList;
                        this.SelectedItem = dataSourceItem;
                        return;
                    }
                }
                else
                {
                    if (dataSourceItem.DataSetDefinitions != null)
                    {
                        foreach (DesignDataSetDefn dataSetDefn in dataSourceItem.DataSetDefinitions)
                        {
                            if (dataSetDefn.Name == itemName)
                            {
                                selectedItemAsList.Add(dataSetDefn);
                                TreeViewSelectedItem = selectedItemAsList;
                                this.SelectedItem = dataSetDefn;
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a row for a newly created source, with its own blank data set row, just ahead of
        /// the trailing null entry. It then recomputes context types and refreshes the data models.
        /// The selection moves to the new source only when no source was selected.
        /// </summary>
        private void AddDesignDataSource(DesignDataSourceDefn dataSource)
        {
            DataSourceItem dataSourceItem = new DataSourceItem();
            dataSourceItem.DataSourceName = dataSource.Name;
            var newDesignDataSet = DesignReport.DataSetDefinitions.CreateDesignDataSetDefn("");
            newDesignDataSet.Query.DataSourceName = dataSource.Name;

            dataSourceItem.DataSetDefinitions = new ObservableCollection<DesignDataSetDefn>();
            dataSourceItem.DataSetDefinitions.Add(newDesignDataSet);

            this._dataSourceItems.Insert(this._dataSourceItems.Count - 1, dataSourceItem);
            // A new view is created so the tree reads the list again after the insert.
            this.Items = new ListCollectionView(this._dataSourceItems);

            UpdateSupportedContextTypes();

            if (this._selectedDataSource == null)
            {
                UpdateSelectedDataSource(dataSourceItem);
            }
        }

        /// <summary>
        /// Inserts the new data set just ahead of the blank row of the source it names, so the
        /// blank row stays last; for example, [d1, blank] becomes [d1, new, blank]. If no row has
        /// that name, the tree is left as it is and UpdateDataSets is not called.
        /// </summary>
        private void AddDesignDataSet(DesignDataSetDefn newDataSet)
        {
            for (int i = 0; i < this._dataSourceItems.Count; i++)
            {
                if (this._dataSourceItems[i].DataSourceName == newDataSet.Query.DataSourceName)
                {
                    this._dataSourceItems[i].DataSetDefinitions.Insert(this._dataSourceItems[i].DataSetDefinitions.Count - 1, newDataSet);
                    this.DesignerMainViewModel.UpdateDataSets();
                    return;
                }
            }
        }

        /// <summary>
        /// After a rename the row keeps its position and its data sets and takes the new name. The
        /// query of its last data set, the blank row, is pointed at the new name so that NewDataSet
        /// can still find the source. A row that is not in the list (index -1) is ignored.
        /// </summary>
        private void ReplaceDataSourceItem(DataSourceItem dataSourceItemToUpdate, DesignDataSourceDefn newDesignDataSource)
        {
            int index = this._dataSourceItems.IndexOf(dataSourceItemToUpdate);
            if (index >= 0)
            {
                DataSourceItem item = this._dataSourceItems[index];
                item.DataSourceName = newDesignDataSource.Name;
                if (item.DataSetDefinitions.Count > 0)
                    item.DataSetDefinitions[item.DataSetDefinitions.Count - 1].Query.DataSourceName = newDesignDataSource.Name;

                // Update the Data Model
                this.Items = new ListCollectionView(this._dataSourceItems);
            }
        }

        /// <summary>
        /// Finds the source row by the old data set's source name and overwrites the data set at
        /// its position. ObservableCollection raises a Replace notification even when old and new
        /// are the same object, and RefreshAll and RefreshDataSet rely on that to redraw a
        /// refreshed data set.
        /// </summary>
        private void ReplaceDataSetItem(DesignDataSetDefn  oldDataSet, DesignDataSetDefn newDataSet)
        {
            for (int i = 0; i < this._dataSourceItems.Count; i++)
            {
                if (this._dataSourceItems[i].DataSourceName == oldDataSet.Query.DataSourceName)
                {
                    int index = this._dataSourceItems[i].DataSetDefinitions.IndexOf(oldDataSet);
                    this._dataSourceItems[i].DataSetDefinitions[index] = newDataSet;
                    this.DesignerMainViewModel.UpdateDataSets();
                    return;
                }
            }
        }

        /// <summary>
        /// Removing a source also removes its data sets and can change the supported context types,
        /// so the undo record covers both definition collections and the context types descriptor.
        /// Steps run in this order: remove the tree row, clear the selection if it pointed at this
        /// source, remove the data sets by source name, remove the source, then recompute context
        /// types.
        /// </summary>
        private void DeleteDataSource(DesignDataSourceDefn dataSource)
        {
            using (var undo = RecordChange("UndoRedo_DeleteDataSource", dataSource.Name))
            {
                undo.AddIndexedCollectionChangeSource(_designReport.DataSourceDefinitions);
                undo.AddIndexedCollectionChangeSource(_designReport.DataSetDefinitions);
                undo.AddMementoChangeSource(_designReport, _designReport.ContextTypesDescriptor);
                foreach (DataSourceItem dataSourceItem in this._dataSourceItems)
                {
                    if (dataSourceItem.DataSourceName == dataSource.Name)
                    {
                        this._dataSourceItems.Remove(dataSourceItem);
                        // The break ends the loop right after the Remove, so the loop never
                        // continues over the changed collection, which would invalidate its
                        // enumerator.
                        break;
                    }
                }

                if (dataSource == this.SelectedDataSource)
                    this.SelectedDataSource = null;

                DesignReport.DataSetDefinitions.RemoveBySource(dataSource.Name);
                DesignReport.DataSourceDefinitions.Remove(dataSource);

                UpdateSupportedContextTypes();
            }
        }

        /// <summary>
        /// Removes the data set from its tree row first and from the report second, then asks the
        /// main view model to update its data sets. The undo record covers only DataSetDefinitions.
        /// </summary>
        private void DeleteDataSet(DesignDataSetDefn dataSet)
        {
            using (var undo = RecordChange("UndoRedo_DeleteDataSet", dataSet.Name))
            {
                undo.AddIndexedCollectionChangeSource(this._designReport.DataSetDefinitions);

                // Remove data set definition in data source
                foreach (DataSourceItem dataSourceItem in this._dataSourceItems)
                {
                    if (dataSourceItem.DataSourceName == dataSet.Query.DataSourceName)
                    {
                        // Remove the data set from th the data source
                        dataSourceItem.DataSetDefinitions.Remove(dataSet);
                        // A data set belongs to a single source row, so the search stops at the
                        // first match.
                        break;
                    }
                }

                // Remove the data set from the Report
                this.DesignReport.DataSetDefinitions.Remove(dataSet);

                this._designerMainViewModel.UpdateDataSets();
            }
        }

        /// <summary>
        /// Collects the numeric suffixes of rows whose names start with the localized new-source
        /// prefix, then appends the lowest free positive number. The null row is skipped by the
        /// item != null check, and names whose remainder is not an integer are ignored.
        /// </summary>
        private string DefineNewDataSourceName()
        {
            string sourceName = ReportingResourceHelper.GetResourceString("DataSource_NewName");
            List<int> existingNumbers = new List<int>();
            foreach (DataSourceItem item in this._dataSourceItems)
            {
                //Verify if this source is a New Source and verify if is a new dataSource
                if (item != null && item.DataSourceName.StartsWith(sourceName) == true)
                {
                    //Parse the number
                    int number;
                    // Replace removes every occurrence of the prefix, not only the leading one,
                    // before parsing. With a prefix P, the name P3 gives 3 and P3x gives no
                    // number.
                    if (int.TryParse(item.DataSourceName.Replace(sourceName, ""), out number) == true)
                        existingNumbers.Add(number);
                }
            }

            //Return the Next Number
            return sourceName +  DefineCurrentNameCount(existingNumbers).ToString() ;

        }

        /// <summary>
        /// Numbering covers the whole report: every data set in DesignReport is scanned, whichever
        /// source it belongs to, using the localized new-data-set prefix.
        /// </summary>
        private string DefineNewDataSetName(string nameDataSourceParent)
        {
            string dataSetName = ReportingResourceHelper.GetResourceString("DataSet_NewName");
            List<int> existingNumbers = new List<int>();

            foreach (var item in this.DesignReport.DataSetDefinitions)
            {
                //Verify if this data set is a New DataSet and verify if is a new dataSet
                if (item.Name.StartsWith(dataSetName) == true)
                {
                    //Parse the number
                    int number;
                    if (int.TryParse(item.Name.Replace(dataSetName, ""), out number) == true)
                        existingNumbers.Add(number);
                }
            }

            //Return the Next Number
            return dataSetName + DefineCurrentNameCount(existingNumbers).ToString();

        }

        /// <summary>
        /// Sorts the list in place, then walks it in ascending order, raising the wanted number
        /// each time it meets it. Examples: [3, 1, 2, 5] gives 4, [2, 3] gives 1, [1, 1, 2] gives
        /// 3, and an empty list gives 1.
        /// </summary>
        private int DefineCurrentNameCount(List<int> nameNumbers)
        {
            int nextWantedNumber = 1;

            //Sort the Numbers
            nameNumbers.Sort();

            //Verify lasts names
            foreach (int actualNumber in nameNumbers)
            {
                if (actualNumber == nextWantedNumber)
                    nextWantedNumber++;
            }
            //Create the new Number
            return nextWantedNumber;
        }

        // Listen for FieldSortSettings even if it was set in a different instance of Report Designer.
        private void OnSortFieldsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is checked here because the handler receives every property change
            // on the settings object.
            ReportDesignerSettings settings = sender as ReportDesignerSettings;
            if (settings != null && e.PropertyName == "SortDataSetFieldsAlphabetically" && this._sortDataSetFields != settings.SortDataSetFieldsAlphabetically)
            {
                this._sortDataSetFields = settings.SortDataSetFieldsAlphabetically;
                // A new view over the same list makes the bindings read the rows again so the new
                // sort setting takes effect. _dataSourceItems itself is not reordered here.
                Items = new ListCollectionView(_dataSourceItems);
            }
        }

        private void OnDesignReportPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Collection changes rebuild the whole tree, which moves the selection to the first
            // source row. Changes to the context types only re-raise
            // AllowedContextTypesCollection.
            if (e.PropertyName == "DataSourceDefinitions" || e.PropertyName == "DataSetDefinitions")
            {
                UpdateItems();
            }
            else if (e.PropertyName == "AllowedContextTypes" || e.PropertyName == "AllowedParentContextTypes")
            {
                OnPropertyChanged("AllowedContextTypesCollection");
            }
        }

        private void UpdateSupportedContextTypes()
        {
            // The report recomputes its supported context types before the main view model
            // refreshes its data models.
            DesignReport.UpdateSupportedContextTypes();
            this.DesignerMainViewModel.RefreshDataModels();
        }

        private IDocumentChangeContext RecordChange(string descriptionKey, string parameter)
        {
            // The UI state is captured when recording starts, which is before any change.
            IUiState uiState = DesignerUiState.Create(this._designerMainViewModel);
            string description = ReportingResourceHelper.GetResourceString(descriptionKey);
            // Formatted with the invariant culture, and only when a parameter is given, so the
            // keys used with null are taken as they are.
            if (!string.IsNullOrEmpty(parameter))
                description = string.Format(CultureInfo.InvariantCulture, description, parameter);
            // Callers dispose the returned context at the end of a using block and register their
            // change sources inside it before making their edits.
            return this._designReport.UndoRedo.RecordChange(description, uiState, false);
        }
        
        private void SelectionChanged(object parameter)
        {
            // A non-null selection leaves insert mode. A null selection leaves insert mode as it
            // is.
            if (parameter != null)
                this.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;
            this.SelectedItem = parameter;
        }

        private bool CanDeleteDataSummaryItem(object parameter)
        {
            return GetItemToProcess(parameter) != null;
        }

        private void DeleteDataSummaryItem(object parameter)
        {
            object itemToProcess = GetItemToProcess(parameter);

            if (itemToProcess != null)
            {
                this.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;

                // Data sets are tested before sources. A source row whose name the report no
                // longer knows is ignored.
                DesignDataSetDefn dataSetDefn = itemToProcess as DesignDataSetDefn;
                if (dataSetDefn != null)
                {
                    DeleteDataSet(dataSetDefn);
                    return;
                }

                DataSourceItem dataSourceItem = itemToProcess as DataSourceItem;
                DesignDataSourceDefn dataSource;
                if (dataSourceItem != null && this.DesignReport.DataSourceDefinitions.TryGetNamedDataSource(dataSourceItem.DataSourceName, out dataSource))
                {
                    DeleteDataSource(dataSource);
                }
            }
        }

        private bool CanEditDataSummaryItem(object parameter)
        {
            return GetItemToProcess(parameter) != null;
        }

        /// <summary>
        /// Both dialogs work on a clone, so Cancel leaves the original definition untouched. The
        /// undo record and its change sources are set up before the dialog opens.
        /// </summary>
        private void EditDataSummaryItem(object parameter)
        {
            object itemToProcess = GetItemToProcess(parameter);

            if (itemToProcess != null)
            {
                this.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;

                DesignReport designReport = this.DesignReport;

                DataSourceItem dataSourceItem = itemToProcess as DataSourceItem;
                DesignDataSourceDefn dataSource;
                if (dataSourceItem != null && designReport.DataSourceDefinitions.TryGetNamedDataSource(dataSourceItem.DataSourceName, out dataSource))
                {
                    EditDataSourceViewModel viewModel = new EditDataSourceViewModel(dataSource.Clone() as DesignDataSourceDefn, true, this.DesignerMainViewModel);
                    EditDataSourceWindow window = new EditDataSourceWindow();
                    window.DataContext = viewModel;

                    using (var undo = RecordChange("UndoRedo_EditDataSource", dataSourceItem.DataSourceName))
                    {
                        undo.AddChangeSource(dataSource);
                        undo.AddPropertyChangeSource(designReport, "PrimaryContextType");
                        undo.AddPropertyChangeSource(designReport, "SecondaryContextType");
                        undo.AddMementoChangeSource(designReport, designReport.ContextTypesDescriptor);

                        // On OK the clone replaces the original in the report. The tree row is
                        // patched only if the name changed.
                        if (window.ShowDialog().GetValueOrDefault(false))
                        {
                            designReport.DataSourceDefinitions.Replace(dataSource, viewModel.DesignDataSource);
                            if (dataSourceItem.DataSourceName != viewModel.DesignDataSource.Name)
                                ReplaceDataSourceItem(dataSourceItem, viewModel.DesignDataSource);

                            // Update the properties viewer
                            UpdateSelectedDataSource(dataSourceItem);
                            UpdateSupportedContextTypes();
                        }
                    }
                }
                else
                {
                    DesignDataSetDefn dataSetDefn = itemToProcess as DesignDataSetDefn;
                    if (dataSetDefn != null && designReport.DataSourceDefinitions.TryGetNamedDataSource(dataSetDefn.Query.DataSourceName, out dataSource))
                    {
                        DesignDataSetDefinitions dataSetDefinitions = designReport.DataSetDefinitions;
                        // A data set that is not found in the report's own collection is not
                        // edited.
                        int index = dataSetDefinitions.IndexOf(dataSetDefn);
                        if (index >= 0)
                        {
                            using (var undo = RecordChange("UndoRedo_EditDataSet", dataSetDefn.Name))
                            {
                                undo.AddChangeSource(dataSetDefn);

                                EditDataSetViewModel viewModel = new EditDataSetViewModel(dataSetDefn.Clone() as DesignDataSetDefn, true, dataSource, this.DesignerMainViewModel);
                                EditDataSetWindow window = new EditDataSetWindow() { DataContext = viewModel };

                                bool? result = window.ShowDialog();

                                if (result.GetValueOrDefault(false))
                                {
                                    // The edited clone takes the original's place in the report,
                                    // then the same swap is made in the tree row.
                                    dataSetDefinitions[index] = viewModel.DesignDataSet;
                                    ReplaceDataSetItem(dataSetDefn, viewModel.DesignDataSet);
                                }
                            }
                        }
                    }
                }
            }
        }

        private object GetItemToProcess(object parameter)
        {
            // Ribbon buttons pass a CheckableCommandParameter instead of a tree item, so the
            // current SelectedItem is used in its place.
            if(parameter is ActiproSoftware.Windows.Controls.Ribbon.Input.CheckableCommandParameter)
            {
                parameter = SelectedItem;
            }

            // Only named sources and named data sets qualify. The null row, blank data set rows,
            // fields and any other object give null, which disables Edit and Delete.
            DataSourceItem dataSourceItem = parameter as DataSourceItem;
            if (dataSourceItem != null)
            {
                if (!string.IsNullOrEmpty(dataSourceItem.DataSourceName))
                {
                    return dataSourceItem;
                }
            }
            else
            {
                DesignDataSetDefn dataSetDefn = parameter as DesignDataSetDefn;
                if (dataSetDefn != null && !string.IsNullOrEmpty(dataSetDefn.Name))
                {
                    return dataSetDefn;
                }
            }

            return null;
        }

        private void NewDataSet(object parameter)
        {
            this.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;
            DesignDataSetDefn selectedDataSet = parameter as DesignDataSetDefn;
            DesignDataSourceDefn dataSource;
            // Acts only when the parameter is the blank data set row of a source the report knows.
            // The dialog edits a newly created definition that carries the next free name.
            if (selectedDataSet != null && selectedDataSet.Name == String.Empty && this.DesignReport.DataSourceDefinitions.TryGetNamedDataSource(selectedDataSet.Query.DataSourceName, out dataSource))
            {
                using (var undo = RecordChange("UndoRedo_AddDataSet", null))
                {
                    undo.AddIndexedCollectionChangeSource(this.DesignReport.DataSetDefinitions);

                    String newDataSetName = this.DefineNewDataSetName(selectedDataSet.Query.DataSourceName);

                    EditDataSetViewModel viewModel = new EditDataSetViewModel(DesignReport.DataSetDefinitions.CreateDesignDataSetDefn(newDataSetName), false, dataSource, this.DesignerMainViewModel);
                    EditDataSetWindow window = new EditDataSetWindow() { DataContext = viewModel };

                    bool? result = window.ShowDialog();

                    // Get back the dataset
                    if (result.GetValueOrDefault(false))
                    {
                        
                        DesignDataSetDefinitions newDataSetDefinitions = DesignReport.DataSetDefinitions;
                        // The generated name is released from DataSetNames before the accepted
                        // data set is added; after editing, that data set may have a different
                        // name.
                        DesignReport.DataSetNames.Remove(newDataSetName);
                        newDataSetDefinitions.Add(viewModel.DesignDataSet);

                        // Update the Data Model
                        this.AddDesignDataSet(viewModel.DesignDataSet);
                    }    
                }
            }
        }
  
        /// <summary>
        /// Always opens a dialog for a new source that carries the next free name. On OK the source
        /// is added to the report and to the tree. The undo record covers only
        /// DataSourceDefinitions.
        /// </summary>
        private void NewDataSource(object parameter)
        {
            this.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;
  
            using (var undo = RecordChange("UndoRedo_AddDataSource", null))
            {
                undo.AddIndexedCollectionChangeSource(this.DesignReport.DataSourceDefinitions);

                String newDataSourceName = this.DefineNewDataSourceName();

                EditDataSourceViewModel viewModel = new EditDataSourceViewModel(DesignReport.DataSourceDefinitions.CreateDataSourceDefn(newDataSourceName), false, this.DesignerMainViewModel);
                EditDataSourceWindow window = new EditDataSourceWindow() { DataContext = viewModel };

                bool? result = window.ShowDialog();

                // Get back the data source
                if (result.GetValueOrDefault(false))
                {
                    DesignReport.DataSourceDefinitions.Add(viewModel.DesignDataSource);

                    // Update the Data Model
                    this.AddDesignDataSource(viewModel.DesignDataSource);
                }
            }            
        }

        private void Find(object parameter)
        {
            // For a field, property expressions are searched for "Fields!" followed by the field
            // name. For a data set, aggregate scopes are searched for the data set name. Any other
            // parameter does nothing.
            DesignField designField = parameter as DesignField;
            if (designField != null)
            {
                _designerMainViewModel.FindViewModel.FindFragment(FindUCViewModel.FindMode.Properties, "Fields!" + designField.Name, true, false);
                return;
            }

            DesignDataSetDefn designDataSet = parameter as DesignDataSetDefn;
            if (designDataSet != null)
            {
                _designerMainViewModel.FindViewModel.FindFragment(FindUCViewModel.FindMode.AggregateScope, designDataSet.Name, true, true);
            }
        }

        private bool CanRefreshAll(object parameter)
        {
            DataSourceItem dataSourceItem = parameter as DataSourceItem;
            // The count must be above 1 because the last entry is always the blank row. For
            // example, [d1, blank] has a count of 2 and qualifies if d1's status is Missing.
            if (dataSourceItem != null && dataSourceItem.DataSetDefinitions.Count > 1)
            {
                foreach (DesignDataSetDefn designDataSet in dataSourceItem.DataSetDefinitions)
                {
                    if (designDataSet.Status == DesignerUtility.DesignDataSetStatus.Missing)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Refreshes every named data set of the row that is Missing and has command text, using
        /// the connection of the row's source. Data sets that refresh are collected and redrawn
        /// after the loop, because replacing entries while enumerating DataSetDefinitions would
        /// invalidate the enumerator.
        /// </summary>
        private void RefreshAll(object parameter)
        {
            DataSourceItem dataSourceItem = parameter as DataSourceItem;
            DesignDataSourceDefn designDataSource;
            if (dataSourceItem != null && DesignReport.DataSourceDefinitions.TryGetNamedDataSource(dataSourceItem.DataSourceName, out designDataSource))
            {
                this.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;
                using (var changeContext = RecordChange("UndoRedo_RefreshAllDataSetsForSource", dataSourceItem.DataSourceName))
                {

                    List<DesignDataSetDefn> changedFields = new List<DesignDataSetDefn>();
                    foreach (DesignDataSetDefn designDataSet in dataSourceItem.DataSetDefinitions)
                    {
                        if (designDataSet.Status == DesignerUtility.DesignDataSetStatus.Missing && !string.IsNullOrEmpty(designDataSet.Name))
                        {
                            if (!string.IsNullOrEmpty(designDataSet.Query?.CommandText?.Expression) &&
                                TryRefreshFields(changeContext, designDataSet, designDataSource.ConnectionProperties))
                            {
                                changedFields.Add(designDataSet);
                            }
                        }
                    }
                    // Replacing each data set with itself raises a Replace notification, so the
                    // tree redraws the refreshed fields.
                    foreach (DesignDataSetDefn ddf in changedFields)
                        ReplaceDataSetItem(ddf, ddf);

                }
            }
        }

        /// <summary>
        /// Asks the data provider for the query's columns. Null connection properties or a null
        /// column list return false, with nothing changed and no change source registered.
        /// Otherwise it registers the data set with the undo record, clears and rebuilds its
        /// fields, and marks its status Ok.
        /// </summary>
        private static bool TryRefreshFields(IDocumentChangeContext change, DesignDataSetDefn designDataSet, DesignConnectionProperties connectionProperties)
        {
            if (connectionProperties != null)
            {
                List<DesignerUtility.QueryColumn> fields = DesignerUtility.GetQueryColumns(connectionProperties.DataProvider, connectionProperties.ConnectString.Expression.ToString(),
                    designDataSet.Query.CommandText.Expression, designDataSet.Query.QueryParameters, true, true);
                if (fields != null)
                {
                    change.AddChangeSource(designDataSet);

                    designDataSet.Fields.Clear();
                    for (int j = 0; j < fields.Count; j++)
                    {
                        DesignField field = fields[j].CreateField(designDataSet.Fields);
                        // When two columns share a name, only the first one becomes a field.
                        if (!(designDataSet.Fields.ContainsKey(field.Name)))
                        {
                            designDataSet.Fields.Add(field.Name, field);
                        }
                    }
                    designDataSet.Fields.UpdateItemsDesignFields();
                    designDataSet.Status = DesignerUtility.DesignDataSetStatus.Ok;

                    return true;
                }
            }
            return false;
        }

        private bool CanRefreshDataSet(object parameter)
        {
            DesignDataSetDefn designDataSet = parameter as DesignDataSetDefn;
            // Enabled only for data sets whose status is Missing.
            return designDataSet != null && designDataSet.Status == DesignerUtility.DesignDataSetStatus.Missing;
        }

        private void RefreshDataSet(object parameter)
        {
            DesignDataSetDefn designDataSet = parameter as DesignDataSetDefn;
            if (designDataSet != null)
            {
                this.DesignerMainViewModel.SelectionManager.IsInInsertMode = false;
                using (var changeContext = RecordChange("UndoRedo_RefreshDataSet", designDataSet.Name))
                {
                    // The connection comes from the data set's own source through null-conditional
                    // access, so a missing query or source gives null and TryRefreshFields returns
                    // false.
                    if (TryRefreshFields(changeContext, designDataSet, designDataSet.Query?.DataSourceDefn?.ConnectionProperties))
                    {
                        ReplaceDataSetItem(designDataSet, designDataSet);
                    }
                }
            }
        }

        private bool CanArrangeDataSummary(object parameter)
        {
            // Items counts the trailing null row, so a count above 2 means at least two real
            // sources. In the same way, a row holding more than two data sets has at least two
            // real ones besides the blank row: [d1, d2, blank] enables arranging and [d1, blank]
            // does not.
            if (Items != null)
            {
                if (Items.Count > 2)
                    return true;

                foreach (object item in Items)
                {
                    DataSourceItem dataSourceItem = item as DataSourceItem;
                    if (dataSourceItem != null && dataSourceItem.DataSetDefinitions != null)
                    {
                        if (dataSourceItem.DataSetDefinitions.Count > 2)
                            return true;
                    }
                }
            }
            return false;
        }

        private void ArrangeDataSummary(object parameter)
        {
            // The dialog's view model is given the report itself rather than a clone. The undo
            // record registers both definition collections before the dialog opens.
            ArrangeDesignDataDefinitionsWindow window = new ArrangeDesignDataDefinitionsWindow();
            ArrangeDesignDataDefinitionsViewModel viewModel = new ArrangeDesignDataDefinitionsViewModel(this._designReport);
            window.DataContext = viewModel;

            using (var undo = RecordChange("UndoRedo_ArrangeDataDefns", null))
            {
                undo.AddPropertyChangeSource(_designReport, "DataSetDefinitions");
                undo.AddPropertyChangeSource(_designReport, "DataSourceDefinitions");

                if (window.ShowDialog().GetValueOrDefault(false))
                {
                    // On OK the context types are recomputed, the tree is rebuilt and the live
                    // preview is marked for rebuilding. IsContextEnabled is raised again because
                    // it depends on which source is the ContextController.
                    UpdateSupportedContextTypes();
                    UpdateItems();
                    DesignReport.LivePreviewRebuildNeeded = true;

                    OnPropertyChanged("IsContextEnabled");
                }
            }
        }

        private bool CanEditAllowedContext(object parameter)
        {
            return IsContextEnabled && this._selectedDataSource != null && this._selectedDataSource.ContextDescriptor != null;
        }

        /// <summary>
        /// A report block edits ParentSelectedContextTypes. A report edits SelectedContextTypes and
        /// then adjusts the source's PrimaryContextType. The chosen types are copied into a new
        /// list. The undo record covers the PrimaryContextType of both the source and the report,
        /// plus a memento of the descriptor.
        /// </summary>
        private void EditAllowedContext(object parameter)
        {
            if (this.SelectedDataSource.ContextDescriptor != null)
            {
                string descriptionKeyRoot = this._designReport.IsReportBlock ? "UndoRedo_EditAllowedParentContextTypes" : "UndoRedo_EditAllowedContextTypes";

                using (var undo = RecordChange(descriptionKeyRoot, null))
                {
                    undo.AddPropertyChangeSource(this._selectedDataSource, "PrimaryContextType");
                    undo.AddPropertyChangeSource(this._designReport, "PrimaryContextType");
                    undo.AddMementoChangeSource(this._selectedDataSource, this._selectedDataSource.ContextDescriptor);

                    EditMultiContextViewModel viewModel = new EditMultiContextViewModel(this.SelectedDataSource.ContextDescriptor, this._designReport.IsReportBlock);
                    EditMultiContextWindow window = new EditMultiContextWindow(EditMultiContextWindow.HelpContextKey.DesignReport);
                    window.DataContext = viewModel;

                    // A null primary is read as DataContextType.None, so if the primary was null,
                    // an empty selection sets it to None rather than null.
                    DataContextType oldPrimaryContextType = this.SelectedDataSource.PrimaryContextType.GetValueOrDefault(DataContextType.None);

                    if (window.ShowDialog().GetValueOrDefault(false))
                    {
                        if (this._designReport.IsReportBlock)
                            this.SelectedDataSource.ContextDescriptor.ParentSelectedContextTypes = new List<DataContextType>(viewModel.SelectedContextTypes);
                        else
                            this.SelectedDataSource.ContextDescriptor.SelectedContextTypes = new List<DataContextType>(viewModel.SelectedContextTypes);

                        this.SelectedDataSource.OnPropertyChanged("ContextDescriptor");

                        OnPropertyChanged("AllowedContextTypesCollection");

                        if (!this._designReport.IsReportBlock)
                        {
                            bool changePrimaryContextType = false;

                            // An empty set, which allows every supported type, keeps the primary.
                            // A single type becomes primary. If several types are chosen, primary
                            // is kept when it is still in the set and cleared otherwise.
                            if (viewModel.SelectedContextTypes == null || viewModel.SelectedContextTypes.Count == 0)
                            {
                                changePrimaryContextType = true;
                            }
                            else if (viewModel.SelectedContextTypes.Count == 1)
                            {
                                oldPrimaryContextType = viewModel.SelectedContextTypes[0];
                                changePrimaryContextType = true;
                            }
                            else if (!viewModel.SelectedContextTypes.Contains(oldPrimaryContextType))
                            {
                                this.SelectedDataSource.PrimaryContextType = null;
                            }
                            else
                            {
                                changePrimaryContextType = true;
                            }

                            if (changePrimaryContextType)
                                this.SelectedDataSource.PrimaryContextType = oldPrimaryContextType;
                        }
                    }

                    // Runs whether or not the dialog was accepted, whenever the edited source is
                    // the report's ContextController.
                    if (this.SelectedDataSource == this._designReport.DataSourceDefinitions.ContextController)
                    {
                        this.UpdateSupportedContextTypes();
                    }
                }
            }
        }

        private bool CanEditRequiredContext(object parameter)
        {
            return IsContextEnabled && this._selectedDataSource != null && AllowedContextTypesCollection != null;
        }

        private void EditPrimaryContext(object parameter)
        {
            string descriptionKey = this._designReport.IsReportBlock ? "UndoRedo_EditRequiredBlockContextType" : "UndoRedo_EditRequiredContextType";
            using (var undo = RecordChange(descriptionKey, null))
            {
                undo.AddPropertyChangeSource(this._selectedDataSource, "PrimaryContextType");

                // Any parameter that is not a DataContextType, including null, clears the primary
                // context type.
                this._selectedDataSource.PrimaryContextType = parameter as DataContextType?;

                // The report is told only when the edited source is its ContextController:
                // BlockContextType for a block, PrimaryContextType for a report.
                if (this._selectedDataSource == this._designReport.DataSourceDefinitions.ContextController)
                {
                    if (this._designReport.IsReportBlock)
                    {
                        this._designReport.OnNonDesignPropertyChanged("BlockContextType");
                    }
                    else
                    {
                        this._designReport.OnNonDesignPropertyChanged("PrimaryContextType");
                    }
                }
            }
        }

        private void EditSecondaryContext(object parameter)
        {
            using (var undo = RecordChange("UndoRedo_EditRequiredSecondaryContextType", null))
            {
                undo.AddPropertyChangeSource(this._selectedDataSource, "SecondaryContextType");

                // A non-DataContextType parameter clears the secondary type. The report is told
                // only when it is not a block and the edited source is its ContextController.
                this._selectedDataSource.SecondaryContextType = parameter as DataContextType?;

                if (!this._designReport.IsReportBlock && this._selectedDataSource == this._designReport.DataSourceDefinitions.ContextController)
                {
                    this._designReport.OnNonDesignPropertyChanged("SecondaryContextType");
                }
            }
        }

        #endregion

        #region Inner classes

        /// <summary>
        /// One row of the tree. DataSourceName is compared with Query.DataSourceName to group data
        /// sets under a source. Rows built in this class always end DataSetDefinitions with a blank
        /// data set. The row raises no change notification, so a rename shows only because
        /// ReplaceDataSourceItem builds a new view.
        /// </summary>
        public class DataSourceItem
        {
            private string _dataSourceName;
            private ObservableCollection<DesignDataSetDefn> _dataSetDefinitions;

            public string DataSourceName
            {
                get { return _dataSourceName; }
                set
                {
                    _dataSourceName = value;
                }
            }

            public ObservableCollection<DesignDataSetDefn> DataSetDefinitions
            {
                get
                {
                    return _dataSetDefinitions;
                }
                set
                {
                    _dataSetDefinitions = value;
                }
            }
        }

        #endregion
    }
}
