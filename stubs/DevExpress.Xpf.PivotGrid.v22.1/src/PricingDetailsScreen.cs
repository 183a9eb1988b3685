// Stand-in for more of DevExpress.Xpf.PivotGrid (DevExpress.Xpf.PivotGrid.v22.1), as the simple
// projects shell's pricing details table (part 156) uses it: a field's visibility and width, the
// custom summary of a data cell (CustomSummary: the handler's CustomValue is the cell's value), the
// events raised when a field moves in its area or is shown or hidden, when a group is collapsed or
// expanded and when the grid has read its data again (EndRefresh), collapsing every group and the
// collapsed groups saved to and restored from a stream, and the best-fit widths of an area's fields.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using DevExpress.Data;

namespace DevExpress.Xpf.PivotGrid.Internal
{
    // The namespace of the real grid's cell presenters; the screens import it with the grid's own.
    internal static class NamespaceHolder
    {
    }
}

namespace DevExpress.Xpf.PivotGrid
{
    public class PivotFieldEventArgs : RoutedEventArgs
    {
        public PivotFieldEventArgs(PivotGridField field)
        {
            Field = field;
        }

        public PivotGridField Field { get; }
    }

    public class PivotFieldValueEventArgs : PivotFieldEventArgs
    {
        public PivotFieldValueEventArgs(PivotGridField field, object value, bool isCollapsed) : base(field)
        {
            Value = value;
            IsCollapsed = isCollapsed;
        }

        public object Value { get; }

        public bool IsCollapsed { get; }
    }

    /// <summary>The summaries of a data field over a cell's records.</summary>
    public class PivotSummaryValue
    {
        private readonly List<object> _values;
        private readonly PivotGridField _field;

        public PivotSummaryValue(PivotGridField field, PivotDrillDownDataSource records)
        {
            _field = field;
            _values = records == null || field == null
                ? new List<object>()
                : records.Cast<PivotDrillDownDataRow>().Select(r => r[field.FieldName]).Where(v => v != null).ToList();
        }

        public int Count => _values.Count;

        public object Sum => _values.Count == 0 ? null : ConvertBack(_values.Sum(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture)));

        public object Average => _values.Count == 0 ? null : ConvertBack(_values.Average(v => Convert.ToDecimal(v, CultureInfo.InvariantCulture)));

        public object Min => _values.Count == 0 ? null : _values.Min();

        public object Max => _values.Count == 0 ? null : _values.Max();

        /// <summary>The summary of the field's own summary type (a custom one sums).</summary>
        public object Summary
        {
            get
            {
                switch (_field?.SummaryType)
                {
                    case SummaryItemType.Count:
                        return Count;
                    case SummaryItemType.Min:
                        return Min;
                    case SummaryItemType.Max:
                        return Max;
                    case SummaryItemType.Average:
                        return Average;
                    default:
                        return Sum;
                }
            }
        }

        private object ConvertBack(decimal value)
        {
            var sample = _values[0];
            return sample is decimal ? (object)value : Convert.ChangeType(value, sample.GetType(), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A data cell whose field's summary type is Custom: the handler sets CustomValue.</summary>
    public class PivotCustomSummaryEventArgs : EventArgs
    {
        private readonly PivotCellBaseEventArgs _cell;

        public PivotCustomSummaryEventArgs(PivotCellBaseEventArgs cell, PivotSummaryValue summaryValue)
        {
            _cell = cell;
            SummaryValue = summaryValue;
        }

        public PivotGridField DataField => _cell.DataField;

        /// <summary>Null on the grand total row.</summary>
        public PivotGridField RowField => _cell.RowField;

        /// <summary>Null on the grand total column.</summary>
        public PivotGridField ColumnField => _cell.ColumnField;

        public PivotSummaryValue SummaryValue { get; }

        /// <summary>The cell's value; null until a handler sets it.</summary>
        public object CustomValue { get; set; }

        public object GetFieldValue(PivotGridField field) => _cell.GetFieldValue(field);

        public PivotDrillDownDataSource CreateDrillDownDataSource() => _cell.CreateDrillDownDataSource();
    }

    public delegate void PivotFieldEventHandler(object sender, PivotFieldEventArgs e);

    public delegate void PivotFieldValueEventHandler(object sender, PivotFieldValueEventArgs e);

    public delegate void PivotCustomSummaryEventHandler(object sender, PivotCustomSummaryEventArgs e);

    public partial class PivotGridField
    {
        public static readonly DependencyProperty VisibleProperty =
            DependencyProperty.Register("Visible", typeof(bool), typeof(PivotGridField), new PropertyMetadata(true, OnVisibleChanged));

        /// <summary>Hidden fields take no place in their area.</summary>
        public bool Visible
        {
            get { return (bool)GetValue(VisibleProperty); }
            set { SetValue(VisibleProperty, value); }
        }

        /// <summary>The field's column width (set by BestFit).</summary>
        public double Width { get; set; } = 100d;

        /// <summary>The grid whose Fields hold this field.</summary>
        internal PivotGridControl PivotGrid { get; set; }

        private static void OnVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var field = (PivotGridField)d;
            field.PivotGrid?.OnFieldVisibleChanged(field);
        }
    }

