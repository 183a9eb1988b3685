/*
 * Code-behind for the bulk scheduling window, which holds four grids: two source grids of
 * unscheduled and scheduled items and two matching "to process" grids. The view model is injected
 * into DataContext, and on the first load SetupGrids adds the scheduled date, work station and
 * template attribute columns and attaches one shared custom sort handler, which is removed again
 * on unload. The drop validator asks, through checks with these same names on its view model's
 * View, whether a control is a source grid or a to-process grid, and so which moves between grids
 * are allowed. BeginCollectionChanges and EndCollectionChanges are meant to be called as a pair
 * around batch changes to the grids.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Common.UI.Helpers;
using LormeNix.ProjectManagement.Resources;
using Unity;
using LormeNix.Scheduling.UI.Main;
using LormeNix.Foundation.UI.Interfaces;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Common.UI.FilterConfiguration;

namespace LormeNix.Scheduling.UI.Dialogs
{
    /// <summary>
    /// Window displaying tool to create multple scheduled entities of given business type
    /// </summary>
    public partial class BulkSchedulingWindow : Window, IBulkSchedulingWindow
    {
        #region Properties

        /// <summary>
        /// The view model driving this view
        /// </summary>
        [Dependency]
        internal BulkSchedulingWindowViewModel ViewModel
        {
            // DataContext is the only backing store, so any other kind of context reads as null,
            // and HasProcessedItems or SetupGrids would then throw.
            get => this.DataContext as BulkSchedulingWindowViewModel;
            set
            {
                // The DataContext is replaced only when the injected instance differs from the
                // current one.
                if (!ReferenceEquals(value, this.DataContext))
                {
                    this.DataContext = value;
                }
            }
        }
        /// <summary>
        /// Gets whether data processing occurred
        /// </summary>
        public bool HasProcessedItems => ViewModel.HasProcessedItems;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new form
        /// </summary>
        public BulkSchedulingWindow ()
        {
            // This must run before the handlers are attached, because the four grid fields used by
            // every method come from the XAML it loads.
            InitializeComponent();

            // Columns are built in the Loaded handler and not here, because SetupGrids needs the
            // view model's Calendar, which is read through the DataContext.
            Loaded += BulkSchedulingWindow_Loaded;
            Unloaded += BulkSchedulingWindow_Unloaded;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Begins updates on the GridControls so that performance is boosted when lots of tasks are added or removed
        /// </summary>
        public void BeginCollectionChanges()
        {
            // Each BeginDataUpdate suspends that grid's refresh until its matching EndDataUpdate,
            // so callers must always follow this with EndCollectionChanges, or the grids stop
            // showing changes.
            _unscheduledItemsGridControl.BeginDataUpdate();
            _scheduledItemsGridControl.BeginDataUpdate();
            _unscheduledItemsToProcessGridControl.BeginDataUpdate();
            _scheduledItemsToProcessGridControl.BeginDataUpdate();
        }

        /// <summary>
        /// Ends updates on the GridControls so that performance is boosted when lots of tasks are added or removed
        /// </summary>
        public void EndCollectionChanges()
        {
            // Resumes all four grids, so each one rebuilds once for the whole batch instead of
            // once per added or removed item.
            _unscheduledItemsGridControl.EndDataUpdate();
            _scheduledItemsGridControl.EndDataUpdate();
            _unscheduledItemsToProcessGridControl.EndDataUpdate();
            _scheduledItemsToProcessGridControl.EndDataUpdate();
        }

        /// <summary>
        /// Checks if the given control is a source grid control
        /// </summary>
        /// <param name="control">The test control</param>
        /// <returns>True if the given control is a source grid control</returns>
        public bool IsASourceItemsListControl(FrameworkElement control)
        {
            // A null control or one that is not a GridControl gives false, and a grid matches when
            // its Name equals the Name of the unscheduled or the scheduled source grid.
            GridControl inputGridControl = control as GridControl;

            return inputGridControl != null &&
                   (inputGridControl.Name == _unscheduledItemsGridControl.Name || inputGridControl.Name == _scheduledItemsGridControl.Name);
        }

        /// <summary>
        /// Checks if the given control is a grid control to process the entity items
        /// </summary>
        /// <param name="control">The test control</param>
        /// <returns>True if the given control is a grid control to process the entity items</returns>
        public bool IsAnItemsToProcessListControl(FrameworkElement control)
        {
            // Same rule as the source check, but against the two to-process grids, so the
            // validator can allow source to to-process, to-process to source, and to-process to
            // to-process moves.
            GridControl inputGridControl = control as GridControl;

            return inputGridControl != null &&
                   (inputGridControl.Name == _unscheduledItemsToProcessGridControl.Name || inputGridControl.Name == _scheduledItemsToProcessGridControl.Name);
        }

        /// <summary>
        /// Window loaded event
        /// </summary>
        /// <param name="sender">The object</param>
        /// <param name="e">The routed event arguments</param>
        private void BulkSchedulingWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The handler detaches itself first, so the columns are added only once even if the
            // window is loaded again.
            Loaded -= BulkSchedulingWindow_Loaded;

            SetupGrids();
        }

        /// <summary>
        /// Window unloaded event
        /// </summary>
        /// <param name="sender">The object</param>
        /// <param name="e">The routed event arguments</param>
        private void BulkSchedulingWindow_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the sort handler from the four grids that SetupGrids hooked at its end.
            Unloaded -= BulkSchedulingWindow_Unloaded;

            _unscheduledItemsGridControl.CustomColumnSort -= DxGrid_CustomColumnSort;
            _scheduledItemsGridControl.CustomColumnSort -= DxGrid_CustomColumnSort;
            _unscheduledItemsToProcessGridControl.CustomColumnSort -= DxGrid_CustomColumnSort;
            _scheduledItemsToProcessGridControl.CustomColumnSort -= DxGrid_CustomColumnSort;
        }

        /// <summary>
        /// Setup scheduled entity attribute columns based on the calendar's work order template.
        /// </summary>
        private void SetupGrids()
        {
            // Without a calendar there is no work order template to read attributes from, so no
            // columns are added and no sort handler is attached.
            if (ViewModel.Calendar == null)
            {
                return;
            }

            // Both scheduled grids get a scheduled date column that shares one cell template; the
            // two calls differ only in the column name and the seventh argument.
            DevExpress.Xpf.Grid.GridColumn sourceGridScheduledDateColumn = QueryPropertiesTemplateHelper.CreateColumn("_scheduledItemsScheduledDateColumn", Resource.Scheduling_BulkScheduling_ScheduledDate_ColumnHeader, 100, "ScheduledDateColumn", true, false, true, true, true, true);
            sourceGridScheduledDateColumn.CellTemplate = FindResource("_scheduledDateColumnCellTemplate") as DataTemplate;
            _scheduledItemsGridControl.Columns.Add(sourceGridScheduledDateColumn);

            DevExpress.Xpf.Grid.GridColumn targetGridScheduledDateColumn = QueryPropertiesTemplateHelper.CreateColumn("_scheduledItemsToProcessScheduledDateColumn", Resource.Scheduling_BulkScheduling_ScheduledDate_ColumnHeader, 100, "ScheduledDateColumn", true, false, false, true, true, true);
            targetGridScheduledDateColumn.CellTemplate = FindResource("_scheduledDateColumnCellTemplate") as DataTemplate;
            _scheduledItemsToProcessGridControl.Columns.Add(targetGridScheduledDateColumn);

            // The work station column goes only on the two scheduled grids, and only when the view
            // model uses work stations.
            if (ViewModel.UseWorkStations)
            {
                DevExpress.Xpf.Grid.GridColumn sourceGridWorkStationNameColumn = QueryPropertiesTemplateHelper.CreateColumn("_scheduledItemsWorkStationNameColumn", Resource.Scheduling_BulkScheduling_WorkStationName_ColumnHeader, 100, "WorkStationNameColumn", true, false, true, true, true, false);
                sourceGridWorkStationNameColumn.CellTemplate = FindResource("_workStationNameColumnCellTemplate") as DataTemplate;
                _scheduledItemsGridControl.Columns.Add(sourceGridWorkStationNameColumn);

                DevExpress.Xpf.Grid.GridColumn targetGridWorkStationNameColumn = QueryPropertiesTemplateHelper.CreateColumn("_scheduledItemsToProcessWorkStationNameColumn", Resource.Scheduling_BulkScheduling_WorkStationName_ColumnHeader, 100, "WorkStationNameColumn", true, false, false, true, true, false);
                targetGridWorkStationNameColumn.CellTemplate = FindResource("_workStationNameColumnCellTemplate") as DataTemplate;
                _scheduledItemsToProcessGridControl.Columns.Add(targetGridWorkStationNameColumn);
            }

            // Stays false for every column, and is passed both to column creation and to the
            // template creator.
            bool isReadOnly = false;

            // Each attribute of the calendar's work order template for this facility becomes four
            // columns, one on each grid.
            IList<AttributeNamesData> attributeNames = CalendarManagerBC.GetAttributeNameFromWorkOrderTemplate(ViewModel.Calendar.WorkOrderTemplate, ViewModel.FacilityId);

            for (int i = 0; i < attributeNames.Count; i++)
            {
                AttributeNamesData attributeData = attributeNames.ElementAt(i);

                // find work order grid and add columns the one variety at a time...
                DevExpress.Xpf.Grid.GridColumn sourceGridAttributeColumn = QueryPropertiesTemplateHelper.CreateColumn($"_unscheduledItemsAttributeColumn{i}", attributeData.AttributeName, 125,
                                                                                                                      $"{attributeData.AttributeName}Column", true, isReadOnly, true, true, true, attributeData.DataType == DetailColumnDataType.Property);
                // The index keeps the column names unique, while the field name comes from the
                // attribute. For example, at i = 2 with an attribute named Color, the columns are
                // named _unscheduledItemsAttributeColumn2 and so on, and each uses "ColorColumn";
                // the last argument is true only for Property data types.
                DevExpress.Xpf.Grid.GridColumn sourceGridScheduledAttributeColumn = QueryPropertiesTemplateHelper.CreateColumn($"_scheduledItemsAttributeColumn{i}", attributeData.AttributeName, 125,
                                                                                                                              $"{attributeData.AttributeName}Column", true, isReadOnly, true, true, true, attributeData.DataType == DetailColumnDataType.Property);
                DevExpress.Xpf.Grid.GridColumn targetGridAttributeColumn = QueryPropertiesTemplateHelper.CreateColumn($"_unscheduledItemsToProcessAttributeColumn{i}", attributeData.AttributeName, 125,
                                                                                                                      $"{attributeData.AttributeName}Column", true, isReadOnly, false, true, true, attributeData.DataType == DetailColumnDataType.Property);
                DevExpress.Xpf.Grid.GridColumn targetGridScheduledAttributeColumn = QueryPropertiesTemplateHelper.CreateColumn($"_scheduledItemsToProcessAttributeColumn{i}", attributeData.AttributeName, 125,
                                                                                                                              $"{attributeData.AttributeName}Column", true, isReadOnly, false, true, true, attributeData.DataType == DetailColumnDataType.Property);

                // One column data object is shared through the Tag of all four columns, so every
                // grid describes this attribute the same way, including its index i.
                SchedulingBusinessPropertyGridColumnData gridColumnData = new SchedulingBusinessPropertyGridColumnData(attributeData.AttributeBusinessProperty,
                                                                                                                       i,
                                                                                                                       attributeData.DataType,
                                                                                                                       ViewModel.FacilityId,
                                                                                                                       attributeData.SelectionListCategoryId,
                                                                                                                       attributeData.BusinessPropertyMetadataId,
                                                                                                                       null);
                sourceGridAttributeColumn.Tag = gridColumnData;
                sourceGridScheduledAttributeColumn.Tag = gridColumnData;
                targetGridAttributeColumn.Tag = gridColumnData;
                targetGridScheduledAttributeColumn.Tag = gridColumnData;

                // The read-only template wins whenever the creator returns one; the editable
                // template is used only when CreateReadOnlyTemplate gives null.
                BusinessPropertyCellTemplateCreator templateCreator = new BusinessPropertyCellTemplateCreator(gridColumnData, isReadOnly, true);
                DataTemplate cellTemplate = templateCreator.CreateCellTemplate();
                DataTemplate readonlyTemplate = templateCreator.CreateReadOnlyTemplate();
                if (readonlyTemplate != null)
                {
                    cellTemplate = readonlyTemplate;
                }

                sourceGridAttributeColumn.CellTemplate = cellTemplate;
                sourceGridScheduledAttributeColumn.CellTemplate = cellTemplate;
                targetGridAttributeColumn.CellTemplate = cellTemplate;
                targetGridScheduledAttributeColumn.CellTemplate = cellTemplate;

                // Columns are added in the order of attributeNames, so the attribute columns line
                // up across all four grids.
                _unscheduledItemsGridControl.Columns.Add(sourceGridAttributeColumn);
                _scheduledItemsGridControl.Columns.Add(sourceGridScheduledAttributeColumn);
                _unscheduledItemsToProcessGridControl.Columns.Add(targetGridAttributeColumn);
                _scheduledItemsToProcessGridControl.Columns.Add(targetGridScheduledAttributeColumn);
            }

            // The sort handler is hooked only after all the custom columns exist, and only on this
            // path where a calendar is present.
            _unscheduledItemsGridControl.CustomColumnSort += DxGrid_CustomColumnSort;
            _scheduledItemsGridControl.CustomColumnSort += DxGrid_CustomColumnSort;
            _unscheduledItemsToProcessGridControl.CustomColumnSort += DxGrid_CustomColumnSort;
            _scheduledItemsToProcessGridControl.CustomColumnSort += DxGrid_CustomColumnSort;
        }

        /// <summary>
        /// Occurs when the column header is clicked, and propagates data to the viewmodel for sorting
        /// </summary>
        /// <param name="sender">The object</param>
        /// <param name="e">The event arguments</param>
        private void DxGrid_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            // A new sorter is made for each sort event, and setting Handled makes the grid take
            // the sorter's outcome in place of its own comparison.
            SchedulingDxGridColumnSorter columnSorter = new SchedulingDxGridColumnSorter();
            columnSorter.HandleCustomColumnSorting(sender, e);
            e.Handled = true;
        }

        /// <summary>
        /// event for table view scroll changed to adjust the grid's group row header
        /// </summary>
        /// <param name="sender">The object sending the request</param>
        /// <param name="e">the event arguments</param>
        private void TableView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            TableView tableView = (TableView) sender;
            // Looks for the first ScrollViewer among the view's visual children; if none exists
            // yet, the Tag is left as it was.
            ScrollViewer scrollViewer = LayoutTreeHelper.GetVisualChildren(tableView).OfType<ScrollViewer>().FirstOrDefault();
            if (scrollViewer == null)
            {
                return;
            }

            // The anonymous object's Margin moves left by the horizontal scroll offset, and its
            // Width is the full content width. For example, after scrolling 40 px right over 900
            // px of content, the Margin is (-40,0,0,0) and the Width is 900, so an element bound
            // to the Tag can move in step with the rows.
            tableView.Tag = new { Margin = new Thickness(-scrollViewer.HorizontalOffset, 0, 0, 0), Width = scrollViewer.ExtentWidth };
        }

        #endregion

        #region IBulkSchedulingWindow Members

        /// <summary>
        /// This explicit interface event forwards to the Window's own Closed event, so subscribers
        /// that hold only the interface get the real close notification.
        /// </summary>
        event EventHandler IBulkSchedulingWindow.Closed
        {
            add => Closed += value;
            remove => Closed -= value;
        }

        /// <summary>
        /// Forwards to Window.Show, so the window opens modeless and control returns to the caller
        /// at once.
        /// </summary>
        void IBulkSchedulingWindow.Show()
        {
            Show();
        }

        #endregion
    }
}
