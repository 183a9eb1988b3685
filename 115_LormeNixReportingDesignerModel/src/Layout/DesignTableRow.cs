/*
 * Wraps one table row of the report engine's object model as an editable design item, and keeps
 * that row in step with the table's logical columns. The constructor first writes default children
 * into the engine row wherever they are missing: height, minimum-space expressions, visibility,
 * precalculated values and cells. It then wraps each one, so no design wrapper ever holds null.
 * Canvas geometry is derived from the ancestor table and from sibling rows, and only the bottom
 * edge can be dragged. Height edits, whether from the property or from a drag, make the ancestor
 * table lay out again. Column operations (insert, delete, duplicate, swap) change cell spans or
 * add and remove cells, then renumber ColumnIndex and raise a VisualChildren change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Helper;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    /// <summary>
    /// Represents a designable %TableRow item within a report. When constructed from an existing 
    /// ReportEngine object, the passed object will not be accessed or modified.
    /// </summary>
    [Serializable]
    public class DesignTableRow : VisualDesignItem
    {
        /// <summary>
        /// The engine row being wrapped. The constructor writes default children into it, and
        /// RepairMissingTableCellsCollection assigns it a new TableCells collection.
        /// </summary>
        private TableRow                    _rdlTableRow;
        private DesignRSize                 _height;
        private DesignVisibility            _visibility;
        private DesignTableCells            _designTableCells;
        private DesignPrecalculatedValues   _beforePrecalcValues;
        private DesignPrecalculatedValues   _afterPrecalcValues;
        private DesignExpression            _minSpaceOnPage;
        private DesignExpression            _minSpaceInColumn;
        /// <summary>
        /// Editor-only state that starts at -1. Changes to it are raised through
        /// OnNonDesignPropertyChanged instead of as design changes.
        /// </summary>
        private int                         _editorBackgroundBrushIndex = -1;
        /// <summary>
        /// Initializes a new instance of the <see cref="DesignTableRow"/> class.
        /// </summary>
        /// <param name="parent">The parent of this instance.</param>
        /// <param name="rdlTableRow">The ReportEngine object to use to construct this instance.</param>
        internal DesignTableRow(BaseDesignItem parent, TableRow rdlTableRow) : base(parent, rdlTableRow)
        {
            UsesEditor = true;
            _rdlTableRow = rdlTableRow;
            // Each optional engine child is created on demand before it is wrapped, so every
            // Design* wrapper below receives a non-null object.
            if (_rdlTableRow.Height == null)
            {
                _rdlTableRow.Height = CreateRDLRSize(RelativeTo.Height);
            }
            _height = new DesignRSize(this, _rdlTableRow.Height);
            // Any height change, from the property grid or a drag, reaches
            // OnHeightPropertyChanged, which asks the ancestor table to lay out again.
            _height.PropertyChanged += OnHeightPropertyChanged;
            if (_rdlTableRow.MinimumSpaceOnPage == null)
            {
                _rdlTableRow.MinimumSpaceOnPage = CreateRDLExpression(ExpressionType.ReportUnit);
            }
            _minSpaceOnPage = new DesignExpression(this, _rdlTableRow.MinimumSpaceOnPage);
            if (_rdlTableRow.MinimumSpaceInColumn == null)
            {
                _rdlTableRow.MinimumSpaceInColumn = CreateRDLExpression(ExpressionType.ReportUnit);
            }
            _minSpaceInColumn = new DesignExpression(this, _rdlTableRow.MinimumSpaceInColumn);
            if (_rdlTableRow.Visibility == null)
            {
                _rdlTableRow.Visibility = CreateRDLVisibility();
            }
            _visibility = new DesignVisibility(this, _rdlTableRow.Visibility);
            if (_rdlTableRow.BeforePrecalcValues == null)
            {
                _rdlTableRow.BeforePrecalcValues = CreateRDLPrecalculatedValues();
            }
            // The string passed here matches the name of the property that exposes this
            // collection, BeforeRowPrecalcValues.
            _beforePrecalcValues = new DesignPrecalculatedValues(this, _rdlTableRow.BeforePrecalcValues, "BeforeRowPrecalcValues");
            if (_rdlTableRow.AfterPrecalcValues == null)
            {
                _rdlTableRow.AfterPrecalcValues = CreateRDLPrecalculatedValues();
            }
            _afterPrecalcValues = new DesignPrecalculatedValues(this, _rdlTableRow.AfterPrecalcValues, "AfterRowPrecalcValues");
            if (_rdlTableRow.TableCells == null)
            {
                // A row without a cell collection gets one textbox cell per column of the engine's
                // parent table. The repair throws DesignItemCreationException when no such table
                // exists, and that aborts construction.
                RepairMissingTableCellsCollection();
            }
            _designTableCells = new DesignTableCells(this, _rdlTableRow.TableCells);
            // Cells inserted later by column operations report their visual children through
            // CellsCollectionChanged.
            _designTableCells.CollectionChanged += CellsCollectionChanged;
        }
        #region Design Model Properties

        /// <summary>
        /// Gets or sets the distance between the <see cref="DesignTableRow"/>'s left edge and the <see cref="DesignTable"/>'s left edge.
        /// </summary>
        /// <value>The distance between the <see cref="DesignTableRow"/>'s left edge and the <see cref="DesignTable"/>'s left edge.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                // The left position is derived from the parent, so the setter ignores assignments.
                return CalculateParentOffsetLeft();
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the distance between the <see cref="DesignTableRow"/>'s top edge and the <see cref="DesignTable"/>'s top edge.
        /// </summary>
        /// <value>The distance between the <see cref="DesignTableRow"/>'s top edge and the <see cref="DesignTable"/>'s top edge.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                // The top is the parent offset plus the heights of all earlier rows in the same
                // part. For example, with earlier rows of 20 and 30 the row sits at offset + 50.
                // Outside a part, or when the row is not found (IndexOf gives -1), no rows are
                // added.
                double offset = CalculateParentOffsetTop();

                DesignTablePart part = DesignParent as DesignTablePart;
                if (part != null)
                {
                    ObservableCollection<DesignTableRow> tableRows = part.TableRows;
                    int rowIndex = tableRows.IndexOf(this);
                    for (int i = 0; i < rowIndex; i++)
                    {
                        offset += tableRows[i].CanvasHeight;
                    }
                }

                return offset;
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the horizontal distance between the left and right edges of the <see cref="DesignTableRow"/>.
        /// </summary>
        /// <value>The horizontal distance between the left and right edges of the <see cref="DesignTableRow"/>.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                // A row always spans the full width of its ancestor table. Without a table the
                // width is 0.
                double width = 0;
                DesignTable table;
                if (this.TryFindAncestor(out table))
                {
                    width = table.CanvasWidth;
                }
                return width;
            }
            set { }
        }

        /// <summary>
        /// Gets the height of this <see cref="DesignTableRow"/>.
        /// </summary>
        [Category("DesignerModel_CategoryName_Layout")]
        [CategoryPriority(10)]
        [Description("DesignerModel_DesignTableRow_Description_Height")]
        [Priority(0)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignRSize Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Gets or sets the vertical distance between the top and bottom edges of this <see cref="DesignTableRow"/>.
        /// </summary>
        /// <value>The vertical distance between the top and bottom edges of this <see cref="DesignTableRow"/>.</value>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get { return _height.LayoutValue; }
            set
            {
                // Negative values clamp to 0, so setting -5 stores 0. The table relayout is
                // triggered only when the stored value actually changes.
                var newValue = Math.Max(value, 0);
                if (_height.LayoutValue != newValue)
                {
                    _height.LayoutValue = newValue;
                    DesignTable table;
                    if (this.TryFindAncestor(out table)) table.OnLayoutChanged();
                }
            }
        }

        /// <summary>
        /// Gets the minimum distance from the bottom of this <see cref="DesignTableRow"/> to the bottom
        /// of the space on the page that holds the <see cref="DesignTableRow"/>/> when the rendering engine 
        /// is determining whether to send this <see cref="DesignTableRow"/> to the next page or render it in 
        /// the current page.
        /// </summary>
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignTableRow_Description_MinSpaceOnPage")]
        [Priority(10)]
        [Hint("DesignerModel_Hint_MinSpaceOnPage")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression MinSpaceOnPage
        {
            get { return _minSpaceOnPage; }
        }
        
        /// <summary>
        /// Gets the minimum distance from the bottom of this <see cref="DesignTableRow"/> to the bottom
        /// of the column that holds the <see cref="DesignTableRow"/>/> when the rendering engine 
        /// is determining whether to start a new page of whether to send this <see cref="DesignTableRow"/> 
        /// to the next page or render it in the current page.
        /// </summary>
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignTableRow_Description_MinSpaceInColumn")]
        [Priority(12)]
        [Hint("DesignerModel_Hint_MinSpaceOnPage")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression MinSpaceInColumn
        {
            get { return _minSpaceInColumn; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public int EditorBackgroundBrushIndex
        {
            get { return _editorBackgroundBrushIndex; }
            set
            {
                if(value != _editorBackgroundBrushIndex)
                {
                    _editorBackgroundBrushIndex = value;
                    OnNonDesignPropertyChanged("EditorBackgroundBrushIndex");
                }
            }
        }

        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                // Cells contribute their own visual children, flattened into one list. A row with
                // no cells falls back to the base implementation.
                if (_designTableCells.Count > 0)
                {
                    var visualItems = new List<VisualDesignItem>();
                    foreach (var cell in _designTableCells)
                    {
                        visualItems.AddRange(cell.VisualChildren);
                    }
                    return visualItems;
                }

                return base.VisualChildren;
            }
        }

        /// <summary>
        /// Gets the visibility settings of this <see cref="DesignTableRow"/>.
        /// </summary>
        [Expandable(ExpansionMode.ExpandedOnly)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignVisibility Visibility
        {
            get { return _visibility; }
        }

        /// <summary>
        /// Gets the cells of this <see cref="DesignTableRow"/>.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignTableCell> DesignTableCells
        {
            // Returns the same collection instance as DesignItems.
            get { return _designTableCells; }
        }

        /// <summary>
        /// Gets the cells of this <see cref="DesignTableRow"/>.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignTableCell> DesignItems
        {
            get { return _designTableCells; }
        }

        /// <summary>
        /// Gets the display name of this <see cref="DesignTableRow"/>, depending on the table part that holds it.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get
            {
                // Picks the label key from the row's position. Inside a group, a part that is not
                // the group header counts as its footer. Outside a group, the table header and
                // footer get their own keys. Details rows, or rows without a part, keep the
                // generic key.
                string resourceKey = "DesignerModel_DesignTableRow_DesignName";
                DesignTablePart part;
                if (this.TryFindAncestor(out part))
                {
                    DesignTableGroup group = part.DesignParent as DesignTableGroup;
                    if (group != null)
                    {
                        if (ReferenceEquals(group.Header, part))
                        {
                            resourceKey = "DesignerModel_DesignGroupHeaderRow_DesignName";
                        }
                        else
                        {
                            resourceKey = "DesignerModel_DesignGroupFooterRow_DesignName";
                        }
                    }
                    else
                    {
                        DesignTable table;
                        if (this.TryFindAncestor(out table))
                        {
                            if (ReferenceEquals(part, table.Header))
                            {
                                resourceKey = "DesignerModel_DesignTableHeaderRow_DesignName";
                            }
                            else if (ReferenceEquals(part, table.Footer))
                            {
                                resourceKey = "DesignerModel_DesignTableFooterRow_DesignName";
                            }
                        }
                    }
                }
                return ReportingResourceHelper.GetResourceString(resourceKey);
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            // The row counts as populated if either its height or its cell collection is
            // populated. Visibility, the minimum-space expressions and the precalculated values
            // are not considered.
            get { return _height.IsPopulated || _designTableCells.IsPopulated; }
        }

        #endregion

        #region Precalculated Values Properties

        /// <summary>
        /// Gets a <see cref="ObservableCollection{DesignPrecalculatedValue}"/> which defines the precalculated values available
        /// before this <see cref="DesignTableRow"/> is rendered.
        /// </summary>
        [Priority(10)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [CategoryPriority(20)]
        [Description("DesignerModel_DesignTableRow_Description_BeforeRowPrecalcValues")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        public DesignPrecalculatedValues BeforeRowPrecalcValues
        {
            get { return _beforePrecalcValues; }
        }

        /// <summary>
        /// Gets a <see cref="ObservableCollection{DesignPrecalculatedValue}"/> which defines the precalculated values available  
        /// after this <see cref="DesignTableRow"/> is rendered.
        /// </summary>
        [Priority(11)]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_DataRegion")]
        [Description("DesignerModel_DesignTableRow_Description_AfterRowPrecalcValues")]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        [Comparable(ExpansionMode.NotVisible)]
        public DesignPrecalculatedValues AfterRowPrecalcValues
        {
            get { return _afterPrecalcValues; }
        }

        #endregion

        #region Base Class Overrides

        #region Report Design Graphical Editor

        #region Property Mapping

        /// <summary>
        /// Returns <c>true</c> if the parent <see cref="DesignTableRow"/> instance supports horizontal position manipulation, <c>false</c> otherwise.
        /// </summary>
        public override bool CanMoveX
        {
            get 
            {
                DesignTable table;
                // Moving a row is allowed only when it has an ancestor table and that table allows
                // the move.
                return this.TryFindAncestor(out table) && table.CanMoveX;
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the parent <see cref="DesignTableRow"/> instance supports vertical position manipulation, <c>false</c> otherwise.
        /// </summary>
        public override bool CanMoveY
        {
            get 
            {
                DesignTable table;
                return this.TryFindAncestor(out table) && table.CanMoveY;
            }
        }

        /// <summary>
        /// Returns <c>true</c> if the parent <see cref="DesignTableRow"/> instance supports resizing its top edge legally
        /// within its parent's boundary, <c>false</c> otherwise.
        /// </summary>
        public override bool CanResizeNorth
        {
            // Only the bottom edge can be resized. Top, left and right are fixed by the table.
            get { return false; }
        }

        /// <summary>
        /// Returns <c>true</c> if the parent <see cref="DesignTableRow"/> instance supports resizing its right edge legally
        /// within its parent's boundary, <c>false</c> otherwise.
        /// </summary>
        public override bool CanResizeEast
        {
            get { return false; }
        }

        /// <summary>
        /// Returns <c>true</c> if the parent <see cref="DesignTableRow"/> instance supports resizing its bottom edge legally
        /// within its parent's boundary, <c>false</c> otherwise.
        /// </summary>
        public override bool CanResizeSouth
        {
            // An expression-valued height has no fixed size to drag, so the south handle is
            // disabled for it.
            get { return !_height.IsExpression; }
        }

        /// <summary>
        /// Returns <c>true</c> if the parent <see cref="DesignTableRow"/> instance supports resizing its left edge legally
        /// within its parent's boundary, <c>false</c> otherwise.
        /// </summary>
        public override bool CanResizeWest
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the height used when resizing this <see cref="DesignTableRow"/>.
        /// </summary>
        public override DesignRSize ResizeHeight
        {
            get { return _height; }
        }
        #endregion

        #region Helper Mapping

        /// <summary>
        /// Gets to the <see cref="LayoutDesignItem"/> parent object associated with this <see cref="DesignTableRow"/> instance.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public LayoutDesignItem ParentTable
        {
            get
            {
                DesignTable table;
                // Returns null when the row is not inside a DesignTable.
                return this.TryFindAncestor(out table) ? (LayoutDesignItem) table : null;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Serializes this <see cref="DesignTableRow"/> object into the specified <see cref="XmlWriter"/>.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> to serialize the object into.</param>
        internal override void ToXml(XmlWriter writer)
        {
            // Elements are written in a fixed order: height, visibility, the two minimum-space
            // expressions, the before/after precalculated values, then the cells. The XML names
            // for the precalculated values (BeforeRowPrecalculatedValues) differ from the property
            // names.
            writer.WriteStartElement("TableRow");
            RdlPersistenceHelper.Serialize(writer, "Height", _height);
            RdlPersistenceHelper.Serialize(writer, _visibility);
            RdlPersistenceHelper.Serialize(writer, "MinimumSpaceOnPage", _minSpaceOnPage);
            RdlPersistenceHelper.Serialize(writer, "MinimumSpaceInColumn", _minSpaceInColumn);
            RdlPersistenceHelper.SerializeCollection(writer, "BeforeRowPrecalculatedValues", _beforePrecalcValues);
            RdlPersistenceHelper.SerializeCollection(writer, "AfterRowPrecalculatedValues", _afterPrecalcValues);
            _designTableCells.ToXml(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Called when the searcher searches this design item.
        /// </summary>
        /// <param name="searcher">The source of the search request.</param>
        internal override void PerformSearch(BaseSearcher searcher)
        {
            searcher.Search(this, "Height", Height);
            searcher.Search(this, "MinSpaceOnPage", MinSpaceOnPage);
            searcher.Search(this, "MinSpaceInColumn", MinSpaceInColumn);
            searcher.Search(this, "Hidden", Visibility.Hidden);
            // Precalculated values are searched only when populated. Both the name and the
            // expression of each value are reported under the property name.
            if (BeforeRowPrecalcValues.IsPopulated)
            {
                foreach (DesignPrecalculatedValue item in BeforeRowPrecalcValues)
                {
                    searcher.Search(this, "BeforeRowPrecalcValues", item.ValueName);
                    searcher.Search(this, "BeforeRowPrecalcValues", item.ValueExpression);
                }
            }
            if (AfterRowPrecalcValues.IsPopulated)
            {
                foreach (DesignPrecalculatedValue item in AfterRowPrecalcValues)
                {
                    searcher.Search(this, "AfterRowPrecalcValues", item.ValueName);
                    searcher.Search(this, "AfterRowPrecalcValues", item.ValueExpression);
                }
            }
            base.PerformSearch(searcher);
        }

        /// <summary>
        /// Removes this <see cref="DesignTableRow"/> from its <see cref="DesignReport"/> hierarchy together with the items in its cells.
        /// </summary>
        public override void Delete()
        {
            // The table is the part's parent, or, when the part belongs to a group, the group's
            // parent.
            DesignTablePart parentPart = DesignParent as DesignTablePart;
            DesignTableGroup grandparentGroup = parentPart.DesignParent as DesignTableGroup;
            DesignTable parentTable = (grandparentGroup == null ? parentPart.DesignParent : grandparentGroup.DesignParent) as DesignTable;
            
            // Contained items are deleted before the row is removed from its part's TableRows.
            InternalDelete();
            
            int index = parentPart.TableRows.IndexOf(this);
            if (index >= 0)
            {
                parentPart.TableRows.RemoveAt(index);
                // The VisualChildren change goes to whichever object owns the part: the table or
                // the group.
                if (grandparentGroup == null)
                {
                    parentTable.OnPropertyChanged("VisualChildren");
                }
                else
                {
                    grandparentGroup.OnPropertyChanged("VisualChildren");
                }
            }

            // The table lays out again even when the row was not found in the part.
            parentTable.OnLayoutChanged();
        }

        /// <summary>
        /// Returns a value indicating if a specified property will affect the drag manipulators.
        /// </summary>
        /// <param name="propertyName">The control to test.</param>
        /// <returns><c>true</c> if the specified property affects the drag manipulators, <c>false</c> otherwise.</returns>
        public override bool AffectsManipulationProperties(string propertyName)
        {
            // Height edits move the bottom drag handle, so they are reported as
            // manipulation-affecting.
            return propertyName == "Height" || base.AffectsManipulationProperties(propertyName);
        }
        #endregion

        /// <summary>
        /// Retrieves the current value of all canvas properties which need to be refreshed when a refresh is needed.
        /// </summary>
        protected override void RefreshVisualSizeProperties()
        {
            base.RefreshVisualSizeProperties();
            // Height is refreshed after the base properties, since the row's canvas height comes
            // from it.
            Height.Refresh();
        }
        /// <summary>
        /// Converts the RDL points to another <see cref="RSizeUnit"/>.
        /// </summary>
        /// <param name="convertOptions">The settings to use while converting.</param>
        /// <param name="context">The context for the design change operation.</param>
        protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
        {
            base.ConvertSizeProperties(convertOptions, context);
            ConvertSizeProperty(Height, convertOptions, context);
        }

        public override List<BaseDesignItem> GetComparisonChildren()
        {
            // Precalculated values are listed first, then the base class's comparison children.
            var children = new List<BaseDesignItem>();
            children.AddRange(BeforeRowPrecalcValues);
            children.AddRange(AfterRowPrecalcValues);

            children.AddRange(base.GetComparisonChildren());
            return children;
        }

        internal void InternalDelete()
        {
            // Deletes this item, then every layout item in every cell. The cells themselves stay
            // in the row's collection here.
            base.Delete();
            foreach (DesignTableCell cell in _designTableCells)
            {
                foreach (LayoutDesignItem designItem in cell.DesignItems)
                {
                    designItem.Delete();
                }
            }
        }

        public void ReplaceDeletedCell(DesignTableCell cell)
        {
            // The removed cell's span is refilled with one-column textbox cells at the same
            // position, so the row still covers the same columns. For example, a span of 3 is
            // replaced by three new cells.
            int index = DesignTableCells.IndexOf(cell);
            if (index >= 0)
            {
                int colSpan = cell.ColumnSpan;
                _designTableCells.RemoveAt(index);
                cell.Delete();

                InsertNewCells(index, colSpan);
                OnPropertyChanged("VisualChildren");
            }
        }

        internal void DeleteCells(int startIndex, int count)
        {
            // Removes cells from startIndex until count logical columns are consumed. If the last
            // removed cell reaches past them, its leftover columns are refilled with new
            // single-column cells. Example: spans 1 and 3 with count 2 removes both and inserts 2
            // new cells at startIndex. The cells from startIndex must cover count columns, or the
            // indexer runs past the end and throws.
            int removedColspan = 0;
            while(count > 0)
            {
                DesignTableCell cell = _designTableCells[startIndex];
                if(cell.ColumnSpan > count)
                {
                    removedColspan = cell.ColumnSpan - count;
                    count = 0;
                }
                else
                {
                    count -= cell.ColumnSpan;
                }

                _designTableCells.RemoveAt(startIndex);
                cell.Delete();
            }

            if (removedColspan > 0)
            {
                InsertNewCells(startIndex, removedColspan);
            }
        }

        public int GetPreviouslySelectedRowCount()
        {
            // Counts selected rows in this part that come before this row, then adds selected rows
            // from other parts. In a group footer it adds footers of later groups and this group's
            // header. In any group part it adds footers of earlier groups, the table header and
            // the details. A table footer adds the header and details. The table header and
            // details count only their own earlier rows.
            int selectedRowCount = 0;
            DesignTablePart part = DesignParent as DesignTablePart;
            if(part != null)
            {
                foreach(DesignTableRow tableRow in part.TableRows)
                {
                    if (ReferenceEquals(this, tableRow)) break;
                    if (tableRow.IsSelected) selectedRowCount++;
                }
                DesignTableGroup group = part.DesignParent as DesignTableGroup;
                if(group != null)
                {
                    DesignTable table = group.DesignParent as DesignTable;
                    int groupIndex = table.Groups.IndexOf(group);
                    int groupCount = table.Groups.Count;
                    if (ReferenceEquals(part, group.Footer))
                    {
                        // Need to count up stuff that would be deleted after this group header but before highest numbered group footer
                        for (int i = groupIndex + 1; i < groupCount; i++)
                        {
                            selectedRowCount += GetSelectedRowCount(table.Groups[i].Footer);
                        }
                        selectedRowCount += GetSelectedRowCount(group.Header);
                    }
                    for (int i = 0; i < groupIndex; i++)
                    {
                        selectedRowCount += GetSelectedRowCount(table.Groups[i].Footer);
                    }
                    selectedRowCount += GetSelectedRowCount(table.Header);
                    selectedRowCount += GetSelectedRowCount(table.Details);
                }
                else
                {
                    DesignTable table = part.DesignParent as DesignTable;
                    if(ReferenceEquals(part, table.Footer))
                    {
                        selectedRowCount += GetSelectedRowCount(table.Header);
                        selectedRowCount += GetSelectedRowCount(table.Details);
                    }
                }
            }
            
            return selectedRowCount;
        }

        #region Private Methods

        internal void InsertNewCells(int insertAt, int count)
        {
            // Template for a one-column cell holding an empty textbox. The placeholder takes the
            // generated textbox name.
            const string rdlFormat = @"<TableCell>
            <ColumnSpan>1</ColumnSpan>
            <ReportItems>
               <Textbox Name=""{0}"">
                  <Value/>
               </Textbox>
            </ReportItems>
         </TableCell>";
            string defaultName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_DefaultName");
            LayoutItemNames itemNames = GetDesignReport().DesignItemNames;
            while (count > 0)
            {
                // Each cell gets a fresh name from the report's name registry. insertAt advances
                // so new cells keep their order; insertAt 2 with count 3 fills positions 2, 3 and
                // 4.
                string tableCellName = itemNames.GenerateName(defaultName, false);
                XmlNode rdlCell = CreateRDLFragment(string.Format(rdlFormat, tableCellName));
                TableCell tableCell = new TableCell(GetOwnerReport(), Link, rdlCell, insertAt);
                DesignTableCell cell = new DesignTableCell(this, tableCell);
                _designTableCells.Insert(insertAt, cell);
                ++insertAt;
                --count;
            }
        }

        internal void OnColumnInserted(int insertedColumnIndex)
        {
            // Walks the cells while tracking each one's logical column range [colStart, colEnd].
            // For a one-column cell at the index, a new cell is inserted before it. The loop then
            // skips onto the shifted original cell, and the new cell's column is accounted for
            // through colStart. A wider cell that covers the index grows by one instead. Example:
            // spans 1, 1 with an insert at 0 gives [new, A, B].
            int colStart = 0;
            int cellCount = _designTableCells.Count;
            for (int i = 0; i < cellCount; i++)
            {
                DesignTableCell cell = _designTableCells[i];
                int colEnd = colStart + cell.ColumnSpan - 1;
                if (colStart <= insertedColumnIndex && colEnd >= insertedColumnIndex)
                {
                    // This cell is either right-aligned with insertedColumnIndex or stretches over it
                    if (colStart == colEnd)
                    {
                        InsertNewCells(i, 1);
                        ++cellCount;
                    }
                    else
                    {
                        cell.InternalSetColumnSpan(cell.ColumnSpan + 1);
                    }
                }
                colStart += cell.ColumnSpan;
            }

            // An index past the last covered column is an append. With 3 columns and an insert at
            // 3, colStart ends at 3 and a cell is added at the end.
            if (colStart <= insertedColumnIndex)
            {
                // cells and inserted column indices are out of sync, just add some cells at the end
                InsertNewCells(cellCount, 1);
            }

            RefreshCellColumnIndices();
            OnNonDesignPropertyChanged("VisualChildren");
        }

        internal void OnColumnDeleted(int deletedColumnIndex)
        {
            // colStart advances by the span captured before any shrink, so later cells are still
            // compared in the original column numbering. After DeleteCells, i is stepped back so
            // the cell that moved into slot i is examined next.
            int colStart = 0;
            for (int i = 0, cellCount = _designTableCells.Count; i < cellCount; i++)
            {
                DesignTableCell cell = _designTableCells[i];
                int colSpan = cell.ColumnSpan;
                int colEnd = colStart + colSpan - 1;
                if (colStart <= deletedColumnIndex && deletedColumnIndex <= colEnd)
                {
                    // This cell is either right-aligned with deletedColumnIndex or stretches over it
                    if (colStart == colEnd)
                    {
                        DeleteCells(i, 1);
                        --cellCount;
                        --i;
                    }
                    else
                    {
                        cell.InternalSetColumnSpan(colSpan - 1);
                    }
                }
                colStart += colSpan;
            }

            RefreshCellColumnIndices();
            OnNonDesignPropertyChanged("VisualChildren");
        }

        internal void OnColumnDuplicated(int duplicateColumnIndex)
        {
            // Relies on ColumnIndex being current. The first cell that starts at or covers the
            // index is handled: a one-column cell is copied through its serialized XML into a new
            // engine cell placed right after it, while a spanning cell just widens by one.
            for (int i = 0; i < _designTableCells.Count; i++)
            {
                DesignTableCell cell = _designTableCells[i];
                if (cell.ColumnIndex == duplicateColumnIndex)
                {
                    if (cell.ColumnSpan == 1)
                    {
                        XmlNode rdlCell = CreateRDLFragment(ToXml(cell));
                        TableCell tableCell = new TableCell(GetOwnerReport(), Link, rdlCell);
                        DesignTableCell newCell = new DesignTableCell(this, tableCell);
                        _designTableCells.Insert(i + 1, newCell);
                    }
                    else
                    {
                        cell.InternalSetColumnSpan(cell.ColumnSpan + 1);
                    }
                    break;
                }
                else if (duplicateColumnIndex <= cell.ColumnIndex + cell.ColumnSpan - 1)
                {
                    cell.InternalSetColumnSpan(cell.ColumnSpan + 1);
                    break;
                }
            }

            RefreshCellColumnIndices();
            OnNonDesignPropertyChanged("VisualChildren");
        }

        internal void OnColumnsSwapped(int firstColumnIndex, int secondColumnIndex)
        {
            // Builds a slot array indexed by starting column, sized up to the last covered column.
            // Cells starting at either swapped index trade slots. The row must have at least one
            // cell, since the last cell is read unconditionally.
            DesignTableCell lastCell = _designTableCells[_designTableCells.Count - 1];
            int lastColIndex = lastCell.ColumnIndex + lastCell.ColumnSpan - 1;
            DesignTableCell[] cells = new DesignTableCell[lastColIndex + 1];
            foreach (DesignTableCell cell in _designTableCells)
            {
                if (cell.ColumnIndex == firstColumnIndex)
                {
                    cells[secondColumnIndex] = cell;
                }
                else if (cell.ColumnIndex == secondColumnIndex)
                {
                    cells[firstColumnIndex] = cell;
                }
                else
                {
                    cells[cell.ColumnIndex] = cell;
                }
            }

            if (cells[firstColumnIndex] == null && cells[secondColumnIndex] == null)
            {
                // the cells are merged together so no need to reconstruct the entire row
                return;
            }

            _designTableCells.Clear();
            // Rebuilds the row column by column. A cell whose span overruns the last column is
            // truncated. Any cell whose slot lies inside an added cell's span is deleted. Empty
            // slots get a new textbox cell. Example: A(span 2) and B at column 2, swapping 1 and
            // 2, gives slots [A, B, empty]; A is added, B is deleted as covered, and a new cell
            // fills column 2.
            for (int columnIndex = 0, oldColumnIndex = 0; columnIndex <= lastColIndex; oldColumnIndex++)
            {
                DesignTableCell cell = cells[columnIndex];
                if (cell != null)
                {
                    if (lastColIndex < columnIndex + cell.ColumnSpan - 1)
                    {
                        cell.InternalSetColumnSpan(lastColIndex - columnIndex + 1);
                    }
                    _designTableCells.Add(cell);
                    int nextIndex = columnIndex + cell.ColumnSpan;
                    while (++columnIndex < nextIndex)
                    {
                        if (cells[columnIndex] != null)
                        {
                            cells[columnIndex].Delete();
                            cells[columnIndex] = null;
                        }
                    }
                    continue;
                }

                InsertNewCells(oldColumnIndex, 1);
                columnIndex++;
            }

            // Column indices are renumbered from the rebuilt order before listeners hear of the
            // change.
            RefreshCellColumnIndices();
            OnNonDesignPropertyChanged("VisualChildren");
        }

        internal DesignTableRow InsertRowAbove()
        {
            // Returns null when the row is not in a part, or is not found in it. Otherwise the
            // part creates the row at this row's index, which places it above.
            DesignTablePart parentPart = DesignParent as DesignTablePart;
            if (parentPart != null)
            {
                int index = parentPart.TableRows.IndexOf(this);
                if (index >= 0)
                {
                    return parentPart.InsertRow(index);
                }
            }
            return null;
        }

        internal DesignTableRow InsertRowBelow()
        {
            DesignTablePart parentPart = DesignParent as DesignTablePart;
            if (parentPart != null)
            {
                int index = parentPart.TableRows.IndexOf(this);
                if (index >= 0)
                {
                    // The index one past this row places the new row directly beneath it,
                    // including after the last row.
                    return parentPart.InsertRow(index + 1);
                }
            }
            return null;
        }

        public DesignTableRow Duplicate()
        {
            DesignTablePart tablePart = DesignParent as DesignTablePart;
            if(tablePart != null)
            {
                int index = tablePart.TableRows.IndexOf(this);
                if(index >= 0)
                {
                    // The part does the copying. Null is returned when the row has no part or is
                    // not found in it.
                    return tablePart.DuplicateRow(index);
                }
            }
            return null;
        }

        public void MoveRowUp()
        {
            DesignTablePart tablePart = DesignParent as DesignTablePart;
            if (tablePart != null)
            {
                int index = tablePart.TableRows.IndexOf(this);
                // The first row, or a row not found in its part, is left in place.
                if (index > 0)
                {
                    tablePart.SwapRows(index - 1, index);
                }
            }
        }

        public void MoveRowDown()
        {
            DesignTablePart tablePart = DesignParent as DesignTablePart;
            if (tablePart != null)
            {
                int index = tablePart.TableRows.IndexOf(this);
                // The last row, or a row not found in its part, is left in place.
                if (index >= 0 && index < tablePart.TableRows.Count - 1)
                {
                    tablePart.SwapRows(index, index + 1);
                }
            }
        }

        private void OnHeightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignTable table;
            if (this.TryFindAncestor(out table)) table.OnLayoutChanged();
        }

        internal override double AdjustCanvasStretchBottomDelta(double delta)
        {
            // Shrinking is clamped so the row never becomes shorter than MinimumHeightRequired:
            // height 50 with delta -40 and a minimum of 20 gives -30. Growing is clamped so the
            // table's bottom stays within its parent's legal bounds and the row height stays at or
            // below the fixed cap of 96000. With 100 units free below the table and a height of
            // 50, delta 200 becomes 100. An ancestor table whose parent is a VisualDesignItem is
            // required.
            var offsetCandidateBottomEdge = (CanvasHeight + delta);
            DesignTable parentTable;
            this.TryFindAncestor(out parentTable);
            Rect parentLegalBounds = (parentTable.DesignParent as VisualDesignItem).CalculateLegalCanvasBounds();
            if (delta < 0)
            {
                var minimumHeightRequired = MinimumHeightRequired;
                if (offsetCandidateBottomEdge < minimumHeightRequired)
                {
                    delta = minimumHeightRequired - CanvasHeight;
                }
            }
            else
            {
                var availableHeight = parentLegalBounds.Bottom - (parentTable.CanvasTop + parentTable.CanvasHeight);
                var parentMaxHeight = 96000;//It is maximum allowed height for the element.
                var maxheightAvailable = Math.Min(parentMaxHeight, availableHeight + CanvasHeight);
                if (offsetCandidateBottomEdge > maxheightAvailable)
                {
                    delta = maxheightAvailable - CanvasHeight;
                }
            }
            return delta;
        }

        [Expandable(ExpansionMode.NotVisible)]
        public double MinimumHeightRequired
        {
            get
            {
                // Takes the lowest bottom needed by any layout item among the visual children of
                // every item in every cell, as Top.MinimumLayoutValue + Height.MinimumLayoutValue
                // (top 5 with height 15 gives 20). The result is never negative, and it is 0 when
                // the cells hold no layout items.
                List<LayoutDesignItem> allcells = DesignTableCells.SelectMany(cell => cell.DesignItems.SelectMany(item => item.VisualChildren.OfType<LayoutDesignItem>())).ToList();
                return allcells.Any() ? Math.Max(0, allcells.Max(item => item.Top.MinimumLayoutValue + item.Height.MinimumLayoutValue)) : 0;
            }
        }

        internal DesignTableCell GetCellFromLogicalColumn(int logicalColumn, out int startLogicalColumn)
        {
            // Walks the cell spans as half-open column ranges and also returns the cell's starting
            // column. With spans 2 and 3, column 3 gives the second cell and a start of 2. A
            // negative column, or one at or past the total span, throws
            // ArgumentOutOfRangeException.
            startLogicalColumn = 0;
            int cellCount = _designTableCells.Count;
            for (int i = 0; i < cellCount; i++)
            {
                DesignTableCell cell = _designTableCells[i];
                int endLogicalColumn = startLogicalColumn + cell.ColumnSpan;
                if (logicalColumn >= startLogicalColumn && logicalColumn < endLogicalColumn)
                {
                    return cell;
                }

                startLogicalColumn += cell.ColumnSpan;
            }

            throw new ArgumentOutOfRangeException("logicalColumn");
        }

        public void AdjustHeightForPadding()
        {
            // Adds the resolved top and bottom padding to the height in points and stores it back
            // as a point value. Nothing changes when both paddings are 0 or less. Each call adds
            // the padding again.
            if (ResolvedStyle.PaddingTop > 0 || ResolvedStyle.PaddingBottom > 0)
            {
                double heightValue = Height.Points + ResolvedStyle.PaddingBottom +
                                     ResolvedStyle.PaddingTop;

                Height.Original = RSize.Format(heightValue, ReportEngine.Core.RSizeUnit.Points);
            }
        }

        private static int GetSelectedRowCount(DesignTablePart part)
        {
            int selectedCount = 0;
            foreach(DesignTableRow tableRow in part.TableRows)
            {
                if (tableRow.IsSelected) selectedCount++;
            }
            return selectedCount;
        }
        private void CellsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only notifications that carry new items are handled. The visual children of all
            // added cells are raised together in a single OnVisualItemsAdded call. Removals are
            // not handled here.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset)
            {
                if (e.NewItems != null)
                {
                    var newVisualItems = new List<VisualDesignItem>();
                    foreach (var newRow in e.NewItems)
                    {
                        var visualItem = newRow as DesignTableCell;
                        if (visualItem != null)
                        {
                            newVisualItems.AddRange(visualItem.VisualChildren);
                        }
                    }

                    if (newVisualItems.Count > 0)
                        OnVisualItemsAdded(newVisualItems);
                }
            }
        }

        private void RepairMissingTableCellsCollection()
        {
            Table parentTable;
            // The column count comes from the ancestor engine table. Without one the row cannot be
            // rebuilt, so construction fails.
            if (!_rdlTableRow.TryGetAncestor(out parentTable))
            {
                throw new DesignItemCreationException(ReportingResourceHelper.GetResourceString("DesignerModel_MissingTableCells_RepairFailedMessage"));
            }

            DesignReport report = GetDesignReport();
            string defaultName = ReportingResourceHelper.GetResourceString("DesignerModel_DesignTextBox_RecoveryName");
            LayoutItemNames itemNames = report.DesignItemNames;
            List<string> tableCellNames = new List<string>();
            HashSet<string> elementNames = new HashSet<string>();
            StringBuilder tableCellsXml = new StringBuilder();

            for (int i = 0; i < parentTable.ColumnCount; i++)
            {
                // The names generated so far in this loop are passed along with the registry, and
                // each new name is added to that set.
                string tableCellName = itemNames.GenerateVirtualName(defaultName, false, elementNames);
                tableCellNames.Add(tableCellName);
                elementNames.Add(tableCellName);
                // One cell per table column, each holding a textbox with the generated name and no
                // ColumnSpan element.
                tableCellsXml.AppendFormat(@"<TableCell>
                 <ReportItems>
                    <Textbox Name=""{0}""/>
                 </ReportItems>
              </TableCell>", tableCellName);
            }

            XmlNode rdlCells = CreateRDLFragment(string.Format(@"<TableCells>{0}</TableCells>", tableCellsXml.ToString()));
            _rdlTableRow.TableCells = new TableCells(GetOwnerReport(), Link, rdlCells);

            // A message is logged only when the report has a repair log. It lists the generated
            // names joined by the current UI culture's list separator and a space.
            if (report.RepairLog != null)
            {
                string message = string.Format(ReportingResourceHelper.GetResourceString("DesignerModel_MissingTableCells_RepairMessageFormat"),
                                               string.Join(CultureInfo.CurrentUICulture.TextInfo.ListSeparator + " ", tableCellNames));
                report.RepairLog.LogMessage(message);
            }
        }

        private void RefreshCellColumnIndices()
        {
            // Each cell's index is the running sum of the spans before it, so spans 1, 2, 1 give
            // indices 0, 1, 3. Every column operation calls this before raising VisualChildren.
            int columnIndex = 0;
            for (int i = 0; i < _designTableCells.Count; i++)
            {
                DesignTableCell cell = _designTableCells[i];
                cell.ColumnIndex = columnIndex;
                columnIndex += cell.ColumnSpan;
            }
        }
        #endregion
    }
}