    public partial class PivotGridControl
    {
        public static readonly RoutedEvent EndRefreshEvent =
            EventManager.RegisterRoutedEvent("EndRefresh", RoutingStrategy.Direct, typeof(RoutedEventHandler), typeof(PivotGridControl));

        private readonly HashSet<string> _collapsedGroups = new HashSet<string>();

        public PivotGridControl()
        {
            Fields.CollectionChanged += OnFieldsCollectionChanged;
        }

        public event PivotCustomSummaryEventHandler CustomSummary;

        public event PivotFieldEventHandler FieldAreaIndexChanged;

        public event PivotFieldEventHandler FieldVisibleChanged;

        public event PivotFieldValueEventHandler FieldValueCollapsed;

        public event PivotFieldValueEventHandler FieldValueExpanded;

        /// <summary>Raised when the grid has read its data again (ReloadData, RefreshData).</summary>
        public event RoutedEventHandler EndRefresh
        {
            add { AddHandler(EndRefreshEvent, value); }
            remove { RemoveHandler(EndRefreshEvent, value); }
        }

        /// <summary>Collapses every row and column group that has inner groups.</summary>
        public void CollapseAll()
        {
            ExpandAll();
            EnsureLayout();
            foreach (var group in _rows.Concat(_columns))
            {
                if (HasInnerFields(group))
                {
                    _collapsedGroups.Add(GetGroupKey(group));
                }
            }

            _rows = null;
        }

        /// <summary>Collapses the group of a row (or column) area whose outer field values are given.</summary>
        public void CollapseValue(bool isColumn, object[] values) => ChangeValueExpanded(isColumn, values, false);

        public void ExpandValue(bool isColumn, object[] values) => ChangeValueExpanded(isColumn, values, true);

        /// <summary>Writes the collapsed groups (their fields' values) as XML.</summary>
        public void SaveCollapsedStateToStream(Stream stream)
        {
            var root = new XElement("CollapsedState", _collapsedGroups.OrderBy(k => k, StringComparer.Ordinal).Select(k => new XElement("Group", k)));
            root.Save(stream);
        }

        /// <summary>Collapses the groups a saved state names and expands the others.</summary>
        public void RestoreCollapsedStateFromStream(Stream stream)
        {
            var root = XElement.Load(stream);
            _collapsedGroups.Clear();
            foreach (var group in root.Elements("Group"))
            {
                _collapsedGroups.Add(group.Value);
            }

            _rows = null;
        }

