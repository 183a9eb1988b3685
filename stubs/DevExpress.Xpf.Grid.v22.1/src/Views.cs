// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1): the options of table and tree
// list views, their visible columns, hit testing and filter text; the grid's data updates, current
// item, groups of rows (a group row's handle is negative: -1 for the first group), summaries, cell
// display text and a layout saved to and restored from a stream as XML of its columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Core.Serialization;

namespace DevExpress.Xpf.Grid
{
    public enum AutoGenerateColumnsMode
    {
        None,
        AddNew,
        KeepOld,
        RemoveOld,
    }

    public enum GridViewNavigationStyle
    {
        Cell,
        Row,
        None,
    }

    public abstract partial class DataViewBase
    {
        public static readonly DependencyProperty VisibleColumnsProperty =
            DependencyProperty.Register("VisibleColumns", typeof(IList<ColumnBase>), typeof(DataViewBase), new PropertyMetadata(null));

        /// <summary>The grid's shown columns in their order.</summary>
        public IList<ColumnBase> VisibleColumns
        {
            get { return (IList<ColumnBase>)GetValue(VisibleColumnsProperty) ?? new List<ColumnBase>(); }
        }

        internal void UpdateVisibleColumns(IEnumerable<ColumnBase> columns)
        {
            SetValue(VisibleColumnsProperty, columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex).ToList());
        }

        public bool AllowColumnMoving { get; set; } = true;

        public bool AllowEditing { get; set; } = true;

        public bool AllowSorting { get; set; } = true;

        public bool ShowTotalSummary { get; set; }

        public GridViewNavigationStyle NavigationStyle { get; set; }

        /// <summary>The items of the context menu of a row's cells.</summary>
        public Collection<object> RowCellMenuCustomizations { get; } = new Collection<object>();

        /// <summary>The value of the focused row in the focused column.</summary>
        public object CurrentCellValue => FocusedColumn == null ? null : DataControl?.GetCellValue(FocusedRowHandle, FocusedColumn);

        public event CustomFilterDisplayTextEventHandler CustomFilterDisplayText;

        public event UnboundExpressionEditorEventHandler UnboundExpressionEditorCreated;

        public bool IsRowSelected(int rowHandle) => DataControl != null && DataControl.GetSelectedRowHandles().Contains(rowHandle);

        /// <summary>The text a filter shows, after the handlers of CustomFilterDisplayText changed it.</summary>
        public string GetFilterDisplayText(CriteriaOperator filter)
        {
            var args = new CustomFilterDisplayTextEventArgs(filter);
            CustomFilterDisplayText?.Invoke(this, args);
            return Convert.ToString(args.Value, CultureInfo.CurrentCulture);
        }

        /// <summary>Opens the expression editor of an unbound column; the handlers set it up.</summary>
        public void ShowUnboundExpressionEditor(ColumnBase column)
        {
            var args = new UnboundExpressionEditorEventArgs(column);
            args.AutoCompleteExpressionEditorControl.Expression = column.UnboundExpression ?? string.Empty;
            UnboundExpressionEditorCreated?.Invoke(this, args);
        }

        /// <summary>The element that shows a cell; null where the view has not shown it.</summary>
        public FrameworkElement GetCellElementByRowHandleAndColumn(int rowHandle, ColumnBase column) => null;

        /// <summary>The element that shows a row; null where the view has not shown it.</summary>
        public FrameworkElement GetRowElementByRowHandle(int rowHandle) => null;

