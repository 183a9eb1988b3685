/*
 * A WPF view holds two DevExpress grids, one for entities available for a trip and one for
 * entities assigned to it, and builds their columns from the attributes of the selected calendar's
 * work order template. The columns are built when the control loads and again whenever the view
 * model raises CalendarChanged. The Unity-injected ViewModel property is the DataContext, and
 * setting it moves that event subscription to the new view model. Closing the delivery date
 * calendar or the vehicle drop-down is passed on to the view model, and so is row filtering of the
 * available grid.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Unity;
using DevExpress.Xpf.Grid;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Scheduling.UI.Events;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Common.UI.Helpers;
using TypeHelper = LormeNix.Foundation.Utilities.TypeHelper;

namespace LormeNix.Scheduling.UI.Main
{
    /// <summary>
    /// Interaction logic for TripDetailsView.xaml
    /// </summary>
    public partial class TripDetailsView : UserControl
    {
        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="TripDetailsView"/> class.
        /// </summary>
        public TripDetailsView()
        {
            InitializeComponent();
            // Column setup waits for Loaded because SetupGrids reads ViewModel, which is the
            // DataContext and may be assigned after the constructor has run.
            Loaded += OnLoaded;
        }

        #endregion Constructors

        #region Events Handlers (1)

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            SetupGrids();
        }

        #endregion Events Handlers

        #region Methods (2)

        // Private Methods (2) 

        private void _deliveryDateTextBox_OnCalendarClosed(object sender, RoutedEventArgs e)
        {
            // Closing the date picker's calendar is what triggers the reschedule, so picking a
            // date acts at once without a separate confirm step.
            ViewModel.RescheduleSelectedTrip();
        }

        private void SetupGrids()
        {
            // Both grids are cleared first so that a rebuild after a calendar change replaces the
            // columns instead of appending to them. If no calendar is selected, both grids are
            // left with no columns.
            _entitiesAvailableForTripGrid.Columns.Clear();
            _entitiesAssignedToTripGrid.Columns.Clear();

            if (ViewModel.SelectedCalendar != null)
            {
                var attributeNames = CalendarManagerBC.GetAttributeNameFromWorkOrderTemplate(ViewModel.SelectedCalendar.WorkOrderTemplate, ViewModel.Controller.FacilityCalendar.FacilitiesId);
                // Each grid gets its own column object because a column is added to only one
                // grid's Columns collection. The two calls differ only in the seventh flag.
                var scheduledDateColumn = QueryPropertiesTemplateHelper.CreateColumn(
                    "_scheduledDateColumn",
                    "Scheduled Date",
                    125,
                    "ScheduledDateColumn",
                    true,
                    false,
                    true,
                    true,
                    true,
                    false);
                var scheduledDateColumn2 = QueryPropertiesTemplateHelper.CreateColumn(
                    "_scheduledDateColumn",
                    "Scheduled Date",
                    125,
                    "ScheduledDateColumn",
                    true,
                    false,
                    false,
                    true,
                    true,
                    false);

                // The path goes through RowData.Row to the underlying row object's ScheduledDate.
                // DisplayFormat "d" is the .NET short date pattern.
                scheduledDateColumn.Binding = new System.Windows.Data.Binding("RowData.Row.ScheduledDate");
                scheduledDateColumn2.Binding = new System.Windows.Data.Binding("RowData.Row.ScheduledDate");
                scheduledDateColumn.EditSettings = new DevExpress.Xpf.Editors.Settings.DateEditSettings
                                                       {
                                                           DisplayFormat = "d"
                                                       };
                scheduledDateColumn2.EditSettings = new DevExpress.Xpf.Editors.Settings.DateEditSettings
                {
                    DisplayFormat = "d"
                };

                _entitiesAvailableForTripGrid.Columns.Add(scheduledDateColumn);
                _entitiesAssignedToTripGrid.Columns.Add(scheduledDateColumn2);

                // One column pair is made per attribute. The index keeps the names unique: the
                // third attribute gives "__availableEntitiesAttributesColumn2" and
                // "_assignedEntitiesAttributesColumn2", and both share the field name
                // AttributeName + "Column".
                for (var count = 0; count < attributeNames.Count; count++)
                {
                    var attributeDefinition = attributeNames.ElementAt(count);
                    var columnAvailable = QueryPropertiesTemplateHelper.CreateColumn(
                        "__availableEntitiesAttributesColumn" + count,
                        attributeDefinition.AttributeName,
                        125,
                        attributeDefinition.AttributeName + "Column",
                        true,
                        false,
                        true,
                        true,
                        true,
                        false);
                    var columnAssigned = QueryPropertiesTemplateHelper.CreateColumn(
                        "_assignedEntitiesAttributesColumn" + count,
                        attributeDefinition.AttributeName,
                        125,
                        attributeDefinition.AttributeName + "Column",
                        true,
                        false,
                        false,
                        true,
                        true,
                        false);


                    // set the data context for the column data template here
                    SchedulingBusinessPropertyGridColumnData bpGridColumnData = new SchedulingBusinessPropertyGridColumnData(
                        attributeDefinition.AttributeBusinessProperty,
                        count,
                        attributeDefinition.DataType,
                        ViewModel.CurrentFacility.Id,
                        attributeDefinition.SelectionListCategoryId,
                        attributeDefinition.BusinessPropertyMetadataId,
                        null);

                    // Both columns share one column data object, which the cell template creator
                    // below also uses.
                    columnAvailable.Tag = bpGridColumnData;
                    columnAssigned.Tag = bpGridColumnData;

                    // Check if column is marked as read only
                    BusinessPropertyCellTemplateCreator cellCreator = new BusinessPropertyCellTemplateCreator(bpGridColumnData, false, true);
                    DataTemplate columnDataTemplate = cellCreator.CreateCellTemplate();
                    DataTemplate readOnlyTemplate = cellCreator.CreateReadOnlyTemplate();

                    // When the creator returns a read-only template, it replaces the editable one
                    // in both grids.
                    if (readOnlyTemplate != null)
                    {
                        columnDataTemplate = readOnlyTemplate;
                    }

                    columnAvailable.CellTemplate = columnDataTemplate;
                    columnAssigned.CellTemplate = columnDataTemplate;
                    
                    // Numeric attributes get a Sum total, but only in the assigned grid, keyed by
                    // the column field name; for example, an attribute "Qty" sums "QtyColumn".
                    if (TypeHelper.IsNumericType(attributeDefinition.AttributeBusinessProperty.DataType))
                    {
                        var attribute = attributeDefinition.AttributeName+"Column";
                        
                        var found = true;
                        // Columns.Clear does not remove total summaries, so a rebuild would
                        // otherwise add a second Sum. The flag stays true unless an existing
                        // summary already has this field name.
                        foreach (var item in _entitiesAssignedToTripGrid.TotalSummary)
                        {
                            if (item.FieldName == attribute)
                            {
                                found = false;
                                break;
                            }
                        }
                        if (found)
                        {
                            _entitiesAssignedToTripGrid.TotalSummary.Add(DevExpress.Data.SummaryItemType.Sum, attribute);
                        }
                    }

                    _entitiesAvailableForTripGrid.Columns.Add(columnAvailable);
                    _entitiesAssignedToTripGrid.Columns.Add(columnAssigned);
                }
            }
        }

        #endregion Methods

        /// <summary>
        /// Unity injects the view model here. The getter casts DataContext, so before the
        /// assignment ViewModel is the old instance and after it the new one. Setting the same
        /// instance again changes nothing, so the handler is never attached twice.
        /// </summary>
        [Dependency]
        public TripDetailsViewModel ViewModel
        {
            get { return (TripDetailsViewModel)DataContext;}
            set
            {
                if (value != DataContext)
                {
                    if (ViewModel != null)
                    {
                        ViewModel.CalendarChanged -= ViewModel_CalendarChanged;
                    }
                    DataContext = value;
                    if (ViewModel != null)
                    {
                        ViewModel.CalendarChanged += ViewModel_CalendarChanged;
                    }
                }
            }
        }

        private void _entitiesAvailableForTripGrid_OnCustomRowFilter(object sender, RowFilterEventArgs e)
        {
            // Row filtering for the available grid is decided by the view model, which receives
            // the grid and the event args.
            ViewModel.FilterAssignedEntitiesGrid(sender,e);
        }

        private void VehicleComboBox_DropDownClosed(object sender, EventArgs e)
        {
            // The command runs only when CanExecute allows it, so closing the drop-down in a state
            // where the edit isn't allowed does nothing.
            if (ViewModel.TripPropertyEditedCommand.CanExecute(null))
            {
                ViewModel.TripPropertyEditedCommand.Execute(null);
            }
        }
        
        private void ViewModel_CalendarChanged(object sender, CalendarChangedEventArgs e)
        {
            // A new calendar may use a different work order template, so both grids' columns are
            // rebuilt from its attributes.
            SetupGrids();
        }
    }
}
