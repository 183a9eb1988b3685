using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;

using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.ReportEngine.Core;


namespace LormeNix.Reporting.DesignerModel.Layout
 {
    /// <summary>
    /// Represents a single cell of a pivot table or cross-tab report.
    /// </summary>
    public class DesignMatrixCell : VisualDesignItem
    {
        #region Fields (2) 

        private ReportEngine.Core.MatrixCell _rdlMatrixCell;
        private DesignItems _designItems;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new instance of a DesignMatrixCell based on an underlying <see cref="ReportEngine.Core.MatrixCell"/>.
        /// </summary>
        /// <param name="parent">The containing <see cref="BaseDesignItem"/>.</param>
        /// <param name="rdlMatrixCell">The underlying report definition language item.</param>
        internal DesignMatrixCell(BaseDesignItem parent, ReportEngine.Core.MatrixCell rdlMatrixCell)
            : base(parent, rdlMatrixCell)
        {
            _rdlMatrixCell = rdlMatrixCell;

            // Empty ReportItems are created on the RDL cell when absent, so DesignItems always
            // wraps a non-null collection. This writes into the underlying definition.
            if (_rdlMatrixCell.ReportItems == null)
            {
                _rdlMatrixCell.ReportItems = CreateRDLReportItems();
            }

            _designItems = new DesignItems(this, _rdlMatrixCell.ReportItems);
            IsNavigable = false;
        }

        #endregion Constructors 

        #region Properties (15) 

        /// <summary>
        /// Gets a facade collection of design items which appear in the matrix cell item.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public DesignItems DesignItems
        {
            get { return _designItems; }
        }

        /// <summary>
        /// Gets whether or not the item has been populated.
        /// </summary>
        internal override bool IsPopulated
        {
            get { return _designItems.IsPopulated; }
        }

        /// <summary>
        /// Gets or sets the left location of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                double result = 0;
                ObservableItem parent;
                ObservableItem row;
                if (TryFindAncestor(typeof(DesignMatrix), out parent) &&
                    TryFindAncestor(typeof(DesignMatrixRow), out row))
                {
                    DesignMatrix matrix = (DesignMatrix)parent;
                    // The cell's position within its row's MatrixCells is taken as its column
                    // index. Cells and columns must stay aligned by index for positions and widths
                    // to match.
                    int columnIndex = ((DesignMatrixRow)row).MatrixCells.IndexOf(this);
                    // The cell area starts after the corner. For example, matrix left 10, corner
                    // width 50 and earlier columns of 20 and 30 place the third cell at 110.
                    result = matrix.CanvasLeft;
                    result += matrix.Corner.CanvasWidth;
                    // When the index has no matching column, the cell is placed at the start of
                    // the cell area, just right of the corner.
                    if (columnIndex >= 0 && columnIndex < matrix.MatrixColumns.Count)
                    {
                        for (int index = 0; index < columnIndex; index++)
                        {
                            result += matrix.MatrixColumns[index].Width.LayoutValue;
                        }
                    }
                }

                return result;
            }
            // Position is computed from the matrix layout, so assignments are ignored.
            set { }
        }

        /// <summary>
        /// Gets or sets the top location of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                double result = 0;

                DesignMatrix matrix;
                DesignMatrixRow row;
                if (TryFindAncestor<DesignMatrix>(out matrix) &&
                    TryFindAncestor<DesignMatrixRow>(out row))
                {
                    // Cell rows begin below the column grouping headers, and each earlier row's
                    // height is then added. For example, top 0, grouping height 25 and a first row
                    // of 20 put the second row's cells at 45.
                    result = matrix.CanvasTop + matrix.TotalColumnGroupingHeight;

                    foreach (DesignMatrixRow currentRow in matrix.MatrixRows)
                    {
                        // Rows are matched by reference. If the row is not in MatrixRows, the
                        // heights of all rows are added.
                        if (currentRow == row)
                        {
                            break;
                        }

                        result += currentRow.Height.LayoutValue;
                    }
                }

                return result;
            }
            // Ignored, as for CanvasLeft; the value is derived from the matrix.
            set { }
        }

        /// <summary>
        /// Gets or sets the width of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                double result = 0;

                DesignMatrix matrix;
                DesignMatrixRow row;
                if (TryFindAncestor<DesignMatrix>(out matrix) &&
                    TryFindAncestor<DesignMatrixRow>(out row))
                {
                    int index = row.MatrixCells.IndexOf(this);
                    // A cell without a matching column has zero width.
                    if (index >= 0 && index < matrix.MatrixColumns.Count)
                    {
                        result = matrix.MatrixColumns[index].Width.LayoutValue;
                    }
                }

                return result;
            }
            // Ignored; the width comes from the column at the same index.
            set { }
        }

        /// <summary>
        /// Gets or sets the height of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get
            {
                double result = 0;

                DesignMatrixRow row;
                if (TryFindAncestor<DesignMatrixRow>(out row))
                {
                    // The cell always takes its row's height, and is zero high when it has no row
                    // ancestor.
                    result = row.Height.LayoutValue;
                }

                return result;
            }
            // Ignored; the height comes from the row.
            set { }
        }

        /// <summary>
        /// Gets all the movable visual items contained within the item, both directly and indirectly.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                List<VisualDesignItem> result = new List<VisualDesignItem>();
                // The foreach casts each entry to LayoutDesignItem, so DesignItems is expected to
                // hold only that type.
                foreach (LayoutDesignItem designItem in _designItems)
                {
                    result.Add(designItem);
                }

                return result;
            }
        }

        #endregion Properties 

        #region Methods (13) 

        /// <summary>
        /// Converts this instance to a legacy RDL snippet.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> for contributing to the RDL structure.</param>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("MatrixCell");

            // Report Items
            RdlPersistenceHelper.Serialize(writer, _designItems);

            writer.WriteEndElement();
        }

        // Called when visual items are added to the cell.
        internal override void OnVisualItemsAdded(IEnumerable<VisualDesignItem> childItems)
        {
            // Added items are handed to the enclosing DesignMatrixRow rather than kept by the cell
            // itself.
            ForwardVisualItemInsertion(typeof(DesignMatrixRow), childItems);
        }

        #endregion Methods 

        /// <summary>
        /// Adjusts the candidate width size delta value if necessary to allow the resize action semantics to result in a successful resize
        /// </summary>
        internal override double AdjustCanvasStretchRightDelta(double delta)
        {
            // let parents adjust first
            delta = base.AdjustCanvasStretchRightDelta(delta);

            // adjust delta based on layout item of parent
            foreach (LayoutDesignItem designItem in _designItems)
            {
                LayoutDesignItem layoutItem = designItem as LayoutDesignItem;
                // Only items that are report item parents constrain the delta. Each receives the
                // value already adjusted by the items before it.
                if (layoutItem != null && layoutItem.IsReportItemParent)
                {
                    delta = layoutItem.AdjustCanvasStretchRightDelta(delta);
                }
            }

            return delta;
        }

        /// <summary>
        /// Adjusts the candidate height size delta value if necessary to allow the resize action semantics to result in a successful resize
        /// </summary>
        internal override double AdjustCanvasStretchBottomDelta(double delta)
        {
            // let parents adjust first
            delta = base.AdjustCanvasStretchBottomDelta(delta);

            // adjust delta based on layout item of parent
            foreach (LayoutDesignItem designItem in _designItems)
            {
                LayoutDesignItem layoutItem = designItem as LayoutDesignItem;
                // Only items that are report item parents constrain the delta, each in turn, as in
                // the width case.
                if (layoutItem != null && layoutItem.IsReportItemParent)
                {
                    delta = layoutItem.AdjustCanvasStretchBottomDelta(delta);
                }
            }

            return delta;
        }

        /// <summary>
        /// Gets the name of the typed design item to display to the casual end user.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString("DesignerModel_DesignMatrixCell_DesignName"); }
        }
    }

    /// <summary>
    /// A programmatic collection of matrix cell items.
    /// </summary>
    [Serializable]
    internal class DesignMatrixCells : ObservableFacadeCollection<DesignMatrixCell, ReportEngine.Core.MatrixCell>
    {
        #region Fields (1) 

        private ReportEngine.Core.MatrixCells _rdlMatrixCells;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new MatrixCell collection instance.
        /// </summary>
        /// <param name="parent">The parent design facade acting as a wrapper.</param>
        /// <param name="rdlMatrixCells">The original RDL matrix cell collection to wrap.</param>
        internal DesignMatrixCells(BaseDesignItem parent, ReportEngine.Core.MatrixCells rdlMatrixCells)
            : base("MatrixCells", parent, rdlMatrixCells.Items)
        {
            _rdlMatrixCells = rdlMatrixCells;
        }
        #endregion Constructors 

        #region Methods (1) 

        /// <summary>
        /// Creates a new MatrixCell instance from the underlying RDL item.
        /// </summary>
        /// <param name="parent">The parent facade item of the instance to be created.</param>
        /// <param name="rdlItem">The root RDL element to wrap.</param>
        /// <returns>Returns the fully initialized wrapper.</returns>
        protected internal override DesignMatrixCell CreateItem(BaseDesignItem parent, ReportEngine.Core.MatrixCell rdlItem)
        {
            // Each RDL cell gets its own wrapper. The cell constructor fills in missing
            // ReportItems.
            return new DesignMatrixCell(parent, rdlItem);
        }

        #endregion Methods 
    }

    /// <summary>
    /// Creates <see cref="DesignMatrix"/> column grouping objects.
    /// </summary>
    /// <remarks>
    /// These objects are hosted within an <see cref="DesignMatrix"/> item.
    /// </remarks>
    public class DesignMatrixColumn : VisualDesignItem
    {
        #region Fields (2) 

        private ReportEngine.Core.MatrixColumn _rdlMatrixColumn;
        private DesignRSize _width;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new instance of a DesignMatrixColumn based on an underlying <see cref="ReportEngine.Core.MatrixColumn"/>.
        /// </summary>
        /// <param name="parent">The containing <see cref="BaseDesignItem"/>.</param>
        /// <param name="rdlMatrixColumn">The underlying report definition language item.</param>
        internal DesignMatrixColumn(BaseDesignItem parent, ReportEngine.Core.MatrixColumn rdlMatrixColumn)
            : base(parent, rdlMatrixColumn)
        {
            _rdlMatrixColumn = rdlMatrixColumn;
            UsesEditor = true;

            // A missing Width is created on the RDL column, relative to width, so _width never
            // wraps null.
            if (_rdlMatrixColumn.Width == null)
            {
                _rdlMatrixColumn.Width = CreateRDLRSize(RelativeTo.Width);
            }
            _width = new DesignRSize(this, _rdlMatrixColumn.Width);
            // Edits made through the Width property reach the matrix layout through this handler.
            _width.PropertyChanged += OnWidthPropertyChanged;
        }
        #endregion Constructors 
        
        #region Properties (8) 

        /// <summary>
        /// Gets the name of the typed design item to display to the casual end user.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString("DesignerModel_DesignMatrixColumn_DesignName"); }
        }

        /// <summary>
        /// Gets whether or not the item has been populated.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get { return _width.IsPopulated; }
        }

        /// <summary>
        /// Gets or sets the left location of the item on the 2D design surface of the designer.
        /// </summary>
        /// <remarks>
        /// The used by the designer to help arrange items on the surface.
        /// </remarks>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                double result = 0;
                DesignMatrix matrix = DesignParent as DesignMatrix;
                if (matrix != null)
                {
                    // Columns start right of the row grouping area, and each earlier column's
                    // width is then added. For example, matrix left 0, row group width 60 and a
                    // first column of 40 place the second column at 100.
                    result = matrix.CanvasLeft + matrix.TotalRowGroupWidth;

                    // Columns are matched by reference. A column missing from MatrixColumns gets
                    // the sum of all widths.
                    foreach (DesignMatrixColumn column in matrix.MatrixColumns)
                    {
                        if (column == this)
                        {
                            break;
                        }
                        result += column.Width.LayoutValue;
                    }
                }

                return result;
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the top location of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                double result = 0;
                DesignMatrix matrix = DesignParent as DesignMatrix;
                if (matrix != null)
                {
                    // All columns share one top edge, directly under the column grouping headers.
                    result = matrix.CanvasTop + matrix.TotalColumnGroupingHeight;
                }

                return result;
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the width of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignMatrixColumn_Description_Width")]
        [Priority(0)]
        [CategoryPriority(30)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignRSize Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Gets or sets the width of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get { return _width.LayoutValue; }
            set
            {
                // Negative widths are clamped to zero.
                double width = Math.Max(value, 0);
                // An unchanged value skips both the matrix size processing and the change
                // notifications.
                if (_width.LayoutValue != width)
                {
                    _width.LayoutValue = width;
                    // The handler is called explicitly after LayoutValue is set, so the matrix and
                    // listeners learn of the change. The handler does not read the event
                    // arguments.
                    OnWidthPropertyChanged(_width, null);
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get
            {
                double result = 0;

                DesignMatrix item = DesignParent as DesignMatrix;

                if (item != null)
                {
                    // A column spans the full height of all cell rows.
                    result = item.TotalCellRowHeight;
                }

                return result;
            }
            set { }
        }

        /// <summary>
        /// Gets a Boolean value indicating if this item can be moved along the X axis.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be moved along the X axis.</returns>
        public override bool CanMoveX
        {
            get
            {
                DesignMatrix matrix;
                // Movement follows the containing matrix; a column outside a matrix cannot move.
                if(TryFindAncestor(out matrix))
                {
                    return matrix.CanMoveX;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a Boolean value indicating if this item can be moved along the Y axis.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be moved along the Y axis.</returns>
        public override bool CanMoveY
        {
            get
            {
                DesignMatrix matrix;
                if (TryFindAncestor(out matrix))
                {
                    return matrix.CanMoveY;
                }

                return false;
            }
        }


        /// <summary>
        /// Gets a Boolean value indicating if this item can be resized in an upward direction.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be resized in an upward direction.</returns>
        public override bool CanResizeNorth
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a Boolean value indicating if this item can be resized in a left to right direction.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be resized in a left to right direction.</returns>
        public override bool CanResizeEast
        {
            // Only the right edge of a column can be dragged, and not while Width is an
            // expression. North, south and west are always false.
            get
            {
                // Check if our size is an expression
                return !Width.IsExpression;
            }
        }

        /// <summary>
        /// Gets a Boolean value indicating if this item can be resized in an downward direction.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be resized in an downward direction.</returns>
        public override bool CanResizeSouth
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a Boolean value indicating if this item can be resized in a right to left direction.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be resized in a right to left direction.</returns>
        public override bool CanResizeWest
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the size property which controls the overall item width.
        /// </summary>
        public override DesignRSize ResizeWidth
        {
            get { return _width; }
        }

        #endregion Properties 

        #region Methods (8) 

        /// <summary>
        /// Handles <see cref="_width"/> <see cref="DesignRSize.PropertyChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">PropertyChangedEventArgs argument passed to attached event handler.</param>
        private void OnWidthPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignMatrix matrix;
            if (TryFindAncestor(out matrix))
            {
                // IndexOf gives -1 when the column is not in MatrixColumns, and that value is
                // passed on as is.
                int index = matrix.MatrixColumns.IndexOf(this);
                matrix.ProcessSizeChange(DesignMatrix.Component.Column, index, false);
            }

            // Change notifications are raised only after the matrix has processed the size change.
            OnPropertyChanged("Width");
            OnNonDesignPropertyChanged("CanvasWidth");
        }

        /// <summary>
        /// Converts this instance to a legacy RDL snippet.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> for contributing to the RDL structure.</param>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("MatrixColumn");

            RdlPersistenceHelper.Serialize(writer, "Width", _width);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Determines if the semantic "Include in search" capability is available and initializes search known or unknown properties.
        /// </summary>
        /// <param name="searcher">The searcher instance which helps discovery of known or unknown semantics.</param>
        /// <remarks>
        ///     The designer uses a small search structure to locate known properties which a text-match and <see cref="ToXml"/> should also generate in
        ///     a canonical XPath form.
        ///     
        ///     The <paramref name="searcher">searcher</paramref> passed in is a bona fide <see cref="BaseSearcher"/> instance with a semantic Search method which 
        ///     takes action-item or property decisions based upon established search parameters.
        ///     
        ///     <see cref="DesignMatrixColumn"/> has properties defined by RDL-spec, but lets the searcher decide exactly what and if properties should considered 
        ///     or contribute to search evaluation.
        /// </remarks>
        internal override void PerformSearch(BaseSearcher searcher)
        {
            searcher.Search(this, "Width", Width);

            // Always call the base implementation to pick up known or unknown items
            base.PerformSearch(searcher);
        }

        /// <summary>
        /// Adjusts the candidate width size delta value if necessary to allow the resize action semantics to result in a successful resize
        /// </summary>
        internal override double AdjustCanvasStretchRightDelta(double delta)
        {
            // Only a negative delta, which shrinks the column, is checked against the contained
            // items. A zero or positive delta is returned unchanged.
            if (delta < 0)
            {
                DesignMatrix matrix;
                if (TryFindAncestor(out matrix))
                {
                    int columnIndex = matrix.MatrixColumns.IndexOf(this);
                    if (columnIndex >= 0)
                    {
                        // adjust delta based on layout items of cells
                        foreach (DesignMatrixRow row in matrix.MatrixRows)
                        {
                            // Every row must hold a cell at this column index, or the collection
                            // indexer throws. Each cell receives the delta as already adjusted by
                            // the cells before it, so the final value has passed every cell in the
                            // column.
                            delta = row.MatrixCells[columnIndex].AdjustCanvasStretchRightDelta(delta);
                        }

                        // adjust delta based on layout items of groupings
                        foreach (DesignColumnGrouping columnGrouping in matrix.ColumnGroupings)
                        {
                            if (columnGrouping.IsDynamic)
                            {
                                foreach (LayoutDesignItem designItem in columnGrouping.DynamicColumns.DesignItems)
                                {
                                    delta = designItem.AdjustCanvasStretchRightDelta(delta);
                                }

                                // include subtotal but only for the first column
                                if (columnIndex == 0 && columnGrouping.DynamicColumns.IsSubtotalVisible)
                                {
                                    foreach (LayoutDesignItem designItem in columnGrouping.DynamicColumns.Subtotal.DesignItems)
                                    {
                                        delta = designItem.AdjustCanvasStretchRightDelta(delta);
                                    }
                                }
                            }
                            else
                            {
                                // A static grouping must have an entry at the same index as this
                                // column, or StaticColumns[columnIndex] throws.
                                foreach (LayoutDesignItem designItem in columnGrouping.StaticColumns[columnIndex].DesignItems)
                                {
                                    delta = designItem.AdjustCanvasStretchRightDelta(delta);
                                }
                            }
                        }
                    }
                }
            }

            return delta;
        }

        /// <summary>
        /// If necessary, adjust the minimum width requirement of the design item
        /// </summary>
        internal override void EnsureLargeEnough(double offsetX, double offsetY, double minExtentX, double minExtentY)
        {
            // Nothing is adjusted unless the direct parent is a DesignMatrix.
            DesignMatrix matrix = DesignParent as DesignMatrix;
            if (matrix != null)
            {
                // The required extent is measured from this item's own origin: the offset plus the
                // minimum size. For example, offset 5 and minimum 40 require 45.
                double totalMinExtentX = offsetX + minExtentX;
                double totalMinExtentY = offsetY + minExtentY;

                // Verify we have enough width
                if (CanvasWidth < totalMinExtentX)
                {
                    // Width is set on this column alone, while height is shared out over all rows.
                    CanvasWidth = totalMinExtentX;
                }

                // verify our parent has enough height
                if (CanvasHeight < totalMinExtentY)
                {
                    int columnCount = matrix.MatrixRows.Count;
                    // The required height is split evenly over all matrix rows, and every row is
                    // set to that share. For example, 90 needed across 3 rows sets each row to 30.
                    // With no rows the loop never runs, so the quotient is never used.
                    double newHeight = totalMinExtentY / columnCount;
                    foreach (DesignMatrixRow row in matrix.MatrixRows)
                    {
                        row.CanvasHeight = newHeight;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a boolean indicating if the given property name affects manipulation properties like Location and Size.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>true if the property name affects location and size; otherwise, false (default).</returns>
        public override bool AffectsManipulationProperties(string propertyName)
        {
            // Width can affect our Canvas size
            return propertyName == "Width" ||
                base.AffectsManipulationProperties(propertyName);
        }

        protected override void RefreshVisualSizeProperties()
        {
            // The base sizes are refreshed before Width.
            base.RefreshVisualSizeProperties();

            // size properties
            Width.Refresh();
        }

        /// <summary>
        /// Converts the size properties from absolute to relative or relative to absolute.
        /// </summary>
        protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
        {
            // The base properties are converted before Width, using the same options and change
            // context.
            base.ConvertSizeProperties(convertOptions, context);

            ConvertSizeProperty(Width, convertOptions, context);
        }

        #endregion Methods 
    }

    /// <summary>
    /// A programmatic collection of matrix column groupings.
    /// </summary>
    [Serializable]
    internal class DesignMatrixColumns : ObservableFacadeCollection<DesignMatrixColumn, ReportEngine.Core.MatrixColumn>
    {
        #region Fields (1) 

        private ReportEngine.Core.MatrixColumns _rdlMatrixColumns;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new MatrixColumn collection instance.
        /// </summary>
        /// <param name="parent">The parent design facade acting as a wrapper.</param>
        /// <param name="rdlMatrixColumns">The original RDL matrix column collection to wrap.</param>
        internal DesignMatrixColumns(BaseDesignItem parent, ReportEngine.Core.MatrixColumns rdlMatrixColumns)
            : base("MatrixColumns", parent, rdlMatrixColumns.Items)
        {
            _rdlMatrixColumns = rdlMatrixColumns;
        }
        #endregion Constructors 
        
        #region Methods (1) 

        /// <summary>
        /// Creates a new MatrixColumn instance from the underlying RDL item.
        /// </summary>
        /// <param name="parent">The parent facade item of the instance to be created.</param>
        /// <param name="rdlItem">The root RDL element to wrap.</param>
        /// <returns>Returns the fully initialized wrapper.</returns>
        protected internal override DesignMatrixColumn CreateItem(BaseDesignItem parent, ReportEngine.Core.MatrixColumn rdlItem)
        {
            return new DesignMatrixColumn(parent, rdlItem);
        }

        #endregion Methods 
    }

    /// <summary>
    /// Creates <see cref="DesignMatrix"/> row grouping objects.
    /// </summary>
    /// <remarks>
    /// These objects are hosted within an <see cref="DesignMatrix"/> item.
    /// </remarks>
    public class DesignMatrixRow : VisualDesignItem
    {
        #region Fields (3) 

        private ReportEngine.Core.MatrixRow _rdlMatrixRow;
        private DesignRSize _height;
        private DesignMatrixCells _matrixCells;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new instance of a DesignMatrixRow based on an underlying <see cref="ReportEngine.Core.MatrixRow"/>.
        /// </summary>
        /// <param name="parent">The containing <see cref="BaseDesignItem"/>.</param>
        /// <param name="rdlMatrixRow">The underlying report definition language item.</param>
        internal DesignMatrixRow(BaseDesignItem parent, ReportEngine.Core.MatrixRow rdlMatrixRow)
            : base(parent, rdlMatrixRow)
        {
            _rdlMatrixRow = rdlMatrixRow;
            UsesEditor = true;

            // A missing Height is created on the RDL row, relative to height, so _height never
            // wraps null.
            if (_rdlMatrixRow.Height == null)
            {
                _rdlMatrixRow.Height = CreateRDLRSize(RelativeTo.Height);
            }
            _height = new DesignRSize(this, _rdlMatrixRow.Height);
            _height.PropertyChanged += OnHeightPropertyChanged;

            // A missing MatrixCells is created, so every row has a cell collection, possibly
            // empty, to wrap and serialize.
            if (_rdlMatrixRow.MatrixCells == null)
            {
                _rdlMatrixRow.MatrixCells = CreateRDLMatrixCells();
            }
            _matrixCells = new DesignMatrixCells(this, _rdlMatrixRow.MatrixCells);
        }
        #endregion Constructors 

        #region Properties (14) 

        /// <summary>
        /// Gets the facade collection of <see cref="DesignMatrixCell"/> objects associated with the matrix row.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignMatrixCell> MatrixCells
        {
            get { return _matrixCells; }
        }

        /// <summary>
        /// Gets the name of the typed design item to display to the casual end user.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString("DesignerModel_DesignMatrixRow_DesignName"); }
        }

        /// <summary>
        /// Gets whether or not the item has been populated.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get { return _height.IsPopulated && _matrixCells.IsPopulated; }
        }

        /// <summary>
        /// Gets or sets the left location of the item on the 2D design surface of the designer.
        /// </summary>
        /// <remarks>
        /// The used by the designer to help arrange items on the surface.
        /// </remarks>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                double result = 0;
                DesignMatrix matrix = DesignParent as DesignMatrix;
                if (matrix != null)
                {
                    // Rows start right of the row grouping area, and all rows share this left
                    // edge.
                    result = matrix.CanvasLeft + matrix.TotalRowGroupWidth;
                }

                return result;
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the top location of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                double result = 0;
                DesignMatrix matrix = DesignParent as DesignMatrix;
                if (matrix != null)
                {
                    result = matrix.CanvasTop;
                    result += matrix.TotalColumnGroupingHeight;
                    // Each earlier row's height is added below the column grouping headers. Rows
                    // are matched by reference, so a row missing from MatrixRows gets the sum of
                    // all heights.
                    foreach (DesignMatrixRow row in matrix.MatrixRows)
                    {
                        if (row == this)
                        {
                            break;
                        }
                        result += row.Height.LayoutValue;
                    }
                }

                return result;
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the width of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                double result = 0;
                DesignMatrix matrix = DesignParent as DesignMatrix;
                if (matrix != null)
                {
                    // A row is as wide as all columns together, excluding the row grouping area,
                    // and has zero width when there are no columns.
                    foreach (DesignMatrixColumn column in matrix.MatrixColumns)
                    {
                        result += column.Width.LayoutValue;
                    }
                }

                return result;
            }
            set { }
        }

        /// <summary>
        /// Gets or sets the height of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_Layout")]
        [Description("DesignerModel_DesignMatrixRow_Description_Height")]
        [Priority(0)]
        [CategoryPriority(30)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignRSize Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Gets or sets the height of the item on the 2D design surface of the designer.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get { return _height.LayoutValue; }
            set
            {
                // Negative heights are clamped to zero.
                double height = Math.Max(value, 0);
                // An unchanged value skips both the matrix size processing and the change
                // notifications.
                if (_height.LayoutValue != height)
                {
                    _height.LayoutValue = height;
                    // The handler is called explicitly after LayoutValue is set, so the matrix and
                    // listeners learn of the change.
                    OnHeightPropertyChanged(_height, null);
                }
            }
        }

        /// <summary>
        /// Gets all the movable visual items contained within the item, both directly and indirectly.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                List<VisualDesignItem> result = new List<VisualDesignItem>();
                foreach (DesignMatrixCell matrixCell in _matrixCells)
                {
                    // Flattens the items of every cell in cell order. The cells themselves are not
                    // included.
                    result.AddRange(matrixCell.DesignItems);
                }

                return result;
            }
        }


        /// <summary>
        /// Gets a Boolean value indicating if this item can be moved along the X axis.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be moved along the X axis.</returns>
        public override bool CanMoveX
        {
            get
            {
                DesignMatrix matrix;
                if (TryFindAncestor(out matrix))
                {
                    return matrix.CanMoveX;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets a Boolean value indicating if this item can be moved along the Y axis.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be moved along the Y axis.</returns>
        public override bool CanMoveY
        {
            get
            {
                DesignMatrix matrix;
                if (TryFindAncestor(out matrix))
                {
                    return matrix.CanMoveY;
                }

                return false;
            }
        }


        /// <summary>
        /// Gets a Boolean value indicating if this item can be resized in an upward direction.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be resized in an upward direction.</returns>
        public override bool CanResizeNorth
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a Boolean value indicating if this item can be resized in a left to right direction.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be resized in a left to right direction.</returns>
        public override bool CanResizeEast
        {
            get { return false; }
        }

        /// <summary>
        /// Gets a Boolean value indicating if this item can be resized in an downward direction.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be resized in an downward direction.</returns>
        public override bool CanResizeSouth
        {
            get
            {
                // Only the bottom edge of a row can be dragged, and not while Height is an
                // expression.
                return !Height.IsExpression;
            }
        }

        /// <summary>
        /// Gets a Boolean value indicating if this item can be resized in a right to left direction.
        /// </summary>
        /// <returns>A Boolean value indicating if this item can be resized in a right to left direction.</returns>
        public override bool CanResizeWest
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the size property which controls the overall item height.
        /// </summary>
        public override DesignRSize ResizeHeight
        {
            get { return _height; }
        }

        #endregion Properties 

        #region Methods (10) 

        /// <summary>
        /// Adjusts the height setting of the row to include padding values.
        /// </summary>
        /// <remarks>
        /// For pivot tables, we need to pre-adjust the size of the height.
        /// </remarks>
        public void AdjustHeightForPadding()
        {
            // Without positive top or bottom padding, the height is left as written.
            if (ResolvedStyle.PaddingTop > 0 || ResolvedStyle.PaddingBottom > 0)
            {
                // Adds both paddings to the current height in points. For example, 20pt with top 2
                // and bottom 3 becomes 25pt. Each call adds the padding again, so the result
                // depends on how often this runs.
                double height = Height.Points + ResolvedStyle.PaddingBottom + ResolvedStyle.PaddingTop;
                // Writes the result back as a points string with two decimals, such as 25.00pt,
                // replacing the original unit.
                Height.Original = string.Format(CultureInfo.InvariantCulture, "{0:0.00}pt", height);
            }
        }

        /// <summary>
        /// Handles <see cref="_height"/> <see cref="DesignRSize.PropertyChanged"/> event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">PropertyChangedEventArgs argument passed to attached event handler.</param>
        private void OnHeightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignMatrix matrix;
            if (TryFindAncestor(out matrix))
            {
                // IndexOf gives -1 when the row is not in MatrixRows, and that value is passed on
                // as is. Rows pass true as the last argument where columns pass false.
                int index = matrix.MatrixRows.IndexOf(this);
                matrix.ProcessSizeChange(DesignMatrix.Component.Row, index, true);
            }

            // Change notifications are raised only after the matrix has processed the size change.
            OnPropertyChanged("Height");
            OnNonDesignPropertyChanged("CanvasHeight");
        }

        /// <summary>
        /// Converts this instance to a legacy RDL snippet.
        /// </summary>
        /// <param name="writer">The <see cref="XmlWriter"/> for contributing to the RDL structure.</param>
        internal override void ToXml(XmlWriter writer)
        {
            writer.WriteStartElement("MatrixRow");

            RdlPersistenceHelper.Serialize(writer, "Height", _height);
            // The cells are nested inside the MatrixRow element, after Height.
            _matrixCells.ToXml(writer);

            writer.WriteEndElement();
        }

        /// <summary>
        /// Determines if the semantic "Include in search" capability is available and initializes search known or unknown properties.
        /// </summary>
        /// <param name="searcher">The searcher instance which helps discovery of known or unknown semantics.</param>
        /// <remarks>
        ///     The designer uses a small search structure to locate known properties which a text-match and <see cref="ToXml"/> should also generate in
        ///     a canonical XPath form.
        ///     
        ///     The <paramref name="searcher">searcher</paramref> passed in is a bona fide <see cref="BaseSearcher"/> instance with a semantic Search method which 
        ///     takes action-item or property decisions based upon established search parameters.
        ///     
        ///     <see cref="DesignMatrixRow"/> has properties defined by RDL-spec, but lets the searcher decide exactly what and if properties should considered 
        ///     or contribute to search evaluation.
        /// </remarks>
        internal override void PerformSearch(BaseSearcher searcher)
        {
            searcher.Search(this, "Height", Height);

            // Always call the base implementation to pick up known or unknown items
            base.PerformSearch(searcher);
        }

        /// <summary>
        /// Adjusts the candidate height size delta value if necessary to allow the resize action semantics to result in a successful resize
        /// </summary>
        internal override double AdjustCanvasStretchBottomDelta(double delta)
        {
            // Only a negative delta, which shrinks the row, is checked against the cells and the
            // grouping headers. Growth is returned unchanged.
            if (delta < 0)
            {
                DesignMatrix matrix;
                if (TryFindAncestor(out matrix))
                {
                    // adjust delta based on layout items of cells
                    foreach (DesignMatrixCell cell in _matrixCells)
                    {
                        delta = cell.AdjustCanvasStretchBottomDelta(delta);
                    }

                    // adjust delta based on layout items of groupings
                    foreach (DesignRowGrouping rowGrouping in matrix.RowGroupings)
                    {
                        if (rowGrouping.IsDynamic)
                        {
                            foreach (LayoutDesignItem designItem in rowGrouping.DynamicRows.DesignItems)
                            {
                                delta = designItem.AdjustCanvasStretchBottomDelta(delta);
                            }
                            // Unlike the column case, the subtotal of a dynamic row grouping is
                            // checked for every row, not only the first.
                            if (rowGrouping.DynamicRows.IsSubtotalVisible)
                            {
                                foreach (LayoutDesignItem designItem in rowGrouping.DynamicRows.Subtotal.DesignItems)
                                {
                                    delta = designItem.AdjustCanvasStretchBottomDelta(delta);
                                }
                            }
                        }
                        else
                        {
                            // Static row headers are matched by this row's index. When the row is
                            // not in MatrixRows the index is -1 and the static grouping is
                            // skipped.
                            int rowIndex = matrix.MatrixRows.IndexOf(this);
                            if (rowIndex >= 0)
                            {
                                // The static grouping must have an entry at this row index, or
                                // StaticRows[rowIndex] throws.
                                foreach (LayoutDesignItem designItem in rowGrouping.StaticRows[rowIndex].DesignItems)
                                {
                                    delta = designItem.AdjustCanvasStretchBottomDelta(delta);
                                }
                            }
                        }
                    }
                }
            }

            return delta;
        }

        /// <summary>
        /// If necessary, adjust the minimum width requirement of the design item
        /// </summary>
        internal override void EnsureLargeEnough(double offsetX, double offsetY, double minExtentX, double minExtentY)
        {
            // Nothing is adjusted unless the direct parent is a DesignMatrix.
            DesignMatrix matrix = DesignParent as DesignMatrix;
            if (matrix != null)
            {
                double totalMinExtentX = offsetX + minExtentX;
                double totalMinExtentY = offsetY + minExtentY;

                // Verify we have enough width
                if (CanvasWidth < totalMinExtentX)
                {
                    int columnCount = matrix.MatrixColumns.Count;
                    // The required width is split evenly over all columns, and every column is set
                    // to that share. For example, 120 needed across 4 columns sets each to 30.
                    // Each assignment goes through DesignMatrixColumn.CanvasWidth, which runs the
                    // matrix size processing when the value changes.
                    double newWidth = totalMinExtentX / columnCount;
                    foreach (DesignMatrixColumn column in matrix.MatrixColumns)
                    {
                        column.CanvasWidth = newWidth;
                    }
                }

                // verify our height
                if (CanvasHeight < totalMinExtentY)
                {
                    // Height is set on this row alone, while width is shared out over all columns.
                    CanvasHeight = totalMinExtentY;
                }
            }
        }

        /// <summary>
        /// Returns a boolean indicating if the given property name affects manipulation properties like Location and Size.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>true if the property name affects location and size; otherwise, false (default).</returns>
        public override bool AffectsManipulationProperties(string propertyName)
        {
            // Height can affect our Canvas size
            return propertyName == "Height" ||
                base.AffectsManipulationProperties(propertyName);
        }

        protected override void RefreshVisualSizeProperties()
        {
            // The base sizes are refreshed before Height.
            base.RefreshVisualSizeProperties();

            // size properties
            Height.Refresh();
        }

        /// <summary>
        /// Converts the size properties from absolute to relative or relative to absolute.
        /// </summary>
        protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
        {
            // The base properties are converted before Height, using the same options and change
            // context.
            base.ConvertSizeProperties(convertOptions, context);

            ConvertSizeProperty(Height, convertOptions, context);
        }

        #endregion Methods 
    }

    /// <summary>
    /// A programmatic collection of matrix row groupings.
    /// </summary>
    [Serializable]
    internal class DesignMatrixRows : ObservableFacadeCollection<DesignMatrixRow, ReportEngine.Core.MatrixRow>
    {
        #region Fields (1) 

        private ReportEngine.Core.MatrixRows _rdlMatrixRows;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Creates a new MatrixRow collection instance.
        /// </summary>
        /// <param name="parent">The parent design facade acting as a wrapper.</param>
        /// <param name="rdlMatrixRows">The original RDL matrix row collection to wrap.</param>
        internal DesignMatrixRows(BaseDesignItem parent, ReportEngine.Core.MatrixRows rdlMatrixRows)
            : base("MatrixRows", parent, rdlMatrixRows.Items)
        {
            _rdlMatrixRows = rdlMatrixRows;
        }
        #endregion Constructors 
        
        #region Methods (1) 

        /// <summary>
        /// Creates a new MatrixRow instance from the underlying RDL item.
        /// </summary>
        /// <param name="parent">The parent facade item of the instance to be created.</param>
        /// <param name="rdlItem">The root RDL element to wrap.</param>
        /// <returns>Returns the fully initialized wrapper.</returns>
        protected internal override DesignMatrixRow CreateItem(BaseDesignItem parent, ReportEngine.Core.MatrixRow rdlItem)
        {
            return new DesignMatrixRow(parent, rdlItem);
        }

        #endregion Methods 
    }
}
