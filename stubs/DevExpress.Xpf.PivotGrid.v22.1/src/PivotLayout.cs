// Stand-in for DevExpress.Xpf.PivotGrid's cell layout (DevExpress.Xpf.PivotGrid.v22.1), as the
// projects screens' pricing pivot tables (part 182) read it: the grid's rows and columns built from
// its data source (a row for each group of the row area's field values, nested and expanded, then
// the grand total; a column for each data field under each group of the column area's values, then
// the grand totals), the focused cell, a cell's summary and fields, the fields of an area in their
// order, and the records behind a cell (the drill-down data source), read and written by field name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace DevExpress.Xpf.PivotGrid
{
    /// <summary>The grid's fields, also found by field name (null where none has that name).</summary>
    public class PivotGridFieldCollection : ObservableCollection<PivotGridField>
    {
        public PivotGridField this[string fieldName] => this.FirstOrDefault(f => f.FieldName == fieldName);
    }

    public partial class PivotGridField
    {
        private int _areaIndex = -1;

        /// <summary>The field's position in its area (-1 until placed: then after the area's others).</summary>
        public int AreaIndex
        {
            get { return _areaIndex; }
            set
            {
                if (_areaIndex != value)
                {
                    _areaIndex = value;
                    PivotGrid?.OnFieldAreaIndexChanged(this);
                }
            }
        }
    }

    /// <summary>A cell of the grid: its row, column and data fields (null on totals), its summary value and the records behind it.</summary>
    public class PivotCellBaseEventArgs : RoutedEventArgs
    {
        private readonly PivotGridControl _pivotGrid;
        private readonly PivotGridControl.PivotGroup _row;
        private readonly PivotGridControl.PivotGroup _column;

        internal PivotCellBaseEventArgs(PivotGridControl pivotGrid, int columnIndex, int rowIndex, PivotGridControl.PivotGroup row, PivotGridControl.PivotGroup column, PivotGridField dataField)
        {
            _pivotGrid = pivotGrid;
            _row = row;
            _column = column;
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
            DataField = dataField;
        }

        public int ColumnIndex { get; }

        public int RowIndex { get; }

        public PivotGridField DataField { get; }

        /// <summary>The innermost row field of the cell's row; null on the grand total row.</summary>
        public PivotGridField RowField => _row?.Field;

        /// <summary>The innermost column field of the cell's column; null on the grand total column.</summary>
        public PivotGridField ColumnField => _column?.Field;

        /// <summary>The data field's summary over the cell's records.</summary>
        public object Value => _pivotGrid.SummarizeCell(this);

        /// <summary>The value of a row or column field for this cell (null where the cell lies outside that field's groups).</summary>
        public object GetFieldValue(PivotGridField field)
        {
            object value;
            if (_row != null && _row.Values.TryGetValue(field, out value))
            {
                return value;
            }

            if (_column != null && _column.Values.TryGetValue(field, out value))
            {
                return value;
            }

            return null;
        }

        public PivotDrillDownDataSource CreateDrillDownDataSource() => _pivotGrid.CreateDrillDownDataSource(ColumnIndex, RowIndex);
    }

    public partial class PivotGridControl
    {
        public static readonly RoutedEvent FocusedCellChangedEvent =
            EventManager.RegisterRoutedEvent("FocusedCellChanged", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PivotGridControl));

        private List<PivotGroup> _rows;
        private List<PivotGroup> _columns;
        private List<PivotGridField> _dataFields;
        private System.Drawing.Point _focusedCell;

        /// <summary>The row or column groups: the values of the area's fields down to Field (null for the grand total) and their records.</summary>
        internal class PivotGroup
        {
            public PivotGridField Field { get; set; }

            public Dictionary<PivotGridField, object> Values { get; } = new Dictionary<PivotGridField, object>();

            public List<object> Records { get; } = new List<object>();
        }

        public event RoutedEventHandler FocusedCellChanged
        {
            add { AddHandler(FocusedCellChangedEvent, value); }
            remove { RemoveHandler(FocusedCellChangedEvent, value); }
        }

        /// <summary>The focused cell: X its column, Y its row.</summary>
        public System.Drawing.Point FocusedCell
        {
            get { return _focusedCell; }
            set
            {
                if (_focusedCell != value)
                {
                    _focusedCell = value;
                    RaiseEvent(new RoutedEventArgs(FocusedCellChangedEvent, this));
                }
            }
        }

        public int RowCount
        {
            get
            {
                EnsureLayout();
                return _rows.Count;
            }
        }

        public int ColumnCount
        {
            get
            {
                EnsureLayout();
                return _columns.Count * Math.Max(1, _dataFields.Count);
            }
        }

        /// <summary>The fields placed in an area, in their area order.</summary>
        public List<PivotGridField> GetFieldsByArea(FieldArea area)
        {
            return Fields.Where(f => f.Area == area && f.Visible)
                .Select((f, i) => new { Field = f, Order = f.AreaIndex < 0 ? int.MaxValue : f.AreaIndex, Position = i })
                .OrderBy(f => f.Order).ThenBy(f => f.Position)
                .Select(f => f.Field).ToList();
        }

        /// <summary>Expands every group: the layout is rebuilt from the data source with all groups open.</summary>
        public void ExpandAll()
        {
            _collapsedGroups.Clear();
            _rows = null;
        }

        /// <summary>Reads the data source again and rebuilds the layout.</summary>
        public void ReloadData()
        {
            _rows = null;
            InvalidateVisual();
            OnEndRefresh();
        }

        /// <summary>Recomputes the summaries from the records (edits made through a drill-down source show).</summary>
        public void RefreshData() => ReloadData();

        public PivotCellBaseEventArgs GetCellInfo(int columnIndex, int rowIndex)
        {
            EnsureLayout();
            if (rowIndex < 0 || rowIndex >= _rows.Count || columnIndex < 0 || columnIndex >= ColumnCount)
            {
                return null;
            }

            int dataCount = Math.Max(1, _dataFields.Count);
            var dataField = _dataFields.Count > 0 ? _dataFields[columnIndex % dataCount] : null;
            return new PivotCellBaseEventArgs(this, columnIndex, rowIndex, _rows[rowIndex], _columns[columnIndex / dataCount], dataField);
        }

        /// <summary>The records behind a cell: those of its row group that also fall in its column group.</summary>
        public PivotDrillDownDataSource CreateDrillDownDataSource(int columnIndex, int rowIndex)
        {
            EnsureLayout();
            if (rowIndex < 0 || rowIndex >= _rows.Count || columnIndex < 0 || columnIndex >= ColumnCount)
            {
                return null;
            }

            var column = _columns[columnIndex / Math.Max(1, _dataFields.Count)];
            var inColumn = new HashSet<object>(column.Records);
            return new PivotDrillDownDataSource(_rows[rowIndex].Records.Where(inColumn.Contains).ToList());
        }

        internal static object GetRecordValue(object record, string fieldName)
        {
            var property = TypeDescriptor.GetProperties(record)[fieldName ?? string.Empty];
            return property?.GetValue(record);
        }

        internal static object Summarize(PivotGridField field, PivotDrillDownDataSource records)
        {
            if (field == null || records == null)
            {
                return null;
            }

            var values = records.Cast<PivotDrillDownDataRow>().Select(r => r[field.FieldName]).Where(v => v != null).ToList();
            switch (field.SummaryType)
            {
                case DevExpress.Data.SummaryItemType.Count:
                    return values.Count;
                case DevExpress.Data.SummaryItemType.Min:
                    return values.Count == 0 ? null : values.Min();
                case DevExpress.Data.SummaryItemType.Max:
                    return values.Count == 0 ? null : values.Max();
                case DevExpress.Data.SummaryItemType.Average:
                    return values.Count == 0 ? null : ConvertBack(values.Average(v => Convert.ToDecimal(v)), values[0]);
                default:
                    return values.Count == 0 ? null : ConvertBack(values.Sum(v => Convert.ToDecimal(v)), values[0]);
            }
        }

        private static object ConvertBack(decimal value, object sample) => sample is decimal ? (object)value : Convert.ChangeType(value, sample.GetType());

        private void EnsureLayout()
        {
            if (_rows != null)
            {
                return;
            }

            var records = (DataSource as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
            _dataFields = GetFieldsByArea(FieldArea.DataArea);
            _rows = BuildGroups(GetFieldsByArea(FieldArea.RowArea), records);
            _columns = BuildGroups(GetFieldsByArea(FieldArea.ColumnArea), records);
        }

        /// <summary>Each group of the fields' values, nested (a group, then its inner groups, in sorted order), then the grand total.</summary>
        private List<PivotGroup> BuildGroups(List<PivotGridField> fields, List<object> records)
        {
            var groups = new List<PivotGroup>();
            AddGroups(groups, fields, 0, new PivotGroup(), records);
            var grandTotal = new PivotGroup();
            grandTotal.Records.AddRange(records);
            groups.Add(grandTotal);
            return groups;
        }

        private void AddGroups(List<PivotGroup> groups, List<PivotGridField> fields, int level, PivotGroup parent, List<object> records)
        {
            if (level >= fields.Count)
            {
                return;
            }

            var field = fields[level];
            var byValue = records.GroupBy(r => GetRecordValue(r, field.FieldName)).ToList();
            byValue.Sort((a, b) => CompareFieldValues(field, a.Key, b.Key));
            foreach (var values in byValue)
            {
                var group = new PivotGroup { Field = field };
                foreach (var pair in parent.Values)
                {
                    group.Values[pair.Key] = pair.Value;
                }

                group.Values[field] = values.Key;
                group.Records.AddRange(values);
                groups.Add(group);
                if (!IsCollapsed(group))
                {
                    AddGroups(groups, fields, level + 1, group, group.Records);
                }
            }
        }
    }

    /// <summary>A record behind a pivot grid cell, read and written by field name.</summary>
    public class PivotDrillDownDataRow
    {
        public PivotDrillDownDataRow(PivotDrillDownDataSource dataSource, int index, object listSourceRow)
        {
            DataSource = dataSource;
            Index = index;
            ListSourceRow = listSourceRow;
        }

        public PivotDrillDownDataSource DataSource { get; }

        public int Index { get; }

        /// <summary>The data source's record itself.</summary>
        public object ListSourceRow { get; }

        public object this[string fieldName]
        {
            get { return PivotGridControl.GetRecordValue(ListSourceRow, fieldName); }
            set { TypeDescriptor.GetProperties(ListSourceRow)[fieldName]?.SetValue(ListSourceRow, value); }
        }

        public object this[PivotGridField field]
        {
            get { return this[field.FieldName]; }
            set { this[field.FieldName] = value; }
        }
    }

    public partial class PivotDrillDownDataSource : IEnumerable
    {
        private readonly List<object> _records;

        public PivotDrillDownDataSource(IList<object> records)
        {
            _records = new List<object>(records ?? new List<object>());
        }

        public int RowCount => _records.Count;

        public PivotDrillDownDataRow this[int index] => new PivotDrillDownDataRow(this, index, _records[index]);

        /// <summary>Writes a record's value: columnIndex counts the record's properties in their declared order.</summary>
        public void SetValue(int rowIndex, int columnIndex, object value)
        {
            var record = _records[rowIndex];
            TypeDescriptor.GetProperties(record)[columnIndex].SetValue(record, value);
        }

        public void SetValue(int rowIndex, string fieldName, object value) => this[rowIndex][fieldName] = value;

        public object GetValue(int rowIndex, string fieldName) => this[rowIndex][fieldName];

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < _records.Count; i++)
            {
                yield return this[i];
            }
        }
    }
}
