/*
 * Describes one grid column for a scheduling business property. It binds the cell value, enabled
 * state and text styling to one entry of the row's AttributesInfoList, and it supplies the lookup
 * and enum choices an editor can offer. The constructor stores its ids, loads the lookup table
 * once from back-end managers chosen by the column type, and builds the sorted enum items. It then
 * writes binding paths and converter bindings into the inherited properties. Opening a lookup runs
 * a command that records the opened row in RefreshLookUpRow, which is itself one of the lookup
 * items-source bindings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Data;
using System.Windows.Input;
using LormeNix.Administration.BusinessEntities;
using LormeNix.Administration.BusinessEntities.UserManagement;
using LormeNix.Administration.BusinessManagers.DataManagementTools;
using LormeNix.Administration.BusinessManagers.Scheduling;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessEntities.FilterConfiguration;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.BusinessManagers.SystemConfiguration;
using LormeNix.Common.UI;
using LormeNix.Common.UI.FilterConfiguration;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.Scheduling.UI.Converters;
using Prism.Commands;

namespace LormeNix.Scheduling.UI.Main
{
    public class SchedulingBusinessPropertyGridColumnData : BusinessPropertyGridColumnDataBase
    {
        /// <summary>
        /// Selects which branch of GetLookupValues builds the lookup table.
        /// </summary>
        private readonly DetailColumnDataType _columnType;
        private readonly Guid _facilityId;
        /// <summary>
        /// Read only for FacilityCodeList columns; Guid.Empty leaves that column with an empty
        /// lookup view.
        /// </summary>
        private readonly Guid _selectionListId;
        /// <summary>
        /// For ProjectPlanPersonnel columns, Guid.Empty means searching active employees of the
        /// facility instead of querying names for this property.
        /// </summary>
        private readonly Guid _dynamicBusinessPropertyId;
        private readonly List<EnumItem> _enumItemsSource;

        private IScheduleCalendarEntry _refreshLookUpRow;
        /// <summary>
        /// Built once by the constructor and returned unchanged for every row by
        /// GetLookupValues(row).
        /// </summary>
        private DataView _lookupValues;

        public SchedulingBusinessPropertyGridColumnData(BusinessPropertyMetadata property, int schedulingAttributeIndex, DetailColumnDataType columnType, Guid facilityId, Guid selectionListId,
            Guid dynamicBusinessPropertyId, ICommand dateEditSelectedCommand)
            : base(property)
        {
            _columnType = columnType;
            _facilityId = facilityId;
            _selectionListId = selectionListId;
            _dynamicBusinessPropertyId = dynamicBusinessPropertyId;
            // The fields above must be assigned first because the loader reads them, and the
            // back-end calls run as soon as a column object is created.
            GetLookupValues();
            _enumItemsSource = GetEnumItemsSource();

            LookUpOpeningCommand = new DelegateCommand<object>(RefreshLookUpItemsSource);
            // Binding markup text pointing at the cell's row object; RefreshLookUpItemsSource
            // ignores anything that is not an IScheduleCalendarEntry.
            LookUpOpeningCommandParameter = "{Binding RowData.Row}";

            DateEditGotFocusCommand = dateEditSelectedCommand;
            // Doubled braces are literal in string.Format, so index 2 gives {Binding
            // RowData.Row.AttributesInfoList[2]}.
            DateEditGotFocusCommandParameter = string.Format("{{Binding RowData.Row.AttributesInfoList[{0}]}}", schedulingAttributeIndex);

            // Every path here uses the same index, so schedulingAttributeIndex must be a valid
            // position in each row's AttributesInfoList for values and styles to resolve.
            CellValueBindingPath = string.Format("RowData.Row.AttributesInfoList[{0}].Value", schedulingAttributeIndex);

            CellEnabledConverter = new ScheduleItemCellEnabledConverter();
            // The controller is read from the DataContext of the nearest GridControl ancestor; the
            // row entry carries null because it names no separate source.
            CellEnabledConverterBindings.Add(("DataContext.Controller", "{RelativeSource Mode=FindAncestor, AncestorType=dxg:GridControl}"));
            CellEnabledConverterBindings.Add(("RowData.Row", null));

            LookUpItemsSourceConverter = new ScheduleItemBusinessPropertyToAvailableValuesConverter();
            LookUpItemsSourceBindings.Add(("RowData.Row", null));
            LookUpItemsSourceBindings.Add(("Column.Tag", null));
            // Points at RefreshLookUpRow on the object in Column.Tag. RefreshLookUpItemsSource
            // sets that value each time a lookup opens, so the items-source inputs include the row
            // last opened.
            LookUpItemsSourceBindings.Add(("Column.Tag.RefreshLookUpRow", null));

            // TargetNullValue supplies Black text and Normal font style and weight when an
            // attribute has no styling value.
            ForegroundColorBindingPath = string.Format("{{Binding RowData.Row.AttributesInfoList[{0}].TextColorValue, TargetNullValue = Black}}", schedulingAttributeIndex);
            BackgroundColorBindingPath = string.Format("{{Binding RowData.Row.AttributesInfoList[{0}].BackgroundColorValue}}", schedulingAttributeIndex);
            FontStyleBindingPath = string.Format("{{Binding RowData.Row.AttributesInfoList[{0}].FontStyleValue, TargetNullValue = Normal}}", schedulingAttributeIndex);
            FontWeightBindingPath = string.Format("{{Binding RowData.Row.AttributesInfoList[{0}].FontWeightValue, TargetNullValue = Normal}}", schedulingAttributeIndex);
            TextDecorationsBindingPath = string.Format("{{Binding RowData.Row.AttributesInfoList[{0}].TextDecorationValue}}", schedulingAttributeIndex);
        }

        public Guid FacilityId => _facilityId;

        public IEnumerable<EnumItem> EnumItemsSource => _enumItemsSource;

        public IScheduleCalendarEntry RefreshLookUpRow
        {
            get { return _refreshLookUpRow; }
            private set { SetObject(ref _refreshLookUpRow, value); }
        }

        /// <summary>
        /// The row argument is not read: every row gets the single view loaded at construction.
        /// </summary>
        public DataView GetLookupValues(IScheduleCalendarEntry row)
        {
            return _lookupValues;
        }

        private void GetLookupValues()
        {
            // Each branch leaves _lookupValues set; a null table becomes an empty DataView through
            // GetLookupView.
            if (_columnType == DetailColumnDataType.ProjectPlanPersonnel)
            {
                DataTable dt = null;
                if (_dynamicBusinessPropertyId == Guid.Empty)
                {
                    dt = SearchManagerBC.ExecuteDedicatedSearch(DedicatedSearchType.ActiveEmployeePersonnel,
                        new SearchCriteria { _facilityId });
                }
                else
                {
                    dt = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>()
                        .GetEmployeeFirstAndLastNames(_dynamicBusinessPropertyId);
                }
                // NameColumns renames the first two columns to Value and Id, so this branch
                // exposes the same column names as the others.
                _lookupValues = GetLookupView(NameColumns(dt));
            }
            else if(_columnType == DetailColumnDataType.FacilityCodeList)
            {
                DataTable dt = null;
                if (_selectionListId !=Guid.Empty)
                {
                    dt = new DataTable();
                    dt.Columns.Add("Value", typeof(string));
                    dt.Columns.Add("Id", typeof(Guid));
                    var applicationSelectionListItems = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(_selectionListId).OrderBy(i => i.ItemOrder);
                    foreach (ApplicationSelectionListItem asli in applicationSelectionListItems)
                    {
                        dt.Rows.Add(asli.Value, asli.Id);
                    }
                }
                _lookupValues = GetLookupView(dt);
            }
            else if (_columnType == DetailColumnDataType.Class || _columnType == DetailColumnDataType.Size || _columnType == DetailColumnDataType.Jobsite)
            {
                // Each of the three column types matched above sets its own category in the
                // switch, so Undefined is only the starting value.
                var list =  ApplicationSelectionListCategoryType.Undefined;
                switch (_columnType)
                {
                    case DetailColumnDataType.Class:
                        list = ApplicationSelectionListCategoryType.ClassList;
                        break;
                    case DetailColumnDataType.Size:
                        list = ApplicationSelectionListCategoryType.SizeList;
                        break;
                    case DetailColumnDataType.Jobsite:
                        list = ApplicationSelectionListCategoryType.JobsiteList;
                        break;
                }

                var dt = new DataTable();
                dt.Columns.Add("Value", typeof(string));
                dt.Columns.Add("Id", typeof(Guid));
                var applicationSelectionListItems = ApplicationSelectionListItemManagerBC.GetApplicationSelectionListItemsByCategory(list, false).OrderBy(i => i.ItemOrder);
                foreach (ApplicationSelectionListItem asli in applicationSelectionListItems)
                {
                    dt.Rows.Add(asli.Value, asli.Id);
                }
                _lookupValues = GetLookupView(dt);
            }
            else if (_columnType == DetailColumnDataType.ElectricalPersonnel ||
                     _columnType == DetailColumnDataType.CadPersonnel)
            {
                // Get relevant skilltype for the redistribution of EE and Cad Work Types
                var role = ManagerBCMapper.Instance.GetManagerBC<ApplicationSelectionListCategoryManagerBC, ApplicationSelectionListCategory>().Get(
                    ApplicationSelectionListCategoryType.Skills);
                // First throws InvalidOperationException if the Skills category has no item of the
                // needed skill type.
                var skilltype = _columnType == DetailColumnDataType.CadPersonnel
                    ? role.ApplicationSelectionListItems.First(x =>
                        x.ApplicationSelectionListItemType == ApplicationSelectionListItemType.DrawCad_Skill)
                    : role.ApplicationSelectionListItems.First(x =>
                        x.ApplicationSelectionListItemType == ApplicationSelectionListItemType.DrawEE_Skill);
                var dt = ManagerBCMapper.Instance.GetManagerBC<QueryManagerBC, Query>()
                    .GetPersonnelBySkillType(skilltype.Id);
                // The id goes in column 0 and the name in column 1, which is why NameColumns is
                // called with valueIndex 1 and idIndex 0.
                dt.Rows.Add(Person.UnassignedId, "Unassigned");
                _lookupValues = GetLookupView(NameColumns(dt, 1, 0));
            }
            else
            {
                // The provider is asked only when the metadata lists a lookup for the property; a
                // result that is not a DataTable becomes null and so an empty view.
                _lookupValues = GetLookupView(Metadata.Instance.ContainsLookup(Property)
                    ? BusinessPropertyLookupValuesProvider.Instance.GetBusinessPropertyValues(Property) as DataTable
                    : null);
            }
        }

        private List<EnumItem> GetEnumItemsSource()
        {
            // Returns null for non-enum properties; otherwise it returns one item per enum value,
            // sorted by display text.
            var type = MetadataHelper.GetEnumType(Property);
            if(type != null)
            {
                return Enum.GetValues(type)
                    .Cast<Enum>()
                    .Select(e => new EnumItem(e, Property.DataType))
                    .OrderBy(ei => ei.DisplayText)
                    .ToList();
            }

            return null;
        }

        private void RefreshLookUpItemsSource(object calendarEntry)
        {
            // Anything other than a schedule calendar entry, null included, leaves
            // RefreshLookUpRow unchanged.
            if (calendarEntry is IScheduleCalendarEntry scheduleCalendarEntry)
            {
                GetLookupValues(scheduleCalendarEntry);
                RefreshLookUpRow = scheduleCalendarEntry;
            }
        }

        /// <summary>
        /// Renames columns by position, by default 0 to Value and 1 to Id; a null table passes
        /// through, and too few columns make the indexer throw.
        /// </summary>
        private static DataTable NameColumns(DataTable table, int valueIndex = 0, int idIndex = 1)
        {
            if (table != null)
            {
                table.Columns[valueIndex].ColumnName = "Value";
                table.Columns[idIndex].ColumnName = "Id";
            }
            return table;
        }

        private DataView GetLookupView(DataTable table)
        {
            // A null table gives a new DataView with no table rather than null, so callers always
            // receive a view.
            return table?.AsEnumerable().AsDataView() ?? new DataView();
        }
    }
}
