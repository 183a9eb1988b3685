/*
 * A WPF user control that shows two DevExpress grids, one for unscheduled items and one for
 * scheduled items, for the view model's selected calendar. When the data context becomes an
 * AvailableItemsViewModel, or that view model raises CalendarChanged, the grids' columns are
 * rebuilt from the attributes of the calendar's work order template. Before a rebuild on calendar
 * change, the previous calendar's column layout is cached; after the rebuild, the new calendar's
 * layout is loaded. Row filtering, editor gating and Enter or Alt+Enter key handling all go
 * through the view model. Display mode changes copy the filter string between the grids and set
 * the controller's reporting context mode.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessEntities.Scheduling;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Common.UI.Behaviors;
using LormeNix.Common.UI.Commands;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using LormeNix.Common.UI.Interfaces;
using LormeNix.Common.UI.Services;
using LormeNix.Fusion.Resources;
using LormeNix.Infrastructure.Entity;
using LormeNix.Scheduling.UI.Events;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Unity;
using Key = System.Windows.Input.Key;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Keyboard = System.Windows.Input.Keyboard;
using ModifierKeys = System.Windows.Input.ModifierKeys;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;

namespace LormeNix.Scheduling.UI.Main
{
	public partial class AvailableItemsView : UserControl, ICustomizationControlPersister, IDockableObject
	{
		public AvailableItemsView()
		{
			InitializeComponent();
			// Grid setup and the CalendarChanged subscription follow the data context, so a new
			// view model rebuilds the columns.
			DataContextChanged += _schedulingFilterUC_DataContextUpdated;
			// The Unloaded handler only detaches itself; the CalendarChanged subscription is left
			// in place.
			Unloaded += AvailableItemsView_Unloaded;
		}

		/// <summary>
		/// Unity injects the view model through this setter. The getter casts DataContext directly,
		/// so a null context yields null and any other type throws.
		/// </summary>
		[Dependency]
		public AvailableItemsViewModel ViewModel
		{
			get => (AvailableItemsViewModel)DataContext;
			set
			{
				if (value != DataContext)
				{
					DataContext = value;
				}
			}
		}

		#region ICustomizationControlPersister implementation

		/// <summary>
		/// Caches both grids' layouts under the current calendar's id.
		/// </summary>
		public void PersistCustomizationControlsByEntity()
		{
			PersistCustomizationControlsByEntity(ViewModel.SelectedCalendar);
		}

		public void RestoreCustomizationControlsByEntity()
		{
			// The service comes from an attached property on this control. Nothing is loaded when
			// that property is unset, no calendar is selected or the calendar id is Guid.Empty.
			var customizationControlService = (CustomizationControlService)GetValue(CustomizationBehavior.CustomizationControlServiceProperty);
			BaseEntity entity = ViewModel.SelectedCalendar;
			if (customizationControlService != null && entity != null && entity.Id != Guid.Empty)
			{
				customizationControlService.LoadCustomizationControlSettings(entity.Id, _unscheduledItemsGrid);
				customizationControlService.LoadCustomizationControlSettings(entity.Id, _scheduledItemsGrid);
			}
		}

		#endregion

		/// <summary>
		/// Detaching from the old view model stops its calendar changes from rebuilding this view's
		/// grids.
		/// </summary>
		private void _schedulingFilterUC_DataContextUpdated(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (e.OldValue is AvailableItemsViewModel oldViewModel)
			{
				oldViewModel.CalendarChanged -= ViewModelCalendarChanged;
			}

			if (e.NewValue is AvailableItemsViewModel viewModel)
			{
				// DataContext already holds the new value here, so SetupGrid reads the new view
				// model.
				SetupGrid();

				//The reason we are setting the grid up here is because on subsequent calendar changes of the same calendar (some view state changed) we want to retain where we are.
				viewModel.CalendarChanged += ViewModelCalendarChanged;
			}
		}

		private void AvailableItemsView_Unloaded(object sender, RoutedEventArgs e)
		{
			Unloaded -= AvailableItemsView_Unloaded;
			e.Handled = true;
		}

		/// <summary>
		/// The old calendar's layout must be cached before SetupGrid clears the columns, or the
		/// cached settings would describe the rebuilt grid instead.
		/// </summary>
		private void ViewModelCalendarChanged(object sender, CalendarChangedEventArgs e)
		{
			PersistCustomizationControlsByEntity(e.PreviousCalendar);
			SetupGrid();
		}

		/// <summary>
		/// Sort handlers are detached and columns cleared first, so repeated calls never stack
		/// handlers or duplicate columns. With no calendar selected, both grids are left with no
		/// columns and no custom sort.
		/// </summary>
		private void SetupGrid()
		{
			_unscheduledItemsGrid.CustomColumnSort -= AvailableDxGrid_CustomColumnSort;
			_scheduledItemsGrid.CustomColumnSort -= AvailableDxGrid_CustomColumnSort;
			_unscheduledItemsGrid.Columns.Clear();
			_scheduledItemsGrid.Columns.Clear();

			var calendar = ViewModel.SelectedCalendar;
			if (calendar != null)
			{
				// The result is treated as non-null. Its position i names the columns and goes
				// into the column data.
				var attributeNames = CalendarManagerBC.GetAttributeNameFromWorkOrderTemplate(
					calendar.WorkOrderTemplate,
					ViewModel.SelectedFacilityCalendar.FacilitiesId)!;
				for (var i = 0; i < attributeNames.Count; ++i)
				{
					var attribute = attributeNames.ElementAt(i);

					// An attribute is a trigger attribute when it has tracking point ids and any
					// calendar trigger uses one of them. For example, attribute ids {A, B} and a
					// trigger on A make it a trigger attribute, so it is not editable.
					var isTriggerAttribute = attribute.ConfigureTrackingPointIds.Any() && calendar.TriggerCollection.Any(x =>
						 attribute.ConfigureTrackingPointIds.Any(y => y == x.ConfigureTrackingPointId));
					var isEditable = attribute.IsEditable && calendar.CanEdit && !isTriggerAttribute;

					//There is a business rule that only defect data can be associated with a work order and it is read only.
					if (attribute.DataType == DetailColumnDataType.DefectTableStructureLevel)
					{
						isEditable = false;
					}

					// Both columns get the same arguments except the name prefix. For the first
					// attribute they are named _scheduledAttributeColumn0 and
					// _unscheduledAttributeColumn0.
					var scheduledColumn = QueryPropertiesTemplateHelper.CreateColumn(
						"_scheduledAttributeColumn" + i,
						attribute.AttributeName,
						125,
						attribute.AttributeName + "Column",
						true,
						isEditable,
						true,
						true,
						true,
						attribute.DataType == DetailColumnDataType.Text);

					var unscheduledColumn = QueryPropertiesTemplateHelper.CreateColumn(
						"_unscheduledAttributeColumn" + i,
						attribute.AttributeName,
						125,
						attribute.AttributeName + "Column",
						true,
						isEditable,
						true,
						true,
						true,
						attribute.DataType == DetailColumnDataType.Text);

					var data = new SchedulingBusinessPropertyGridColumnData(
						attribute.AttributeBusinessProperty,
						i,
						attribute.DataType,
						ViewModel.SelectedFacilityCalendar.FacilitiesId,
						attribute.SelectionListCategoryId,
						attribute.BusinessPropertyMetadataId,
						ViewModel.RefreshSchedulingAttributesInfoCommand);
					// Each controller customization may change the data before the same object is
					// attached to both columns, so both grids see one customized instance.
					foreach (var customization in ViewModel.Controller.ColumnDataCustomizations)
					{
						customization.Customize(data);
					}

					// The ShowingEditor handlers read this Tag to decide whether a cell may be
					// edited.
					scheduledColumn.Tag = data;
					unscheduledColumn.Tag = data;

					var factory = new BusinessPropertyCellTemplateCreator(data, isEditable, true);
					var bpTemplate = factory.CreateCellTemplate();
					// For a calendar that can't be edited, the read-only template replaces the
					// regular one only when the factory returns one.
					if (!calendar.CanEdit)
					{
						var readonlyTemplate = factory.CreateReadOnlyTemplate();
						if (readonlyTemplate != null)
						{
							bpTemplate = readonlyTemplate;
						}
					}
					scheduledColumn.CellTemplate = bpTemplate;
					unscheduledColumn.CellTemplate = bpTemplate;

					_scheduledItemsGrid.Columns.Add(scheduledColumn);
					_unscheduledItemsGrid.Columns.Add(unscheduledColumn);
				}

				// The link column exists only on the unscheduled grid, with filtering, grouping
				// and auto filter turned off.
				var unscheduledLinkColumn = QueryPropertiesTemplateHelper.CreateColumn(
				"_unscheduledLinkColumn",
				Resource.Calendar_Link,
				125,
				"LinkColumn",
				true,
				false,
				false,
				true,
				true,
				false);
				unscheduledLinkColumn.CellTemplate = FindResource("_linkToProjectCellDataTemplate") as DataTemplate;
				unscheduledLinkColumn.AllowColumnFiltering = DevExpress.Utils.DefaultBoolean.False;
				unscheduledLinkColumn.AllowGrouping = DevExpress.Utils.DefaultBoolean.False;
				unscheduledLinkColumn.AllowAutoFilter = false;
				_unscheduledItemsGrid.Columns.Add(unscheduledLinkColumn);

				// Layouts are loaded only after every column exists, so the saved settings can
				// apply to them.
				RestoreCustomizationControlsByEntity();

				// Removing the handlers before adding them keeps exactly one subscription across
				// repeated rebuilds.
				ViewModel.SelectedWorkstations.CollectionChanged -= refreshOnSelectedWorkstationChanged;
				ViewModel.HideCompleted.PropertyChanged -= refreshOnHideCompletedChanged;
				ViewModel.SelectedWorkstations.CollectionChanged += refreshOnSelectedWorkstationChanged;
				ViewModel.HideCompleted.PropertyChanged += refreshOnHideCompletedChanged;

				_unscheduledItemsGrid.CustomColumnSort += AvailableDxGrid_CustomColumnSort;
				_scheduledItemsGrid.CustomColumnSort += AvailableDxGrid_CustomColumnSort;
			}
		}

		private void AvailableDxGrid_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			// A sorter is created per comparison. Marking the event handled makes the grid use the
			// sorter's outcome.
			var columnSorter = new SchedulingDxGridColumnSorter();
			columnSorter.HandleCustomColumnSorting(sender, e);
			e.Handled = true;
		}

		private void PersistCustomizationControlsByEntity(BaseEntity entity)
		{
			var customizationControlService = (CustomizationControlService)GetValue(CustomizationBehavior.CustomizationControlServiceProperty);
			if (customizationControlService != null && entity != null && entity.Id != Guid.Empty)
			{
				customizationControlService.CacheCustomizationControlSettings(entity.Id, _unscheduledItemsGrid);
				customizationControlService.CacheCustomizationControlSettings(entity.Id, _scheduledItemsGrid);
			}
		}

		// This handles the event that occurs when the user presses the enter key on the filter controls in the Scheduled table view
		private void _scheduledTableView_KeyDown(object sender, KeyEventArgs e)
		{
			// Pressing Return while an editor is open in the auto-filter row raises the
			// apply-filter button's Click event.
			var tableView = sender as TableView;
			if (tableView != null && tableView.ActiveEditor != null &&
				tableView.FocusedRowHandle == DataControlBase.AutoFilterRowHandle &&
				e.Key == Key.Return)
			{
				_applyFilterButton.RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
			}
		}

		/// <summary>
		/// Hidden scheduled grid: return at once, leaving the row to the grid's normal filtering.
		/// </summary>
		private void grid_CustomRowFilter(object sender, RowFilterEventArgs e)
		{
			// WI4143, when the Scheduled view toggle was hidden, this would be called forever causing a hang in the app
			if (_scheduledItemsGrid.Visibility != Visibility.Visible)
			{
				return;
			}

			// Check if the scheduled line items workstation is in the selected workstations otherwise do not show it.
			if (!ViewModel.ShowScheduledEntity(((IList)_scheduledItemsGrid.ItemsSource)[e.ListSourceRowIndex]))
			{
				// Do not display the row
				e.Visible = false;
				e.Handled = true;
			}
		}

		/// <summary>
		/// RefreshData re-runs CustomRowFilter, so a workstation selection change hides or shows
		/// scheduled rows. A hidden grid is skipped, as in the filter.
		/// </summary>
		private void refreshOnSelectedWorkstationChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Refresh the grid to hide or show scheduled items
			if (_scheduledItemsGrid.Visibility == Visibility.Visible)
			{
				_scheduledItemsGrid.RefreshData();
			}
		}

		// Refresh the grid to hide or show scheduled items
		private void refreshOnHideCompletedChanged(object sender, PropertyChangedEventArgs e)
		{
			// Same refresh as for workstation changes, triggered by the HideCompleted property.
			if (_scheduledItemsGrid.Visibility == Visibility.Visible)
			{
				_scheduledItemsGrid.RefreshData();
			}
		}

		/// <summary>
		/// The filter is copied from the grid being left to the grid being shown, and the reporting
		/// mode is set to match.
		/// </summary>
		private void _displayModecomboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Keep the filter criteria on both grids in sync
			if (ViewModel.DisplayMode == AvailableItemsDisplayMode.Scheduled)
			{
				_scheduledItemsGrid.FilterString = _unscheduledItemsGrid.FilterString;
				ViewModel.Controller.ReportingContextMode = SchedulingReportingContextMode.Scheduled;
			}
			else
			{
				_unscheduledItemsGrid.FilterString = _scheduledItemsGrid.FilterString;
				ViewModel.Controller.ReportingContextMode = SchedulingReportingContextMode.Unscheduled;
			}
		}

		private void TableView_ScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			TableView destinationTableView = (TableView)sender;
			// Returns when the view has no ScrollViewer among its visual children.
			ScrollViewer sourceScrollViewer = LayoutTreeHelper.GetVisualChildren(destinationTableView).OfType<ScrollViewer>().FirstOrDefault();
			if (sourceScrollViewer == null)
			{
				return;
			}

			// The negative horizontal offset becomes a left margin, paired with the content width.
			// For example, offset 40 and extent 900 store Thickness(-40,0,0,0) and 900 in the
			// view's Tag.
			destinationTableView.Tag = new Tuple<Thickness, double>(
				new Thickness(-sourceScrollViewer.HorizontalOffset, 0, 0, 0),
				sourceScrollViewer.ExtentWidth);
		}

		private void _schedulingFilterUC_GotFocus(object sender, RoutedEventArgs e)
		{
			// Only do this when clicking on the grid or any of the on screen elements, do not do it when clicking off the application.
			SchedulingReportingContextMode oldReportingContextId = ViewModel.DisplayMode switch
			{
				AvailableItemsDisplayMode.Unscheduled => SchedulingReportingContextMode.Unscheduled,
				AvailableItemsDisplayMode.Scheduled => SchedulingReportingContextMode.Scheduled,
				_ => SchedulingReportingContextMode.None,
			};
			ViewModel.Controller.ReportingContextMode = oldReportingContextId;
		}

		/// <summary>
		/// The editor is cancelled unless the row is an IScheduleItemInfo, the column carries
		/// column data, and ViewModel.CanEdit approves. Auto-filter row editors are never blocked.
		/// </summary>
		private void UnscheduledTableView_ShowingEditor(object? sender, ShowingEditorEventArgs e)
		{
			if (ViewModel is not null && e.RowHandle != DataControlBase.AutoFilterRowHandle)
			{
				var canShowRealEditor = true;
				if (e.Row is IScheduleItemInfo scheduleItem && e.Column.Tag is SchedulingBusinessPropertyGridColumnData editData)
				{
					canShowRealEditor = !ViewModel.CanEdit(scheduleItem, editData);
				}

				e.Cancel = canShowRealEditor;
			}
		}

		private void UnscheduledTableView_ShownEditor(object sender, EditorEventArgs e)
		{
			// The inner PART_Editor is used when the edit template has one. SelectAll is queued
			// through the Dispatcher so it runs after the editor has finished opening.
			if (e.Editor is TextEdit editorToProcess)
			{
				if (editorToProcess.EditTemplate.FindName("PART_Editor", editorToProcess) is TextEdit textEditorPart)
				{
					editorToProcess = textEditorPart;
				}

				Dispatcher.BeginInvoke(new Action(() => { editorToProcess.SelectAll(); }));
			}
		}

		private void UnscheduledTableView_KeyUp(object sender, KeyEventArgs e) => HandleKeyUpEvent(sender, e, _unscheduledItemsGrid, _unscheduledTableView);

		/// <summary>
		/// Same gating as the unscheduled view, applied to the scheduled grid.
		/// </summary>
		private void ScheduledTableView_ShowingEditor(object? sender, ShowingEditorEventArgs e)
		{
			if (ViewModel is not null && e.RowHandle != DataControlBase.AutoFilterRowHandle)
			{
				var canShowRealEditor = true;
				if (e.Row is IScheduleItemInfo scheduleItem && e.Column.Tag is SchedulingBusinessPropertyGridColumnData editData)
				{
					canShowRealEditor = !ViewModel.CanEdit(scheduleItem, editData);
				}

				e.Cancel = canShowRealEditor;
			}
		}

		private void ScheduledTableView_ShownEditor(object sender, EditorEventArgs e)
		{
			// Same deferred select-all as the unscheduled view.
			if (e.Editor is TextEdit editorToProcess)
			{
				if (editorToProcess.EditTemplate.FindName("PART_Editor", editorToProcess) is TextEdit textEditorPart)
				{
					editorToProcess = textEditorPart;
				}

				Dispatcher.BeginInvoke(new Action(() => { editorToProcess.SelectAll(); }));
			}
		}

		private void ScheduledTableView_KeyUp(object sender, KeyEventArgs e) => HandleKeyUpEvent(sender, e, _scheduledItemsGrid, _scheduledTableView);

		private void HandleKeyUpEvent(object? sender, KeyEventArgs e, GridControl gridControl, TableView tableView)
		{
			// When editing a Scheduling column hitting a ALT+ENTER will insert a new line.
			if (tableView.ActiveEditor is TextEdit { Tag: "AcceptsAltReturn" } textEdit && e.KeyboardDevice.Modifiers == ModifierKeys.Alt)
			{
				// With Alt held, WPF reports Return in SystemKey, which is why both keys are
				// checked.
				if (e.Key == Key.Return || e.SystemKey == Key.Return)
				{
					var position = textEdit.CaretIndex;
					var text = textEdit.Text;
					// A selection is replaced by the newline. For example, "abcdef" with selection
					// start 2 and length 2 becomes "ab" + NewLine + "ef", with the caret at 2 +
					// NewLine.Length.
					if (textEdit.SelectionLength > 0)
					{
						text = text.Remove(textEdit.SelectionStart, textEdit.SelectionLength);
						position = textEdit.SelectionStart;
					}
					textEdit.Text = text.Insert(position, Environment.NewLine);
					textEdit.CaretIndex = position + Environment.NewLine.Length;
					// Returning here keeps Alt+Enter from also committing the edit and moving
					// rows.
					return;
				}
			}

			// A plain Return closes the editor to commit the value, moves up with Shift held and
			// down otherwise, then reopens the editor on the new row.
			if (e.Key == Key.Return || e.Key == Key.Return)
			{
				// In scheduling, Excel or any old EDI application, pressing ENTER on a cell after editing that cell commits the value and advances to the next row in the grid.
				tableView.CloseEditor();

				// Check for the shift+Enter command to move the cell up a row (Excel and other apps have this too - SCHED-10572).
				if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
				{
					tableView.MovePrevRow();
				}
				else
				{
					tableView.MoveNextRow();
				}

				// Get the next focused row
				int focusedRowHandle = tableView.FocusedRowHandle;

				// Make sure the focused row is selected in the grid before editing (SCHED-7601).
				if (!tableView.IsRowSelected(focusedRowHandle))
				{
					// Make sure the previously selected row is unselected before we update the selected row (SCHED-15635).
					gridControl.UnselectAll();
					// Clearing the selection first leaves only the newly focused row selected.
					gridControl.SelectItem(focusedRowHandle);
				}

				// The editor is reopened so entry can continue on the new row.
				tableView.ShowEditor();
			}
		}
	}
}