        /// <summary>The row of the element a point lies on: the row data an element of a row carries.</summary>
        protected int RowHandleAt(DependencyObject element, out FrameworkElement rowElement)
        {
            rowElement = null;
            for (var current = element; current != null; current = current is Visual ? VisualTreeHelper.GetParent(current) : LogicalTreeHelper.GetParent(current))
            {
                var data = RowData.GetRowData(current);
                if (data?.RowHandle != null)
                {
                    rowElement = current as FrameworkElement;
                    return data.RowHandle.Value;
                }
            }

            return int.MinValue;
        }
    }

    public abstract partial class GridViewBase
    {
        /// <summary>The grid's shown columns in their order, as grid columns.</summary>
        public new IList<GridColumn> VisibleColumns
        {
            get { return base.VisibleColumns.OfType<GridColumn>().ToList(); }
        }

        public bool AllowGrouping { get; set; } = true;

        public bool ShowGroupPanel { get; set; } = true;

        public bool AutoWidth { get; set; }

    }

    public partial class TableView
    {
        public TableViewHitInfo CalcHitInfo(DependencyObject element)
        {
            int rowHandle = RowHandleAt(element, out var rowElement);
            var hitTest = rowHandle == int.MinValue ? TableViewHitTest.DataArea : rowHandle < 0 ? TableViewHitTest.GroupRow : TableViewHitTest.Row;
            return new TableViewHitInfo(hitTest, rowHandle, rowElement);
        }
    }

    public partial class TreeListView
    {
        public TreeListViewHitInfo CalcHitInfo(DependencyObject element)
        {
            int rowHandle = RowHandleAt(element, out var rowElement);
            return new TreeListViewHitInfo(rowHandle == int.MinValue ? TreeListViewHitTest.DataArea : TreeListViewHitTest.Row, rowHandle, rowElement);
        }
    }

    public abstract partial class DataControlBase
    {
        public static readonly DependencyProperty CurrentItemProperty =
            DependencyProperty.Register("CurrentItem", typeof(object), typeof(DataControlBase), new PropertyMetadata(null));

        public object CurrentItem
        {
            get { return GetValue(CurrentItemProperty); }
            set { SetValue(CurrentItemProperty, value); }
        }

        public string FilterString { get; set; }

        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }

        /// <summary>Raised when ItemsSource changes.</summary>
        public event ItemsSourceChangedEventHandler ItemsSourceChanged;

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            if (e.Property == ItemsSourceProperty)
            {
                ItemsSourceChanged?.Invoke(this, new ItemsSourceChangedEventArgs(e.OldValue, e.NewValue));
            }
        }
    }

    public partial class GridControl
    {
        /// <summary>The value of the view's focused cell.</summary>
        public object CurrentCellValue => View?.CurrentCellValue;

        private readonly HashSet<int> _expandedGroups = new HashSet<int>();
        private int _dataUpdateCount;
        private int _selectionCount;

        public GridControl()
        {
            Columns.CollectionChanged += OnColumnsChanged;
        }

        public GridSummaryItemCollection TotalSummary { get; } = new GridSummaryItemCollection();

        public GridSummaryItemCollection GroupSummary { get; } = new GridSummaryItemCollection();

        public bool IsGrouped => Columns.Any(c => c.GroupIndex >= 0);

        public bool IsDataUpdating => _dataUpdateCount > 0;

        public bool IsSelectionUpdating => _selectionCount > 0;

        public void BeginDataUpdate() => _dataUpdateCount++;

        /// <summary>Ends a data update; the last one refreshes the rows.</summary>
        public void EndDataUpdate()
        {
            if (_dataUpdateCount > 0 && --_dataUpdateCount == 0)
            {
                RefreshData();
            }
        }

        public void BeginSelection() => _selectionCount++;

        public void EndSelection() => _selectionCount = Math.Max(0, _selectionCount - 1);

        /// <summary>Reads the rows again: the view's visible columns are renewed.</summary>
        public void RefreshData()
        {
            View?.UpdateVisibleColumns(Columns);
        }

        public int GetRowHandleByVisibleIndex(int visibleIndex) => visibleIndex;

        public int GetListIndexByRowHandle(int rowHandle) => rowHandle;

        public bool IsGroupRowHandle(int rowHandle) => rowHandle < 0;

        public bool IsValidRowHandle(int rowHandle) => rowHandle >= 0 ? rowHandle < VisibleRowCount : -rowHandle - 1 < Groups().Count;

        /// <summary>The level of a row: 0 for a group row, and for a data row the number of grouping columns.</summary>
        public int GetRowLevelByRowHandle(int rowHandle) => rowHandle < 0 ? 0 : Columns.Count(c => c.GroupIndex >= 0);

        public int GetChildRowCount(int groupRowHandle) => Group(groupRowHandle).Value.Count;

        public int GetChildRowHandle(int groupRowHandle, int childIndex) => Group(groupRowHandle).Value[childIndex];

        public object GetGroupRowValue(int groupRowHandle) => Group(groupRowHandle).Key;

        public bool IsGroupRowExpanded(int groupRowHandle) => _expandedGroups.Contains(groupRowHandle);

        public void ExpandGroupRow(int groupRowHandle)
        {
            if (IsValidRowHandle(groupRowHandle) && groupRowHandle < 0 && _expandedGroups.Add(groupRowHandle))
            {
                GroupRowExpanded?.Invoke(this, new RowEventArgs(groupRowHandle, GetGroupRowValue(groupRowHandle)));
            }
        }

        public void CollapseAllGroups() => _expandedGroups.Clear();

        /// <summary>A cell's value as text: an unbound column's value where it has no field.</summary>
        public string GetCellDisplayText(int rowHandle, ColumnBase column)
        {
            var value = string.IsNullOrEmpty(column.FieldName) ? GetUnboundValue(rowHandle, column) : GetCellValue(rowHandle, column);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Writes the layout of the columns (each property that DXSerializer.AllowProperty allows)
        /// as XML.
        /// </summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var root = new XElement("Layout", new XAttribute("name", "$GridControl"));
            foreach (var column in Columns)
            {
                var element = new XElement("Column", new XAttribute("Name", column.Name ?? string.Empty), new XAttribute("FieldName", column.FieldName ?? string.Empty));
                foreach (var property in LayoutProperties)
                {
                    if (DXSerializer.IsPropertyAllowed(this, property))
                    {
                        element.Add(new XAttribute(property.Name, Convert.ToString(column.GetValue(property), CultureInfo.InvariantCulture)));
                    }
                }

                element.Add(new XAttribute("GroupIndex", column.GroupIndex.ToString(CultureInfo.InvariantCulture)));
                root.Add(element);
            }

            root.Save(stream);
        }

        /// <summary>Reads a layout written by SaveLayoutToStream back into the columns of the same names.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var root = XElement.Load(stream);
            foreach (var element in root.Elements("Column"))
            {
                var column = Columns.FirstOrDefault(c => (c.Name ?? string.Empty) == (string)element.Attribute("Name") && (c.FieldName ?? string.Empty) == (string)element.Attribute("FieldName"));
                if (column == null)
                {
                    continue;
                }

                foreach (var property in LayoutProperties)
                {
                    var attribute = element.Attribute(property.Name);
                    if (attribute != null && DXSerializer.IsPropertyAllowed(this, property))
                    {
                        column.SetValue(property, ParseLayoutValue(property.PropertyType, attribute.Value));
                    }
                }

                column.GroupIndex = (int?)element.Attribute("GroupIndex") ?? column.GroupIndex;
            }

            DXSerializer.RaiseEndDeserializing(this);
            RefreshData();
        }

        private static readonly DependencyProperty[] LayoutProperties =
        {
            BaseColumn.VisibleProperty, BaseColumn.VisibleIndexProperty, BaseColumn.WidthProperty, ColumnBase.SortIndexProperty, ColumnBase.SortOrderProperty,
        };

        private static object ParseLayoutValue(Type type, string text)
        {
            if (type == typeof(GridColumnWidth))
            {
                return new GridColumnWidth(double.Parse(text.Split(' ').Last(), CultureInfo.InvariantCulture));
            }

            return type.IsEnum ? Enum.Parse(type, text) : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var column in Columns)
            {
                column.Owner = this;
            }
            RefreshData();
        }

        /// <summary>The rows grouped by the values of the first grouping column, in order of first appearance.</summary>
        private List<KeyValuePair<object, List<int>>> Groups()
        {
            var column = Columns.Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).FirstOrDefault();
            var groups = new List<KeyValuePair<object, List<int>>>();
            if (column == null)
            {
                return groups;
            }

            for (int i = 0; i < VisibleRowCount; i++)
            {
                var value = GetCellValue(i, column);
                var group = groups.FirstOrDefault(g => Equals(g.Key, value));
                if (group.Value == null)
                {
                    group = new KeyValuePair<object, List<int>>(value, new List<int>());
                    groups.Add(group);
                }

                group.Value.Add(i);
            }

            return groups;
        }

        private KeyValuePair<object, List<int>> Group(int groupRowHandle)
        {
            var groups = Groups();
            int index = -groupRowHandle - 1;
            if (groupRowHandle >= 0 || index >= groups.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(groupRowHandle));
            }

            return groups[index];
        }
    }

    public partial class GridColumn
    {
        public override string ToString() => Name ?? FieldName;
    }
}
