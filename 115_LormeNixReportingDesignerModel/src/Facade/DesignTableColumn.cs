namespace LormeNix.Reporting.DesignerModel.Facade
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows;
    using System.Xml;

    using Attributes;

    using LormeNix.Reporting.DesignerModel.Helpers;
    using LormeNix.Reporting.DesignerModel.Layout;
    using LormeNix.Reporting.DesignerModel.Search;
    using LormeNix.Reporting.ReportEngine.Core;
    using LormeNix.Reporting.Resources;

    /// <summary>
    /// Represents the design information for a single column within a table.
    /// </summary>
    public class DesignTableColumn : VisualDesignItem
    {
        private TableColumn _rdlTableColumn;
        private DesignRSize _width;
        private DesignVisibility _visibility;
        private DesignExpression _dynamicWidth;

        /// <summary>
        /// Each missing RDL part (FixedWidth, Visibility, DynamicWidth) is created on the
        /// underlying element before its design wrapper is built, so the wrappers never wrap null
        /// and the created nodes stay attached to the RDL column.
        /// </summary>
        internal DesignTableColumn(BaseDesignItem parent, TableColumn rdlColumn)
            : base(parent, rdlColumn)
        {
            UsesEditor = true;
            _rdlTableColumn = rdlColumn;
            if (_rdlTableColumn.FixedWidth == null)
            {
                _rdlTableColumn.FixedWidth = CreateRDLRSize(RelativeTo.NotSet);
            }

            _width = new DesignRSize(this, _rdlTableColumn.FixedWidth);
            _width.PropertyChanged += OnWidthPropertyChanged;

            if (_rdlTableColumn.Visibility == null)
            {
                _rdlTableColumn.Visibility = CreateRDLVisibility();
            }

            _visibility = new DesignVisibility(this, _rdlTableColumn.Visibility);

            if (_rdlTableColumn.DynamicWidth == null)
            {
                // DynamicWidth is seeded from Width only when it is absent, so a new column starts
                // with a constant expression equal to its fixed width; this needs _width to exist
                // first.
                _rdlTableColumn.DynamicWidth = CreateRDLExpression(ExpressionType.ReportUnit);

                // Make it match whatever the value of Width is.
                _rdlTableColumn.DynamicWidth.Source = _width.Original;
            }

            _dynamicWidth = new DesignExpression(this, _rdlTableColumn.DynamicWidth);
        }

        /// <summary>
        /// Gets the canvas horizontal offset of the table column header.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                // The left edge is the table's left plus the widths of every column before this
                // one. For example, columns of 100 and 80 put the third column at table left +
                // 180. If the column is not in the list, IndexOf returns -1 and the loop adds
                // nothing.
                double canvasOffsetLeft = CalculateParentOffsetLeft();
                DesignTable table = DesignParent as DesignTable;
                if (table != null)
                {
                    int index = table.Columns.IndexOf(this);
                    for (int i = 0; i < index; i++)
                    {
                        canvasOffsetLeft += table.Columns[i].CanvasWidth;
                    }
                }

                return canvasOffsetLeft;
            }
            
            // Position comes from the table and the column order, so assignments are ignored.
            set
            {
            }
        }

        /// <summary>
        /// Gets the canvas vertical offset of the table column.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                double canvasOffsetTop = CalculateParentOffsetTop();
                return canvasOffsetTop;
            }

            set
            {
            }
        }

        /// <summary>
        /// Gets the display width of the table column header.
        /// </summary>
        [Category("DesignerModel_CategoryName_DesignSurface")]
        [CategoryPriority(10)]
        [Description("DesignerModel_DesignTableColumn_Description_Width")]
        [DisplayNameKey("DesignerModel_DesignTableColumn_PropertyName_Width")]
        [Expandable(ExpansionMode.VisibleOnly)]
        [Priority(0)]
        [LivePreview(LivePreviewPropertyMode.NotSupported)]
        public DesignRSize Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Gets the expresssion for the width of a table column.
        /// </summary>
        /// <remarks>
        /// Allows both expressions and RSize values.
        /// </remarks>
        [Category("DesignerModel_CategoryName_Layout")]
        [CategoryPriority(0)]
        [Description("DesignerModel_DesignTableColumn_Description_DynamicWidth")]
        [DisplayNameKey("DesignerModel_DesignTableColumn_PropertyName_DynamicWidth")]
        [Priority(0)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignExpression DynamicWidth
        {
            get { return _dynamicWidth; }
        }

        /// <summary>
        /// Gets and sets the display width of the table column.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                // Always refer to this RSize's LayoutValue.
                return _width.LayoutValue;
            }

            // A negative width is clamped to zero. When DynamicWidth is a valid constant, the new
            // size is written into the expression and Width is resynced from it, so the two stay
            // equal. Otherwise only the fixed Width changes. The table layout is refreshed only
            // when a value actually changed.
            set
            {
                bool changed = false;
                double cappedWidth = Math.Max(0.0, value);
                if (_dynamicWidth.IsValidExpression &&
                    _dynamicWidth.IsConstantExpression())
                {
                    // A null or empty evaluation leaves both values untouched and changed stays
                    // false, so no layout refresh follows.
                    string evaluatedExpression = _dynamicWidth.DesignTimeEvaluate(false) as string;
                    if (!String.IsNullOrEmpty(evaluatedExpression))
                    {
                        // A temporary RSize parses the evaluated text, so the new layout value
                        // keeps the expression's own unit when it is written back.
                        DesignRSize rsizeCopy = new DesignRSize(this, evaluatedExpression, RelativeTo.NotSet);
                        if (rsizeCopy.LayoutValue != cappedWidth)
                        {
                            changed = true;
                            rsizeCopy.LayoutValue = cappedWidth;
                            _dynamicWidth.Expression = rsizeCopy.Original;
                            // Width takes the constant symbol of the updated expression rather
                            // than cappedWidth directly, so both properties end up holding the
                            // same text.
                            _width.Original = _dynamicWidth.GetConstantSymbol();

                            // Refresh associated UI properties.
                            OnPropertyChanged("DynamicWidth");
                        }
                    }
                }
                else
                {
                    // Update width right away.
                    if (_width.LayoutValue != cappedWidth)
                    {
                        changed = true;
                        _width.LayoutValue = cappedWidth;
                    }
                }

                // Trigger layout update.
                if (changed)
                {
                    ObservableItem table;
                    if (TryFindAncestor(typeof(DesignTable), out table))
                    {
                        (table as DesignTable).OnLayoutChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Gets and sets the display height of the table column.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            // A column spans the full height of its table. It reports 0 when the parent is not a
            // DesignTable.
            get
            {
                double height = 0.0;
                DesignTable parentTable = DesignParent as DesignTable;
                if (parentTable != null)
                {
                    height = parentTable.CanvasHeight;
                }

                return height;
            }

            set { }
        }

        /// <summary>
        /// Gets the design visibility settings.
        /// </summary>
        [Category("DesignerModel_CategoryName_Layout")]
        [Expandable(ExpansionMode.ExpandedOnly)]
        [Priority(10)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignVisibility Visibility
        {
            get { return _visibility; }
        }

        /// <summary>
        /// Gets a string identifier describing the table column header.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName
        {
            get { return ReportingResourceHelper.GetResourceString("DesignerModel_DesignTableColumn_DesignName"); }
        }

        /// <summary>
        /// Internal initializer for derived classes that are not fully populated.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get { return _width.IsPopulated; }
        }

        /// <summary>
        /// Gets the minimum table column width required.
        /// </summary>
        [Expandable(ExpansionMode.NotVisible)]
        public double MinimumWidthRequired
        {
            // The minimum width is the largest width any cell in this column needs across the
            // table header, footer, details and every group header and footer. It is 0 when there
            // is no table ancestor.
            get
            {
                double minimumRequiredWidth = 0.0;

                // Ascend "Type Hierarchy" for the width(s) of the parent design table.
                ObservableItem table;
                if (TryFindAncestor(typeof(DesignTable), out table))
                {
                    // Determine which column is being updated.
                    DesignTable designTable = table as DesignTable;
                    int index = designTable.Columns.IndexOf(this);

                    // Determine the minimum width required by the table body, which includes the
                    // header and footer rows, then the details row.
                    double tableBodyRequiredWidth = Math.Max(designTable.MinimumTablePartWidth(designTable.Header, index),
                                                             designTable.MinimumTablePartWidth(designTable.Footer, index));
                    tableBodyRequiredWidth = Math.Max(tableBodyRequiredWidth, designTable.MinimumTablePartWidth(designTable.Details, index));

                    // Determine the minimum width required by preceeding-groups, which includes their
                    // header and footer rows.
                    double precedingGroupsRequiredWidth = 0.0;
                    double subsequentGroupsRequiredWidth = 0.0;
                    // Despite their names, the two running maxima cover every group's header and
                    // footer respectively, not only groups before or after a position.
                    foreach (DesignTableGroup group in designTable.Groups)
                    {
                        precedingGroupsRequiredWidth = Math.Max(precedingGroupsRequiredWidth, designTable.MinimumTablePartWidth(group.Header, index));
                        subsequentGroupsRequiredWidth = Math.Max(subsequentGroupsRequiredWidth, designTable.MinimumTablePartWidth(group.Footer, index));
                    }

                    double groupsRequiredWidth = Math.Max(precedingGroupsRequiredWidth, subsequentGroupsRequiredWidth);

                    // Validate minimum table column width.
                    minimumRequiredWidth = Math.Max(minimumRequiredWidth, groupsRequiredWidth);
                    minimumRequiredWidth = Math.Max(minimumRequiredWidth, tableBodyRequiredWidth);
                }

                // Return the minimum required width.
                return minimumRequiredWidth;
            }
        }

        /// <summary>
        /// Gets whether the table column header can be moved horizontally.
        /// </summary>
        public override bool CanMoveX
        {
            get
            {
                DesignTable designTable = DesignParent as DesignTable;
                return designTable != null && designTable.CanMoveX;
            }
        }

        /// <summary>
        /// Gets whether the table column header can be moved vertically.
        /// </summary>
        public override bool CanMoveY
        {
            get
            {
                DesignTable designTable = DesignParent as DesignTable;
                return designTable != null && designTable.CanMoveY;
            }
        }

        /// <summary>
        /// Gets whether the table column header can be resized from the top edge.
        /// </summary>
        public override bool CanResizeNorth
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the table column header can be resized from the right edge.
        /// </summary>
        public override bool CanResizeEast
        {
            // Dragging the right edge is allowed only while Width is a plain size; an expression
            // width can't be resized on the canvas.
            get { return !_width.IsExpression; }
        }

        /// <summary>
        /// Gets whether the table column header can be resized from the bottom edge.
        /// </summary>
        public override bool CanResizeSouth
        {
            get { return false; }
        }

        /// <summary>
        /// Gets whether the table column header can be resized from the left edge.
        /// </summary>
        public override bool CanResizeWest
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the width used by the base DesignItem and other canvas items to support resizing.
        /// </summary>
        public override DesignRSize ResizeWidth
        {
            get { return _width; }
        }

        /// <summary>
        /// Handle conversion of the design item to RDL element information.
        /// </summary>
        /// <param name="writer">Primary container used to write XML.</param>
        internal override void ToXml(XmlWriter writer)
        {
            // Start this element.
            writer.WriteStartElement("TableColumn");

            // Write Width, DynamicWidth, and Visibility child elements.
            RdlPersistenceHelper.Serialize(writer, "Width", _width);

            // Visibility-Element
            if (_visibility.IsPopulated)
            {
                // Visibility and DynamicWidth are written only when populated, while Width is
                // always written.
                RdlPersistenceHelper.Serialize(writer, _visibility);
            }

            // Only write the DynamicWidth if it has actually been defined.
            if (_dynamicWidth.IsPopulated)
            {
                RdlPersistenceHelper.Serialize(writer, "DynamicWidth", _dynamicWidth);
            }

            // End this element off.
            writer.WriteEndElement();
        }

        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            List<DesignProperty> props = base.GetComparisonProperties(beingExpanded);

            // When DynamicWidth is a valid constant, Width mirrors it, so Width is dropped from
            // comparison to avoid reporting the same difference twice.
            if (_dynamicWidth.IsValidExpression && _dynamicWidth.IsConstantExpression())
            {
                RemoveProperty(props, "Width", typeof(DesignRSize));
            }

            return props;
        }

        internal override void PerformSearch(BaseSearcher searcher)
        {
            searcher.Search(this, "DynamicWidth", DynamicWidth);
            searcher.Search(this, "Hidden", Visibility.Hidden);
            // Width is searched only when DynamicWidth is a real expression (starting with "=").
            // For a constant, the DynamicWidth search already covers the same value.
            if (DynamicWidth.Expression.StartsWith("="))
            {
                searcher.Search(this, "Width", Width);
            }

            base.PerformSearch(searcher);
        }

        /// <summary>
        /// Deletes this table column header.
        /// </summary>
        public override void Delete()
        {
            // The index must be read before RemoveAt, because every row then drops the cell at
            // that same index so that rows stay aligned with the columns. This assumes the parent
            // is a DesignTable that contains this column.
            DesignTable designTable = DesignParent as DesignTable;
            int index = designTable.Columns.IndexOf(this);
            designTable.Columns.RemoveAt(index);
            base.Delete();

            // Remove rows at that particular column.
            foreach (DesignTableRow row in designTable.Header.TableRows)
            {
                row.OnColumnDeleted(index);
            }

            foreach (DesignTableRow row in designTable.Details.TableRows)
            {
                row.OnColumnDeleted(index);
            }

            foreach (DesignTableRow row in designTable.Footer.TableRows)
            {
                row.OnColumnDeleted(index);
            }

            foreach (DesignTableGroup group in designTable.Groups)
            {
                foreach (DesignTableRow row in group.Header.TableRows)
                {
                    row.OnColumnDeleted(index);
                }

                foreach (DesignTableRow row in group.Footer.TableRows)
                {
                    row.OnColumnDeleted(index);
                }
            }

            // The layout refresh and the VisualChildren notification come last, so the canvas
            // rebuilds from the already-updated rows.
            designTable.OnLayoutChanged();
            designTable.OnPropertyChanged("VisualChildren");
        }

        /// <summary>
        /// Inserts a new table column before this one.
        /// </summary>
        /// <returns>The new table column.</returns>
        public DesignTableColumn InsertColumnBefore()
        {
            DesignTableColumn newCol = null;
            DesignTable designTable = DesignParent as DesignTable;
            int index = designTable.Columns.IndexOf(this);
            // When the column is not in the table, IndexOf returns -1; nothing is inserted and
            // null is returned.
            if (index >= 0)
            {
                newCol = designTable.InsertColumnAt(index);
            }

            return newCol;
        }

        /// <summary>
        /// Inserts a new table column after this one.
        /// </summary>
        /// <returns>The new table column.</returns>
        public DesignTableColumn InsertColumnAfter()
        {
            DesignTableColumn newCol = null;
            DesignTable designTable = DesignParent as DesignTable;
            int index = designTable.Columns.IndexOf(this);
            if (index >= 0)
            {
                // Inserting at index + 1 also works for the last column, where it appends.
                newCol = designTable.InsertColumnAt(index + 1);
            }

            return newCol;
        }

        /// <summary>
        /// Duplicates this table column.
        /// </summary>
        /// <returns>The new table column.</returns>
        public DesignTableColumn Duplicate()
        {
            DesignTable designTable = this.DesignParent as DesignTable;
            int index = designTable.Columns.IndexOf(this);
            if (index >= 0)
            {
                return designTable.DuplicateColumn(index);
            }

            return null;
        }

        /// <summary>
        /// Move this table column to the left by one.
        /// </summary>
        public void MoveColumnLeft()
        {
            DesignTable designTable = DesignParent as DesignTable;
            int index = designTable.Columns.IndexOf(this);
            // The first column cannot move left, and a column missing from the table gives -1,
            // which also fails this check.
            if (index > 0)
            {
                designTable.SwapColumns(index - 1, index);
            }
        }

        /// <summary>
        /// Move this table column to the right by one.
        /// </summary>
        public void MoveColumnRight()
        {
            DesignTable designTable = DesignParent as DesignTable;
            int index = designTable.Columns.IndexOf(this);
            // The last column cannot move right.
            if (index >= 0 && index < designTable.Columns.Count - 1)
            {
                designTable.SwapColumns(index, index + 1);
            }
        }

        /// <summary>
        /// Returns the number of columns before this column that are currently selected.
        /// </summary>
        /// <returns>
        /// The number of columns before this column that are currently selected.
        /// </returns>
        public int GetPreviouslySelectedColumnCount()
        {
            DesignTable designTable = DesignParent as DesignTable;
            int previouslySelectedColumns = 0;
            int index = designTable.Columns.IndexOf(this);
            // Only columns to the left are counted. For example, if columns 0 and 2 are selected,
            // column 3 returns 2.
            for (int i = 0; i < index; i++)
            {
                if (designTable.Columns[i].IsSelected)
                {
                    previouslySelectedColumns++;
                }
            }

            return previouslySelectedColumns;
        }

        /// <summary>
        /// Handle "Width" property changed event.
        /// </summary>
        /// <param name="sender">Object instance that generated the event.</param>
        /// <param name="e">Event arguments object containing event data.</param>
        private void OnWidthPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ObservableItem table;
            if (TryFindAncestor(typeof(DesignTable), out table))
            {
                (table as DesignTable).OnLayoutChanged();
            }
        }

        /// <summary>
        /// Handle child property changed event.
        /// </summary>
        /// <param name="child">Design item with the changed property.</param>
        /// <param name="propertyName">Property that changed.</param>
        protected override void OnChildPropertyChanged(ObservableItem child, string propertyName)
        {
            // A change to Width only refreshes the canvas width. A change to DynamicWidth that is
            // a valid constant copies its symbol into Width, keeping the two in step.
            if (child == _width)
            {
                OnNonDesignPropertyChanged("CanvasWidth");
            }
            else if (child == _dynamicWidth)
            {
                if (_dynamicWidth.IsValidExpression &&
                    _dynamicWidth.IsConstantExpression())
                {
                    _width.Original = _dynamicWidth.GetConstantSymbol();
                    OnNonDesignPropertyChanged("Width");
                    OnNonDesignPropertyChanged("CanvasWidth");
                }
            }
        }

        /// <summary>
        /// Adjusts the desired delta for stretching the right edge provided the specific constraints of the design item.
        /// </summary>
        /// <param name="delta">Original amount to stretch/shrink the right edge in canvas units.</param>
        /// <returns>Modified amount to stretch/shrink the right edge in canvas units.</returns>
        internal override double AdjustCanvasStretchRightDelta(double delta)
        {
            // Growing is capped by the free space to the right of the table inside the parent's
            // legal bounds, and by 96000 overall. Shrinking is floored at MinimumWidthRequired.
            // This assumes a DesignTable ancestor with a visual parent; otherwise parentTable is
            // null.
            double canvasWidth = this.CanvasWidth + delta;
            DesignTable parentTable = null;
            ObservableItem table = null;

            // Ascend "Type Hierarchy" for the parent design table.
            if (TryFindAncestor(typeof(DesignTable), out table))
            {
                parentTable = table as DesignTable;
            }

            Rect parentCanvasBounds = (parentTable.DesignParent as VisualDesignItem).CalculateLegalCanvasBounds();

            // Validate against the minimum / maximum amount.
            if (delta < 0.0)
            {
                // Validate against minimum amount.
                double minimumRequiredWidth = this.MinimumWidthRequired;
                if (canvasWidth < minimumRequiredWidth)
                {
                    delta = minimumRequiredWidth - this.CanvasWidth;
                }
            }
            else
            {
                // With star-sized columns, only the fixed columns' width counts as used space.
                double currentTableWidth = parentTable.HasStarSizedColumns ? RSize.ConvertDouble(parentTable.FixedColumnsWidth, RSizeUnit.Points, RSizeUnit.WpfUnits) : parentTable.CanvasWidth;
                double parentCanvasSpace = parentCanvasBounds.Right - (parentTable.CanvasLeft + currentTableWidth);

                // Validate against maximum amount.
                double maximumAllowedWidth = Math.Min(96000.0, parentCanvasSpace + this.CanvasWidth);
                if (canvasWidth > maximumAllowedWidth)
                {
                    delta = maximumAllowedWidth - this.CanvasWidth;
                }
            }

            return delta;
        }

        /// <summary>
        /// Returns whether a named property, which has changed, affects table column manipulation
        /// in such a way we need to notify the canvas.
        /// </summary>
        /// <param name="propertyName">Name of the property that changed.</param>
        /// <returns>
        /// True if the change in the property warrants something visible to change in the UI.
        /// Otherwise false to avoid unnecessary UI refresh.
        /// </returns>
        public override bool AffectsManipulationProperties(string propertyName)
        {
            return propertyName == "Width" || base.AffectsManipulationProperties(propertyName);
        }

        /// <summary>
        /// Allows the design item to handle any special refreshing they need.
        /// </summary>
        protected override void RefreshVisualSizeProperties()
        {
            base.RefreshVisualSizeProperties();
            this.Width.Refresh();
        }

        /// <summary>
        /// Converts the size properties for a design item based on the supplied criteria.
        /// </summary>
        /// <param name="convertOptions">Criteria to use for the conversion.</param>
        /// <param name="context">Context object that should be used to record the change.</param>
        protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
        {
            base.ConvertSizeProperties(convertOptions, context);
            ConvertDynamicSizeProperties(Width, DynamicWidth, "DynamicWidth", convertOptions, context);
        }
    }
}
