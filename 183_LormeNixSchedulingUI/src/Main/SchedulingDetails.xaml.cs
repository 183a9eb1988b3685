/*
 * Hosts a DevExpress grid of scheduled items for the view model's selected calendar and rebuilds
 * its columns whenever the view model or its calendar changes. A new DataContext moves the
 * CalendarChanged subscription from the old view model to the new one and builds the grid at once.
 * A calendar change caches the grid's customization settings under the previous calendar's Id,
 * then rebuilds the columns and loads the settings kept for the new calendar. Each rebuild adds
 * five fixed columns, then one column per template attribute, whose editability comes from the
 * attribute, the calendar's CanEdit and its triggers. Editor handlers ask the view model whether a
 * cell may be edited, select text when an editor opens, and turn Enter and Alt+Enter into row
 * moves and line breaks.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessManagers.Scheduling;
using static LormeNix.Common.BusinessEntities.Metadata;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Customizations;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Services;

using LormeNix.Fusion.Resources;

using LormeNix.Scheduling.UI.Events;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using CustomizationControlSettings = System.Tuple<System.Windows.Thickness, double>;

namespace LormeNix.Scheduling.UI.Main
{
    /// <summary>
    /// Interaction logic for SchedulingDetails.xaml
    /// </summary>
    public partial class SchedulingDetails : UserControl, ICustomizationControlPersister, LormeNix.Common.UI.Interfaces.IDockableObject
    {
        #region Constructor(s).

        /// <summary>
        /// Hooking DataContextChanged here means that any assignment of ViewModel, including
        /// injection, builds the grid.
        /// </summary>
        public SchedulingDetails()
        {
            InitializeComponent();
            this.DataContextChanged += SchedulingDetailsUC_DataContextChanged;
            this.Unloaded += SchedulingDetails_Unloaded;
        }

        #endregion

        #region Public Properties and Methods.

        /// <summary>
        /// The container injects the view model through this setter, and the property is only a
        /// typed view of DataContext, so the getter's cast throws if DataContext holds any other
        /// type.
        /// </summary>
        [Unity.Dependency]
        public SchedulingDetailsViewModel ViewModel
        {
            get { return (SchedulingDetailsViewModel)this.DataContext; }
            set
            {
                if (value != this.DataContext)
                {
                    this.DataContext = value;
                }
            }
        }

        /// <summary>
        /// Caches the grid layout under the calendar selected now, through the private overload
        /// that takes an entity.
        /// </summary>
        public void PersistCustomizationControlsByEntity()
        {
            this.PersistCustomizationControlsByEntity(ViewModel.SelectedCalendar);
        }

        public void RestoreCustomizationControlsByEntity()
        {
            // The service comes from an attached property, so nothing is loaded when that behavior
            // isn't set, when no calendar is selected, or when its Id is Guid.Empty.
            var service = (CustomizationControlService)this.GetValue(CustomizationBehavior.CustomizationControlServiceProperty);
            var entity = this.ViewModel.SelectedCalendar;
            if (service != null && entity != null && entity.Id != Guid.Empty)
            {
                service.LoadCustomizationControlSettings(entity.Id, this._detailsDxGrid, null);
            }
        }
        #endregion

        #region Keyboard Event Handlers.

        public void ScheduledItemsGrid_KeyDownEventHandler(object sender, KeyEventArgs e)
        {
            // Modifiers must equal exactly Shift or exactly Control, so pressing Shift and Control
            // together doesn't set the flag.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Shift || e.KeyboardDevice.Modifiers == ModifierKeys.Control)
            {
                ViewModel.ShiftOrControlKeyPressed = true;
            }
        }

        public void ScheduledItemsGrid_KeyUpEventHandler(object sender, KeyEventArgs e)
        {
            // The flag clears only once every modifier is released; letting go of one of two held
            // keys keeps it set.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                ViewModel.ShiftOrControlKeyPressed = false;
            }
        }

        #endregion

        #region Event Handlers.

        /// <summary>
        /// Detaching the old view model first keeps calendar changes from a replaced view model
        /// from rebuilding this grid.
        /// </summary>
        private void SchedulingDetailsUC_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var oldVm = e.OldValue as SchedulingDetailsViewModel;
            if (oldVm != null)
            {
                oldVm.CalendarChanged -= ViewModelCalendarChanged;
            }
            var newVm = e.NewValue as SchedulingDetailsViewModel;
            if (newVm != null)
            {
                SetupGrid();
                newVm.CalendarChanged += ViewModelCalendarChanged;
            }
        }

        private void SchedulingDetails_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removes only itself, so the handler runs once; the DataContextChanged and
            // CalendarChanged subscriptions stay in place.
            this.Unloaded -= SchedulingDetails_Unloaded;
            e.Handled = true;
        }

        /// <summary>
        /// Caching must come first: SetupGrid clears the columns and loads the new calendar's
        /// settings, so caching afterwards would file the new layout under the previous calendar.
        /// </summary>
        private void ViewModelCalendarChanged(object sender, CalendarChangedEventArgs e)
        {
            this.PersistCustomizationControlsByEntity(e.PreviousCalendar);
            this.SetupGrid();
        }

        /// <summary>
        /// Columns are always cleared, so with no selected calendar the grid is left with no
        /// columns.
        /// </summary>
        private void SetupGrid()
        {
            _detailsDxGrid.Columns.Clear();
            if (this.ViewModel.SelectedCalendar != null)
            {
                var attributeNamesData = CalendarManagerBC.GetAttributeNameFromWorkOrderTemplate(ViewModel.SelectedCalendar.WorkOrderTemplate, ViewModel.SelectedFacilityCalendar.FacilitiesId);

                // FindResource throws if a key isn't found, and the as cast leaves CellTemplate
                // null if the resource isn't a DataTemplate.
                var scheduledPri = QueryPropertiesTemplateHelper.CreateColumn("_scheduledPriorityColumn", Resource.Calendar_ScheduledPriority, 50, "ScheduledPriorityColumn", true, false, true, true, true, false);
                scheduledPri.CellTemplate = FindResource("_scheduledPriorityColumnCellTemplate") as DataTemplate;
                var workStation = QueryPropertiesTemplateHelper.CreateColumn("_workStationColumn", Resource.Calendar_Work_Station, 75, "WorkStationColumn", true, false, true, true, true, false);
                workStation.CellTemplate = FindResource("_workStationColumnCellTemplate") as DataTemplate;
                var byLink = QueryPropertiesTemplateHelper.CreateColumn("_linkColumn", Resource.Calendar_Link, 125, "LinkColumn", true, false, false, true, true, false);
                byLink.CellTemplate = FindResource("_linkToProjectCellDataTemplate") as DataTemplate;
                var splitJob = QueryPropertiesTemplateHelper.CreateColumn("_splitJobColumn", Resource.Calendar_Split_Job, 60, "SplitJobColumn", true, false, true, true, true, false);
                splitJob.CellTemplate = FindResource("_splitJobIndicatorCellDataTemplate") as DataTemplate;
                var complete = QueryPropertiesTemplateHelper.CreateColumn("_completeColumn", Resource.Calendar_Complete, 60, "CompleteColumn", true, false, true, true, true, false);
                complete.CellTemplate = FindResource("_completeColumnCellDataTemplate") as DataTemplate;

                // These give the fixed order scheduled priority, work station, link, split job,
                // complete.
                _detailsDxGrid.Columns.Add(scheduledPri);
                _detailsDxGrid.Columns.Add(workStation);
                _detailsDxGrid.Columns.Add(byLink);
                _detailsDxGrid.Columns.Add(splitJob);
                _detailsDxGrid.Columns.Add(complete);

                // The index counts every attribute, skipped ones included, so column names and the
                // index given to the column data keep each attribute's place in the template list.
                for (var index = 0; index < attributeNamesData.Count; index++)
                {
                    var attribute = (attributeNamesData).ElementAt(index);
                    // Scheduled priority already has its fixed column, so its attribute gets no
                    // second one.
                    if (attribute.AttributeBusinessProperty.Id == CalendarUnitBusinessPropertyScheduledPriority)
                    {
                        continue;
                    }
                    // Configured means the attribute's tracking point ids match at least one
                    // trigger on the calendar; an empty id list is never configured, and
                    // configured attributes can't be edited.
                    var isConfigured = attribute.ConfigureTrackingPointIds.Any() && ViewModel.SelectedCalendar.TriggerCollection.Any(x => attribute.ConfigureTrackingPointIds.Any(y => y == x.ConfigureTrackingPointId));
                    // Editing needs an editable attribute, an editable calendar and no matching
                    // trigger, and file path columns are never editable.
                    var allowEdit = attribute.IsEditable && ViewModel.SelectedCalendar.CanEdit && !isConfigured;
                    if (attribute.DataType == DetailColumnDataType.FilePath)
                    {
                        allowEdit = false;
                    }

                    var column = QueryPropertiesTemplateHelper.CreateColumn("_newAttributeColumn" + index, attribute.AttributeName, 150, attribute.AttributeName + "Column", true, allowEdit, true, true, true, attribute.DataType == DetailColumnDataType.Text);

                    // The column data carries the attribute's property, position, type, facility,
                    // selection list category, metadata id and refresh command, and is stored in
                    // the column's Tag for the editing checks.
                    var columnData = new SchedulingBusinessPropertyGridColumnData(attribute.AttributeBusinessProperty, index, attribute.DataType, ViewModel.SelectedFacilityCalendar.FacilitiesId, attribute.SelectionListCategoryId, attribute.BusinessPropertyMetadataId, ViewModel.RefreshSchedulingAttributesInfoCommand);

                    // Every customization from the controller may change the column data before
                    // the cell template is built from it.
                    foreach (IGridColumnDataCustomization customization in ViewModel.Controller.ColumnDataCustomizations)
                    {
                        customization.Customize(columnData);
                    }

                    column.Tag = columnData;

                    var cellTemplateCreator = new BusinessPropertyCellTemplateCreator(columnData, allowEdit, true);

                    var cellTemplate = cellTemplateCreator.CreateCellTemplate();
                    // For a calendar that can't be edited, the read-only template replaces the
                    // normal one, but only when the creator returns one.
                    if (!ViewModel.SelectedCalendar.CanEdit)
                    {
                        var template = cellTemplateCreator.CreateReadOnlyTemplate();
                        if (template != null)
                        {
                            cellTemplate = template;
                        }
                    }
                    column.CellTemplate = cellTemplate;

                    // Only the attribute at index 0 goes before the link column; e.g. if attribute
                    // 0 is scheduled priority and skipped, attribute 1 has index 1 and is appended
                    // at the end, so none is inserted there.
                    if (index < 1)
                    {
                        var columnIndex = _detailsDxGrid.Columns.IndexOf(byLink);
                        _detailsDxGrid.Columns.Insert(columnIndex, column);
                    }
                    else
                    {
                        _detailsDxGrid.Columns.Add(column);
                    }
                }

                _detailsDxGrid.CustomColumnSort += DetailsDxGrid_CustomColumnSort;

                // Restoring after the columns exist lets the saved settings apply to the columns
                // just built.
                this.RestoreCustomizationControlsByEntity();
            }
        }

        /// <summary>
        /// A new sorter is made for each comparison, and Handled tells the grid to use its result
        /// instead of the default sort.
        /// </summary>
        private void DetailsDxGrid_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e)
        {
            SchedulingDxGridColumnSorter schedulingDxGridColumnSorter = new SchedulingDxGridColumnSorter();
            schedulingDxGridColumnSorter.HandleCustomColumnSorting(sender, e);
            e.Handled = true;
        }

        /// <summary>
        /// Taking the entity as a parameter lets a calendar change cache settings under the
        /// previous calendar; the guards match those used when restoring.
        /// </summary>
        private void PersistCustomizationControlsByEntity(LormeNix.Infrastructure.Entity.BaseEntity entity)
        {
            var service = (CustomizationControlService)this.GetValue(CustomizationBehavior.CustomizationControlServiceProperty);
            if (service != null && entity != null && entity.Id != Guid.Empty)
            {
                service.CacheCustomizationControlSettings(entity.Id, this._detailsDxGrid, null);
            }
        }

        /// <summary>
        /// Clears the sorting on the main grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoveButtonClick(object sender, RoutedEventArgs e)
        {
            this._detailsDxGrid.ClearSorting();
        }

        private void TableView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // The cast throws if the handler is attached to anything other than a TableView.
            TableView tableView = (TableView)sender;
            var scrollViewer = tableView.GetVisualChildren().OfType<ScrollViewer>().FirstOrDefault();
            if (scrollViewer == null)
            {
                return;
            }

            // Tag gets a left margin equal to the negated horizontal offset plus the full
            // scrollable width; e.g. scrolled 120 pixels gives Thickness(-120, 0, 0, 0).
            tableView.Tag = new CustomizationControlSettings(new Thickness(-scrollViewer.HorizontalOffset, 0, 0, 0), scrollViewer.ExtentWidth);
        }

        private void DetailsTableView_ShowingEditor(object sender, ShowingEditorEventArgs e)
        {
            // The auto-filter row skips the edit rules and keeps the grid's default behaviour.
            if (this.ViewModel != null && e.RowHandle != DataControlBase.AutoFilterRowHandle)
            {
                // Cancel starts true, so rows that aren't IScheduleItemInfo and columns whose Tag
                // isn't column data, such as the five fixed ones, never open an editor.
                var cancel = true;
                var schedulingItem = e.Row as IScheduleItemInfo;
                var columnData = e.Column.Tag as SchedulingBusinessPropertyGridColumnData;
                if (schedulingItem != null && columnData != null)
                {
                    cancel = !this.ViewModel.CanEdit(schedulingItem, columnData);
                }
                e.Cancel = cancel;
            }
        }

        /// <summary>
        /// Select all text when the text editor is raised.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DetailsTableView_ShownEditor(object sender, EditorEventArgs e)
        {
            var editor = e.Editor;
            var textEdit = editor as TextEdit;
            if (textEdit != null)
            {
                // When the edit template holds an inner editor named PART_Editor, the text is
                // selected there; BeginInvoke puts the selection after the work the dispatcher
                // still has queued once the editor is shown.
                var foundEditor = textEdit.EditTemplate.FindName("PART_Editor", textEdit) as TextEdit;
                if (foundEditor != null)
                {
                    textEdit = foundEditor;
                }
                Dispatcher.BeginInvoke(new Action(() => textEdit.SelectAll()));
            }
        }

        /// <summary>
        /// Toggle alt +enter for multiline text editing
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DetailsTableView_KeyUp(object sender, KeyEventArgs e)
        {
            var editor = this._detailsTableView.ActiveEditor as TextEdit;
            // Only editors tagged "AcceptsAltReturn" with Alt as the sole modifier qualify; with
            // Alt held, WPF reports Key.System and puts Enter in SystemKey, so both are checked.
            if (editor != null && editor.Tag as string == "AcceptsAltReturn" && e.KeyboardDevice.Modifiers == ModifierKeys.Alt)
            {
                if (e.Key == Key.Enter || e.SystemKey == Key.Enter)
                {
                    var caret = editor.CaretIndex;
                    var text = editor.Text;
                    // Selected text is replaced by the line break; e.g. "abcd" with selection
                    // start 1 and length 2 becomes "a", newline, "d", with the caret at 1 plus the
                    // newline's length.
                    if (editor.SelectionLength > 0)
                    {
                        text = text.Remove(editor.SelectionStart, editor.SelectionLength);
                        caret = editor.SelectionStart;
                    }
                    editor.Text = text.Insert(caret, Environment.NewLine);
                    editor.CaretIndex = caret + Environment.NewLine.Length;
                    // Returning keeps the Enter handling below from closing the editor after the
                    // line break is inserted.
                    return;
                }

            }
            // Enter commits the edit, moves to the previous row with Shift or the next row without
            // it, selects only the focused row unless it was already selected, and reopens the
            // editor there.
            if (e.Key == Key.Enter || e.Key == Key.Enter)
            {
                this._detailsTableView.CloseEditor();
                if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                {
                    this._detailsTableView.MovePrevRow();
                }
                else
                {
                    this._detailsTableView.MoveNextRow();
                }
                var rowHandle = this._detailsTableView.FocusedRowHandle;
                if (!this._detailsTableView.IsRowSelected(rowHandle))
                {
                    this._detailsDxGrid.UnselectAll();
                    this._detailsDxGrid.SelectItem(rowHandle);
                }
                this._detailsTableView.ShowEditor();
            }
        }

        private void TripsDetailsGrid_SelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Scrolls the trips grid to its selected item; a cleared selection causes no
            // scrolling.
            if (this._tripsDetailsGrid.SelectedItem != null)
            {
                this._tripsTableView.ScrollIntoView(this._tripsDetailsGrid.SelectedItem);
            }
        }

        #endregion
    }
}
