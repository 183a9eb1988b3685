// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1), as the projects shell's
// group, tract and structure screens (part 182) use it: a grid's total summaries worked out again,
// its group rows collapsed with their events and its master rows expanded; the columns found by
// name or field name; a column's conditional formatting menu, expression editor and filter mode
// flags; a grid view's grid; a tree list view's nodes, edit commit and collapse of all nodes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Data;

namespace DevExpress.Xpf.Grid
{
    /// <summary>How a column's filter lists values: by value, by display text or the default.</summary>
    public enum ColumnFilterMode
    {
        Default,
        Value,
        DisplayText
    }

    public class RowEventArgs : RoutedEventArgs
    {
        public RowEventArgs(int rowHandle, object row)
        {
            RowHandle = rowHandle;
            Row = row;
        }

        public int RowHandle { get; }

        public object Row { get; }
    }

    public delegate void RowEventHandler(object sender, RowEventArgs e);

    public partial class GridControl
    {
        private readonly Dictionary<GridSummaryItem, object> _totalSummaryValues = new Dictionary<GridSummaryItem, object>();
        private readonly HashSet<int> _expandedMasterRows = new HashSet<int>();

        public event RowEventHandler GroupRowExpanded;

        public event RowEventHandler GroupRowCollapsed;

        /// <summary>
        /// Works out each visible total summary again over the rows (sum, minimum, maximum, count,
        /// average, or the CustomSummary handlers for a custom one).
        /// </summary>
        public void UpdateTotalSummary()
        {
            _totalSummaryValues.Clear();
            foreach (var item in TotalSummary.Where(i => i.Visible))
            {
                _totalSummaryValues[item] = CalculateTotalSummary(item);
            }
        }

        /// <summary>A total summary's value as last worked out; null before UpdateTotalSummary.</summary>
        public object GetTotalSummaryValue(GridSummaryItem item)
        {
            return item != null && _totalSummaryValues.TryGetValue(item, out var value) ? value : null;
        }

        /// <summary>Collapses a group row and tells the handlers.</summary>
        public void CollapseGroupRow(int groupRowHandle)
        {
            if (_expandedGroups.Remove(groupRowHandle))
            {
                GroupRowCollapsed?.Invoke(this, new RowEventArgs(groupRowHandle, GetGroupRowValue(groupRowHandle)));
            }
        }

        /// <summary>Shows the detail rows of a master row.</summary>
        public void ExpandMasterRow(int rowHandle)
        {
            if (rowHandle >= 0 && rowHandle < VisibleRowCount)
            {
                _expandedMasterRows.Add(rowHandle);
            }
        }

        private object CalculateTotalSummary(GridSummaryItem item)
        {
            if (item.SummaryType == SummaryItemType.Custom)
            {
                return CalculateCustomSummary(item.FieldName);
            }

            if (item.SummaryType == SummaryItemType.Count)
            {
                return VisibleRowCount;
            }

            var column = Columns[item.FieldName];
            var values = Enumerable.Range(0, VisibleRowCount)
                .Select(rowHandle => column != null ? GetCellValue(rowHandle, column) : null)
                .Where(v => v != null && v != DBNull.Value)
                .ToList();
            var numbers = values.Select(v => Convert.ToDecimal(v, System.Globalization.CultureInfo.InvariantCulture)).ToList();
            switch (item.SummaryType)
            {
                case SummaryItemType.Sum:
                    return numbers.Sum();
                case SummaryItemType.Min:
                    return numbers.Count == 0 ? (object)null : numbers.Min();
                case SummaryItemType.Max:
                    return numbers.Count == 0 ? (object)null : numbers.Max();
                case SummaryItemType.Average:
                    return numbers.Count == 0 ? (object)null : numbers.Average();
                default:
                    return null;
            }
        }
    }

    public partial class GridColumnCollection
    {
        /// <summary>The column of that name; null where none is.</summary>
        public GridColumn GetColumnByName(string name) => this.FirstOrDefault(c => c.Name == name);

        /// <summary>The column bound to the field; null where none is.</summary>
        public GridColumn GetColumnByFieldName(string fieldName) => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    public partial class ColumnBase
    {
        /// <summary>Whether the column header's menu offers conditional formatting.</summary>
        public bool AllowConditionalFormattingMenu { get; set; }

        /// <summary>Whether an unbound column's expression can be edited from its header menu.</summary>
        public bool AllowUnboundExpressionEditor { get; set; }

        public ColumnFilterMode ColumnFilterMode { get; set; }
    }

    public abstract partial class GridViewBase
    {
        /// <summary>The grid the view shows.</summary>
        public GridControl Grid => DataControl as GridControl;
    }

    public partial class TreeListView
    {
        /// <summary>The top nodes of the tree.</summary>
        public List<TreeListNode> Nodes { get; } = new List<TreeListNode>();

        /// <summary>Ends the edit of the focused cell, writing the editor's value.</summary>
        public void CommitEditing()
        {
            CloseEditor();
        }

        /// <summary>Collapses every node of the tree.</summary>
        public void CollapseAllNodes()
        {
            Nodes.ForEach(n => n.CollapseAll());
            InvalidateMeasure();
        }
    }
}
