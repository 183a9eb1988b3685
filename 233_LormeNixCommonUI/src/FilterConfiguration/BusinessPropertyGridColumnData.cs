/*
 * Describes one editable grid column backed by a DataTable column, and sets up its value binding
 * path, its cell-enabled converter and its look-up items source converter. The constructor builds
 * all of this once. Afterwards only RefreshLookUpRow changes. It is set when a look-up editor
 * opens, and the items-source multi-binding reads it, so that binding receives a new input.
 */
using Prism.Commands;
using LormeNix.Common.BusinessEntities;
using LormeNix.Common.BusinessManagers.FilterConfiguration;
using LormeNix.Common.UI.FilterConfiguration.Converters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LormeNix.Common.UI.FilterConfiguration
{
    public class BusinessPropertyGridColumnData : BusinessPropertyGridColumnDataBase
    {
        private readonly DataColumn _column;
        private readonly DataColumnPropertyInfo _propertyInfo;
        private readonly List<EnumItem> _enumItemsSource;

        private DataRow _refreshLookUpRow;

        public BusinessPropertyGridColumnData(BusinessPropertyMetadata property, DataColumn column)
            : base(property)
        {
            // The column must be assigned before GetEnumItemsSource runs, because that method
            // reads the column's DataType; Property is already set by the base constructor.
            _column = column ?? throw new ArgumentNullException(nameof(column));

            _propertyInfo = DataTableUtilities.GetDataColumnPropertyInfo(column);
            _enumItemsSource = GetEnumItemsSource();

            LookUpOpeningCommand = new DelegateCommand<object>(RefreshLookUpItemsSource);
            LookUpOpeningCommandParameter = "{Binding RowData.Row.Row}";
            // The path indexes the row by column name; for a column named Amount it becomes
            // RowData.Row.[Amount].
            CellValueBindingPath = $"RowData.Row.[{_column.ColumnName}]";

            CellEnabledConverter = new EditableGadgetCellEnabledConverter();
            CellEnabledConverterBindings.Add(("DataContext", "{RelativeSource Mode=FindAncestor, AncestorType=dxg:GridControl}"));
            CellEnabledConverterBindings.Add(("RowData.Row.Row", null));
            CellEnabledConverterBindings.Add(("Column.Tag", null)); // NOTE: assumes Gadget Column Tags will contain BusinessPropertyGridColumnData instance

            LookUpItemsSourceConverter = new EditableBusinessPropertyToAvailableValuesConverter();
            LookUpItemsSourceBindings.Add(("RowData.Row.Row", null));
            LookUpItemsSourceBindings.Add(("Column.Tag", null)); // NOTE: assumes Gadget Column Tags will contain BusinessPropertyGridColumnData instance
            // This third input lets a change of RefreshLookUpRow reach the converter; its value is
            // the row whose look-up was opened last.
            LookUpItemsSourceBindings.Add(("Column.Tag.RefreshLookUpRow", null));
        }

        public DataColumn Column { get { return _column; } }

        public IEnumerable<EnumItem> EnumItemsSource { get { return _enumItemsSource; } }

        public DataColumnPropertyInfo PropertyInfo { get { return _propertyInfo; } }

        public DataRow RefreshLookUpRow
        {
            get { return _refreshLookUpRow; }
            private set { SetObject(ref _refreshLookUpRow, value); }
        }

        /// <summary>
        /// Returns null when the property has no enum type. Otherwise it builds one item per enum
        /// value, each created with the column's data type, sorted by display text.
        /// </summary>
        private List<EnumItem> GetEnumItemsSource()
        {
            var enumType = MetadataHelper.GetEnumType(Property);
            if (enumType != null)
            {
                return Enum.GetValues(enumType)
                    .Cast<Enum>()
                    .Select(e => new EnumItem(e, _column.DataType))
                    .OrderBy(ei => ei.DisplayText)
                    .ToList();
            }

            return null;
        }

        /// <summary>
        /// Any parameter that is not a DataRow, including null, is ignored. Look-up values are
        /// fetched for the row and column first, and only then is the row assigned.
        /// </summary>
        private void RefreshLookUpItemsSource(object dataRow)
        {
            if (dataRow is DataRow row)
            {
                _propertyInfo.GetLookupValues(row, Column);
                RefreshLookUpRow = row;
            }
        }
    }
}
