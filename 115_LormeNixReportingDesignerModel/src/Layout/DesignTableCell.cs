/*
 * Presents one report table cell on the design canvas, keeping its children in a DesignItems
 * collection built over the underlying cell's report items. Position and size are never stored:
 * each getter walks the parent row's cells, adding up their column spans to find where this cell
 * starts, then reads widths from the table's columns and the height from the row. The ColumnSpan
 * setter and EnsureLargeEnough use the same walk. Widening or narrowing a span deletes or inserts
 * neighbouring cells in the row. Growing the cell widens its columns or raises its row, then asks
 * the table's visual ancestor to grow to fit. Children added to the cell are passed up to the
 * parent row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    [Serializable]
    public class DesignTableCell : VisualDesignItem
    {
        #region fields

        /// <summary>
        /// The wrapped report cell; ColumnSpan and ColumnIndex read and write its fields directly,
        /// and ToXml writes its ColSpan.
        /// </summary>
        private TableCell _rdlTableCell;
        /// <summary>
        /// Wraps _rdlTableCell.ReportItems; its CollectionChanged event drives
        /// CellChildrenCollectionChanged.
        /// </summary>
        private DesignItems _designItems;

        #endregion

        #region ctor

        /// <summary>
        /// Creates a new DesignTableCell.
        /// </summary>
        /// <param name="parent">this should be the containing DesignTableRow</param>
        /// <param name="rdlTableCell"></param>
        internal DesignTableCell(BaseDesignItem parent, TableCell rdlTableCell)
            : base(parent, rdlTableCell)
        {
            _rdlTableCell = rdlTableCell;
            // Gives DesignItems a non-null collection to wrap, and stores the new empty container
            // on the report cell so both refer to the same one.
            if (_rdlTableCell.ReportItems == null)
                _rdlTableCell.ReportItems = CreateRDLReportItems();
            _designItems = new DesignItems(this, _rdlTableCell.ReportItems);
            _designItems.CollectionChanged += CellChildrenCollectionChanged;
            IsNavigable = false;
        }
        #endregion

        #region properties

        /// <summary>
        /// A cell location is determined by its parent row. We cannot cache the
        /// left without cards. Hence let the calculation always happen.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                // Starts from the parent's offset and adds the width of every column taken by the
                // cells before this one.
                double parentLeft = CalculateParentOffsetLeft();
                ObservableItem table;
                DesignTableRow row = DesignParent as DesignTableRow;
                if (row != null && TryFindAncestor(typeof(DesignTable), out table))
                {
                    ObservableCollection<Facade.DesignTableColumn> columns = ((DesignTable)table).Columns;
                    int cellIndex = row.DesignTableCells.IndexOf(this);
                    // Example: earlier cells A (span 2) and B (span 1), column widths 10, 20, 30,
                    // 40; A adds 10+20 and B adds 30, so the result is parentLeft + 60. Both loops
                    // stop at the last column, so spans that run too far cannot index past it.
                    for (int i = 0, columnIndex = 0; i < cellIndex && columnIndex < columns.Count; i++)
                    {
                        DesignTableCell cell = row.DesignTableCells[i];
                        for (int span = 0; span < cell.ColumnSpan && columnIndex < columns.Count; columnIndex++, span++)
                        {
                            parentLeft += columns[columnIndex].Width.LayoutValue;
                        }
                    }
                }
                return parentLeft;
            }
            // Assignments are ignored; the left edge is always worked out from the row and
            // columns.
            set
            {
            }
        }


        /// <summary>
        /// A cell location is determined by its parent row.
        /// We cannot cache the Top without cards. Hence let the calculation always happen.
        /// The Top is always the parents top. Cells are aligned one below each other.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                // Every cell in a row shares the row's top edge, so no column walk is needed.
                return CalculateParentOffsetTop();
            }
            set
            {
            }
        }

        /// <summary>
        /// A cell width is the sum of its columns (taking the column span into account).
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                double width = 0f;
                ObservableItem table;
                DesignTableRow row = DesignParent as DesignTableRow;
                if (row != null && TryFindAncestor(typeof(DesignTable), out table))
                {
                    ObservableCollection<Facade.DesignTableColumn> columns = ((DesignTable)table).Columns;
                    // local index cannot be used, as there might be merged cells
                    // find the correct columnn index
                    int cellIndex = row.DesignTableCells.IndexOf(this);
                    int columnIndex = 0;
                    for (int i = 0; i < cellIndex && columnIndex < columns.Count; i++)
                    {
                        DesignTableCell cell = row.DesignTableCells[i];
                        // After this loop, columnIndex is the first column this cell covers.
                        columnIndex += cell.ColumnSpan;
                    }
                    // If the earlier cells' spans already reach the last column, the width stays
                    // 0.
                    if (columnIndex < columns.Count)
                    {
                        // Clamps the span to the table. Example: 4 columns, start index 3, span 3
                        // gives limit 4, so only column 3 is summed.
                        int limit = Math.Min(columnIndex + ColumnSpan, columns.Count);
                        for (; columnIndex < limit; columnIndex++)
                        {
                            width += columns[columnIndex].CanvasWidth;
                        }
                    }
                }
                return width;
            }
            set
            {
            }
        }

        /// <summary>
        /// A cell height is the same size as its parent
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get
            {
                double height = 0f;
                DesignTableRow row = DesignParent as DesignTableRow;
                if (row != null)
                {
                    // Stays 0 when the parent is not a row.
                    height = row.CanvasHeight;
                }
                return height;
            }
            set
            {
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public DesignItems DesignItems
        {
            get { return _designItems; }
        }

        [Expandable(ExpansionMode.VisibleOnly)]
        public int ColumnSpan
        {
            get { return _rdlTableCell.ColSpan; }
            set
            {
                ObservableItem table = null;
                ObservableItem row = null;
                // A span of zero or less, or a cell outside a table row, is ignored with no change
                // or event.
                if (value > 0 && TryFindAncestor(typeof(DesignTable), out table) && TryFindAncestor(typeof(DesignTableRow), out row))
                {
                    DesignTable designTable = (DesignTable)table;
                    DesignTableRow designRow = (DesignTableRow)row;
                    int myRowIndex = 0;
                    int myColumnIndex = 0;
                    // Walks the cells before this one. When it stops, myRowIndex is this cell's
                    // position in the row and myColumnIndex is its first column.
                    while (myColumnIndex < designTable.Columns.Count && (designRow.DesignTableCells[myRowIndex] != this))
                    {
                        DesignTableCell cell = designRow.DesignTableCells[myRowIndex++];
                        myColumnIndex += cell.ColumnSpan;
                    }
                    if (myColumnIndex < designTable.Columns.Count)
                    {
                        int remainingColumns = designTable.Columns.Count - myColumnIndex;
                        // Clamps the requested span to the columns left. Example: 5 columns, start
                        // 3, value 4 gives remaining 2, so newSpan is 2.
                        int newSpan = Math.Min(value, remainingColumns);
                        if (_rdlTableCell.ColSpan != newSpan)
                        {
                            int oldSpan = _rdlTableCell.ColSpan;
                            _rdlTableCell.ColSpan = newSpan;
                            // Widening removes the cells now covered, newSpan − oldSpan of them,
                            // just after this cell; narrowing inserts that many fresh cells.
                            // Example: span 1→3 deletes 2 cells starting at position + 1. The new
                            // span is stored before the row is changed.
                            if (oldSpan < newSpan)
                                designRow.DeleteCells(myRowIndex + 1, newSpan - oldSpan);
                            else
                                designRow.InsertNewCells(myRowIndex + 1, oldSpan - newSpan);
                            OnPropertyChanged("ColumnSpan");
                            // Lets the table lay out again after cells were added or removed.
                            designTable.OnLayoutChanged();
                        }
                    }
                }
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public int ColumnIndex
        {
            // Passes the stored value straight through; nothing in this class computes it.
            get { return _rdlTableCell.ColumnIndex; }
            set
            {
                _rdlTableCell.ColumnIndex = value;
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            // Localized display name taken from resources.
            get { return ReportingResourceHelper.GetResourceString("DesignerModel_DesignTableCell_DesignName"); }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // Depends only on whether the child collection is populated.
            get { return _designItems.IsPopulated; }
        }


        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                // A cell with no children falls back to the base list.
                if (_designItems.Count > 0)
                {
                    List<VisualDesignItem> list = new List<VisualDesignItem>();
                    foreach (LayoutDesignItem item in _designItems)
                        list.Add(item);
                    return list;
                }
                return base.VisualChildren;
            }

        }

        #endregion

        #region methods

        /// <summary>
        /// Ensures that the minimum dimensions of the DesignTableCell are large enough to
        /// encompass the specified child coordinates and extents. This fires the
        /// LayoutChanged event of the enclosing DesignTable if the containing columns
        /// or rows have to be enlarged.
        /// </summary>
        /// <param name="offsetX">The X coordinate of the child's left edge, relative to the left
        /// edge of the DesignTableCell</param>
        /// <param name="offsetY">The Y coordinate of the child's top edge, relative to the top
        /// edge of the DesignTableCell</param>
        /// <param name="minExtentX">The minimum width required by the child</param>
        /// <param name="minExtentY">The minimum height required by the child</param>
        internal override void EnsureLargeEnough(double offsetX, double offsetY, double minExtentX, double minExtentY)
        {
            ObservableItem item;
            // The cell must sit in a row inside a table; the casts below take both lookups as
            // having succeeded.
            TryFindAncestor(typeof(DesignTable), out item);
            DesignTable designTable = (DesignTable)item;
            TryFindAncestor(typeof(DesignTableRow), out item);
            DesignTableRow designRow = (DesignTableRow)item;
            bool layoutChanged = false;

            int myRowIndex = 0;
            int myColumnIndex = 0;
            // Same walk as in the ColumnSpan setter: find this cell's position and first column.
            while (myColumnIndex < designTable.Columns.Count)
            {
                Facade.DesignTableColumn column = designTable.Columns[myColumnIndex];
                DesignTableCell cell = designRow.DesignTableCells[myRowIndex];
                if (cell == this)
                    break;
                myColumnIndex += cell.ColumnSpan;
                myRowIndex++;
            }

            if (myColumnIndex < designTable.Columns.Count)
            {
                double extentX = 0;
                // Clamps the span so a span past the last column only counts the columns that
                // exist.
                int span = Math.Min(ColumnSpan, designTable.Columns.Count - myColumnIndex);
                for (int i = 0; i < span; i++)
                {
                    extentX += designTable.Columns[myColumnIndex + i].Width.LayoutValue;
                }
                if (extentX < offsetX + minExtentX)
                {
                    // Spreads the shortfall evenly over the spanned columns. Example: span 2,
                    // widths 30+20=50, offsetX 10, minExtentX 60: need 70, so each column gains
                    // 10.
                    double moreWidth = (offsetX + minExtentX - extentX) / span;
                    for (int i = 0; i < span; i++)
                    {
                        designTable.Columns[myColumnIndex + i].CanvasWidth += moreWidth;
                    }
                    layoutChanged = true;
                }
            }

            // Only the row height is compared, because all cells in a row share it. The vertical
            // offset is added to the required height.
            if (designRow.CanvasHeight < offsetY + minExtentY)
            {
                // The row is set to exactly the required height, not padded.
                designRow.CanvasHeight = offsetY + minExtentY;
                layoutChanged = true;
            }

            if (layoutChanged)
            {
                // Passes the growth upward: the nearest visual ancestor is asked to fit the
                // table's new bounds, given relative to that ancestor's own position. This can
                // repeat further up the tree.
                designTable.TryFindAncestor(typeof(VisualDesignItem), out item);
                if (item != null)
                {
                    VisualDesignItem parent = (VisualDesignItem)item;
                    parent.EnsureLargeEnough(designTable.CanvasLeft - parent.CanvasLeft,
                                             designTable.CanvasTop - parent.CanvasTop,
                                             designTable.CanvasWidth,
                                             designTable.CanvasHeight);
                }
            }
        }

        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("TableCell");
            // ColSpan is written with 1 given as its default value.
            RdlPersistenceHelper.Serialize(writer, "ColSpan", _rdlTableCell.ColSpan, 1);
            // Child report items are written inside the TableCell element.
            RdlPersistenceHelper.Serialize(writer, _designItems);
            writer.WriteEndElement();
        }

        private void CellChildrenCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Reset are handled, and removals are not forwarded. For Reset, NewItems
            // is normally null, so the list stays empty and nothing is passed on.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset)
            {
                List<VisualDesignItem> list = new List<VisualDesignItem>();
                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        // Children that are not visual items are skipped.
                        var visualItem = item as VisualDesignItem;
                        if (visualItem != null) list.Add(visualItem);
                    }
                }
                if (list.Count > 0)
                {
                    var row = DesignParent as DesignTableRow;
                    // A cell outside a row keeps its added children to itself.
                    if (row != null) row.OnVisualItemsAdded(list);
                }
            }
        }

        /// <summary>
        /// Changes only the stored span and raises ColumnSpan. Unlike the public setter, it does
        /// not clamp to the column count, insert or delete cells, or tell the table its layout
        /// changed. Values of zero or less, and the current value, are ignored.
        /// </summary>
        internal void InternalSetColumnSpan(int columnSpan)
        {
            if (columnSpan > 0 && columnSpan != _rdlTableCell.ColSpan)
            {
                _rdlTableCell.ColSpan = columnSpan;
                OnPropertyChanged("ColumnSpan");
            }
        }

        #endregion
    }
}