        /// <summary>Sizes each visible field of an area to its widest caption, value or (with dataCells) data cell text.</summary>
        public void BestFit(FieldArea area, bool fieldValues, bool dataCells)
        {
            EnsureLayout();
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            foreach (var field in GetFieldsByArea(area))
            {
                var texts = new List<string> { field.Caption ?? field.FieldName ?? string.Empty };
                if (fieldValues)
                {
                    texts.AddRange(_rows.Concat(_columns)
                        .Where(g => g.Values.ContainsKey(field))
                        .Select(g => Convert.ToString(g.Values[field], CultureInfo.CurrentCulture) ?? string.Empty));
                }

                if (dataCells && area == FieldArea.DataArea)
                {
                    int dataIndex = _dataFields.IndexOf(field);
                    for (int column = dataIndex; dataIndex >= 0 && column < ColumnCount; column += Math.Max(1, _dataFields.Count))
                    {
                        for (int row = 0; row < _rows.Count; row++)
                        {
                            texts.Add(Convert.ToString(GetCellInfo(column, row)?.Value, CultureInfo.CurrentCulture) ?? string.Empty);
                        }
                    }
                }

                field.Width = texts.Max(t => MeasureText(t, typeface)) + Padding.Left + Padding.Right + 8d;
            }
        }

        internal object SummarizeCell(PivotCellBaseEventArgs cell)
        {
            var field = cell.DataField;
            var records = cell.CreateDrillDownDataSource();
            if (field != null && field.SummaryType == SummaryItemType.Custom && CustomSummary != null)
            {
                var args = new PivotCustomSummaryEventArgs(cell, new PivotSummaryValue(field, records));
                CustomSummary(this, args);
                return args.CustomValue;
            }

            return Summarize(field, records);
        }

        internal void OnFieldAreaIndexChanged(PivotGridField field)
        {
            _rows = null;
            FieldAreaIndexChanged?.Invoke(this, new PivotFieldEventArgs(field));
        }

        internal void OnFieldVisibleChanged(PivotGridField field)
        {
            _rows = null;
            FieldVisibleChanged?.Invoke(this, new PivotFieldEventArgs(field));
        }

        private void OnEndRefresh()
        {
            RaiseEvent(new RoutedEventArgs(EndRefreshEvent, this));
        }

        private void OnFieldsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (PivotGridField field in e.OldItems)
                {
                    field.PivotGrid = null;
                }
            }

            if (e.NewItems != null)
            {
                foreach (PivotGridField field in e.NewItems)
                {
                    field.PivotGrid = this;
                }
            }

            _rows = null;
        }

        private void ChangeValueExpanded(bool isColumn, object[] values, bool expanded)
        {
            var fields = GetFieldsByArea(isColumn ? FieldArea.ColumnArea : FieldArea.RowArea);
            if (values == null || values.Length == 0 || values.Length >= fields.Count)
            {
                return;
            }

            var group = new PivotGroup { Field = fields[values.Length - 1] };
            for (int i = 0; i < values.Length; i++)
            {
                group.Values[fields[i]] = values[i];
            }

            var key = GetGroupKey(group);
            bool changed = expanded ? _collapsedGroups.Remove(key) : _collapsedGroups.Add(key);
            if (!changed)
            {
                return;
            }

            _rows = null;
            var args = new PivotFieldValueEventArgs(group.Field, values[values.Length - 1], !expanded);
            (expanded ? FieldValueExpanded : FieldValueCollapsed)?.Invoke(this, args);
        }

        private bool IsCollapsed(PivotGroup group) => _collapsedGroups.Count > 0 && _collapsedGroups.Contains(GetGroupKey(group));

        private bool HasInnerFields(PivotGroup group)
        {
            if (group.Field == null)
            {
                return false;
            }

            var fields = GetFieldsByArea(group.Field.Area);
            return fields.IndexOf(group.Field) < fields.Count - 1;
        }

        /// <summary>The group's area and its fields' values, outermost first.</summary>
        private string GetGroupKey(PivotGroup group)
        {
            var fields = GetFieldsByArea(group.Field.Area);
            var parts = fields.Where(f => group.Values.ContainsKey(f))
                .Select(f => f.FieldName + "=" + Convert.ToString(group.Values[f], CultureInfo.InvariantCulture));
            return group.Field.Area + ":" + string.Join("|", parts);
        }

        private double MeasureText(string text, Typeface typeface)
        {
            var formatted = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, FontSize, Brushes.Black, 1d);
            return formatted.WidthIncludingTrailingWhitespace;
        }
    }
}
