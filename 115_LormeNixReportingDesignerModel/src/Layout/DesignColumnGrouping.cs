/*
 * Wraps one column grouping of a matrix from the report definition as a visual designer item,
 * filling in any missing height, dynamic-column and static-column parts of the definition object
 * and building designer wrappers around them. Its canvas position and width are computed from the
 * parent matrix on every read. Only the height is stored, and only the bottom edge can be resized;
 * a height change is passed back to the matrix through ProcessSizeChange. Whether the grouping
 * counts as dynamic depends solely on having no static columns. That choice controls which
 * children, properties, comparison children and search targets are used, and how far it may
 * shrink.
 */
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace LormeNix.Reporting.DesignerModel.Layout
{
    #region Class: DesignColumnGrouping
    /// <summary>
    /// Summary description for DesignColumnGrouping.
    /// </summary>
    [Serializable]
    public class DesignColumnGrouping : VisualDesignItem
    {
        /// <summary>
        /// Definition object behind this item; after the constructor runs, its Height,
        /// DynamicColumns and StaticColumns are never null.
        /// </summary>
        private ColumnGrouping _rdlColumnGrouping;

        #region --Height Property--
        /// <summary>
        /// Wraps the definition's Height; the constructor subscribes OnHeightPropertyChanged to it,
        /// so edits made through this object also reach the matrix layout.
        /// </summary>
        private DesignRSize _height;
        [Expandable(ExpansionMode.NotVisible)]
        public override string DesignName { get { return IsDynamic ? ReportingResourceHelper.GetResourceString("DesignerModel_DesignColumnGrouping_DesignName") : ReportingResourceHelper.GetResourceString("DesignerModel_DesignColumnGrouping_DesignName_Static"); } }

        public override string ObjectTypeText { get { return DesignName;} }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                double result = 0;
                // Placed just right of the matrix's row-group area, for example a matrix at left
                // 50 with total row-group width 80 gives 130; without a DesignMatrix parent the
                // result is 0.
                DesignMatrix designMatrix = DesignParent as DesignMatrix;
                if (designMatrix != null)
                {
                    result = designMatrix.CanvasLeft + designMatrix.TotalRowGroupWidth;
                }

                return result;
            } 
            // Assignments are discarded; the left edge is always recomputed from the matrix.
            set
            {
                
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                double result = 0;
                DesignMatrix designMatrix = DesignParent as DesignMatrix;
                if (designMatrix != null)
                {
                    result = designMatrix.CanvasTop;

                    // Compensate for any column groupings that are nested above this instance.
                    foreach (DesignColumnGrouping item in designMatrix.ColumnGroupings)
                    {
                        // Only the groupings listed before this one add their heights; for
                        // groupings of heights 20 and 30, the second starts 20 below the matrix
                        // top. If this instance is not in the list, every height is added.
                        if (item == this)
                        {
                            break;
                        }

                        result += item.Height.LayoutValue;
                    }
                }

                return result;
            }
             // Assignments are discarded; the top is always derived from the matrix and the
             // groupings above.
             set
            {
                 
            }
        }



        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                double result = 0;
                DesignMatrix designMatrix = DesignParent as DesignMatrix;
                if (designMatrix != null)
                {
                    // The width is the sum of all matrix column widths, for example 40 + 60 = 100;
                    // a matrix with no columns gives 0.
                    foreach (DesignMatrixColumn item in designMatrix.MatrixColumns)
                    { 
                        result += item.Width.LayoutValue;
                    }
                }

                return result;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Gets the height of the report item.
        /// </summary>
        /// <value>The height of the report item.</value>
        [Expandable(ExpansionMode.VisibleOnly)]
        [Category("DesignerModel_CategoryName_Layout")]
        [System.ComponentModel.Description("DesignerModel_DesignColumnGrouping_Description_Height")]
        [Priority(0)]
        [CategoryPriority(30)]
        [LivePreview(LivePreviewPropertyMode.Refresh)]
        public DesignRSize Height { get { return _height; } }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight 
        {
            get { return _height.LayoutValue; }
            set
            {
                // Negative heights are clamped to 0, and an unchanged value raises no
                // notifications.
                double newValue = Math.Max(value, 0);
                if (_height.LayoutValue != newValue)
                {
                    _height.LayoutValue = newValue;
                    OnPropertyChanged("Height");
                    OnNonDesignPropertyChanged("CanvasHeight");
                    // Notifies the matrix directly, passing the size object as sender; the same
                    // handler is also attached to the size object's PropertyChanged.
                    OnHeightPropertyChanged(_height, null);
                }
            }
        }

        private void OnHeightPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DesignMatrix designMatrix;
            if (this.TryFindAncestor<DesignMatrix>(out designMatrix))
            {
                // The matrix re-lays out starting from this grouping's position in its
                // ColumnGroupings list; nothing happens without a DesignMatrix ancestor.
                int i = designMatrix.ColumnGroupings.IndexOf(this);
                designMatrix.ProcessSizeChange(DesignMatrix.Component.ColumnGrouping, i, true);
            }
        }

        #endregion

        #region --VisualItems Property--
        [Expandable(ExpansionMode.NotVisible)]
        public override List<VisualDesignItem> VisualChildren
        {
            get
            {
                // A new list is built on each read. Static groupings expose the items of every
                // static column; dynamic ones expose the dynamic column items plus the subtotal
                // when it is visible.
                List<VisualDesignItem> designItems = new List<VisualDesignItem>();
                if (_staticColumns.Count > 0)
                {
                    foreach (DesignStaticColumn item in _staticColumns)
                    {
                        designItems.AddRange(item.DesignItems);
                    }
                }
                else
                {
                    designItems.AddRange(_dynamicColumns.DesignItems);

                    if (_dynamicColumns.IsSubtotalVisible)
                    {
                        designItems.Add(_dynamicColumns.Subtotal);
                    }
                }

                return designItems;
            }
        }
        #endregion
        #region --IsDynamic Property--

        [Expandable(ExpansionMode.NotVisible)]
        public bool IsDynamic
        {
            // Having even one static column makes the grouping static, whatever the dynamic
            // columns hold.
            get { return (_staticColumns.Count == 0); }
        }

        #endregion

        #region --DynamicColumns Property--

        private DesignDynamicColumns _dynamicColumns;
        [Expandable(ExpansionMode.NotVisible)]
        public DesignDynamicColumns DynamicColumns
        {
            get { return _dynamicColumns; }
            set
            {
                // Notification is raised only when a different object is assigned.
                if (_dynamicColumns != value)
                {
                    _dynamicColumns = value;
                    OnPropertyChanged("DynamicColumns");
                }
            }
        }

        #endregion

        #region --StaticColumns Property--

        private DesignStaticColumns _staticColumns;

        [Expandable(ExpansionMode.NotVisible)]
        public ObservableCollection<DesignStaticColumn> StaticColumns
        {
            get { return _staticColumns; }
        }

        #endregion

        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated { get { return _height.IsPopulated && (_dynamicColumns.IsPopulated || _staticColumns.Count > 0); } }

        [Expandable(ExpansionMode.NotVisible)]
        public override string HelpContext
        {
            get
            {
                // Static groupings always use this fixed context; dynamic ones defer to the base
                // class.
                string context = "DesignColumnHeaders";
                if (IsDynamic)
                {
                    context = base.HelpContext;
                }

                return context;
            }
        }

        public override bool CanMoveX
        {
            get
            {
                DesignMatrix designMatrix;
                // Moving is delegated to the enclosing matrix; without one, the grouping cannot
                // move.
                return (TryFindAncestor<DesignMatrix>(out designMatrix) && designMatrix.CanMoveX);
            }
        }

        public override bool CanMoveY
        {
            get
            {
                DesignMatrix designMatrix;
                return (TryFindAncestor<DesignMatrix>(out designMatrix) && designMatrix.CanMoveY);
            }
        }

        public override bool CanResizeNorth
        {
            get { return false; }
        }

        public override bool CanResizeEast
        {
            get { return false; }
        }

        /// <summary>
        /// Bottom-edge resizing is refused while the height is an expression rather than a fixed
        /// size.
        /// </summary>
        public override bool CanResizeSouth
        {
            get { return !_height.IsExpression; }
        }

        public override bool CanResizeWest
        {
            get { return false; }
        }

        /// <summary>
        /// Returns the same size object as Height, so resizing edits the stored height.
        /// </summary>
        public override DesignRSize ResizeHeight { get { return _height; } }

        internal DesignColumnGrouping(BaseDesignItem parent, ColumnGrouping rdlColumnGrouping)
            : base(parent, rdlColumnGrouping)
        {
            _rdlColumnGrouping = rdlColumnGrouping;

            UsesEditor = true;
            
            // Create height     
            if (_rdlColumnGrouping.Height == null)
            {
                // A missing height is created before the wrapper below, so the wrapper always
                // wraps a non-null object.
                _rdlColumnGrouping.Height = CreateRDLRSize(RelativeTo.Height);
            }

            _height = new DesignRSize(this, _rdlColumnGrouping.Height);
            _height.PropertyChanged += new PropertyChangedEventHandler(OnHeightPropertyChanged);

            // Create Dynamic Columns     
            if (_rdlColumnGrouping.DynamicColumns == null)
            {
                _rdlColumnGrouping.DynamicColumns = CreateRDLDynamicColumns();
            }

            // Same pattern as the height: the default dynamic columns are written into the
            // definition first, then wrapped.
            _dynamicColumns = new DesignDynamicColumns(this, _rdlColumnGrouping.DynamicColumns);
         
            // Create Static Columns     
            if (_rdlColumnGrouping.StaticColumns == null)
            {
                _rdlColumnGrouping.StaticColumns = CreateRDLStaticColumns();
            }

            // Static columns are wrapped last; IsDynamic and VisualChildren read this collection
            // from here on.
            _staticColumns = new DesignStaticColumns(this, _rdlColumnGrouping.StaticColumns);
        }


        /// <summary>
        /// Adjust the report item height to stay within the container (will be restored to original height during the process).
        /// </summary>
        public void AdjustHeightForPadding()
        {
            // Acts only when top or bottom padding is positive. The padding is added to the height
            // in points and written back as an invariant-culture string: 20pt with padding 2 and 3
            // becomes "25.00pt".
            if (ResolvedStyle.PaddingTop > 0 ||
                ResolvedStyle.PaddingBottom > 0)
            {
                double adjustedHeight = Height.Points + ResolvedStyle.PaddingBottom + ResolvedStyle.PaddingTop;
                Height.Original = string.Format(CultureInfo.InvariantCulture, "{0:0.00}pt", adjustedHeight);
            }
        }

        #region Design Properties

        /// <summary>
        /// If this is a headers column grouping, remove properties that should not appear.
        /// </summary>
        /// <param name="properties"></param>
        /// <returns></returns>
        private List<DesignProperty> ApplyColumnGroupingPropertyChanges(List<DesignProperty> properties)
        {
            // Edits the given list in place and returns that same list to the callers below.
            ObservableItem.RemoveProperty(properties, "PageBreakAtStart", typeof(DesignExpression));
            ObservableItem.RemoveProperty(properties, "PageBreakAtEnd", typeof(DesignExpression));
            ObservableItem.RemoveProperty(properties, "Hidden", typeof(DesignExpression)); // Cannot be top-level Hidden
            return properties;
        }

        public override List<DesignProperty> GetDesignProperties()
        {
            List<DesignProperty> designProperties = base.GetDesignProperties();

            // Dynamic column properties are appended before filtering, so the removed names
            // disappear even if the dynamic columns supply them.
            if (IsDynamic)
            {
                designProperties.AddRange(_dynamicColumns.GetDesignProperties());
            }

            return ApplyColumnGroupingPropertyChanges(designProperties);
        }

        public override List<DesignProperty> GetLivePreviewProperties()
        {
            List<DesignProperty> result = base.GetLivePreviewProperties();

            if (IsDynamic)
            {
                result.AddRange(_dynamicColumns.GetLivePreviewProperties());
            }

            return ApplyColumnGroupingPropertyChanges(result);
        }
        internal override List<DesignProperty> GetComparisonProperties(bool beingExpanded)
        {
            List<DesignProperty> result = base.GetComparisonProperties(beingExpanded);

            if (IsDynamic)
            {
                // The dynamic columns are always asked with true, whatever beingExpanded holds.
                result.AddRange(DynamicColumns.GetComparisonProperties(true));
            }

            return ApplyColumnGroupingPropertyChanges(result);
        }
        internal override List<DesignProperty> GetFormatPainterProperties()
        {
            List<DesignProperty> result = base.GetFormatPainterProperties();

            if (IsDynamic)
            {
                result.AddRange(DynamicColumns.GetFormatPainterProperties());
            }

            return ApplyColumnGroupingPropertyChanges(result);
        }

        #endregion
        
        #region Condition Tree

        /// <summary>
        /// Gets the comparison grandchildren of a producible design item.
        /// Note: Designers inheriting from this class can override this property to
        /// customize their tree. Typically they would call the base class
        /// implementation and make modifications to the returned list.
        /// </summary>
        public override List<BaseDesignItem> GetComparisonChildren()
        {
            List<BaseDesignItem> children = base.GetComparisonChildren();

            if (IsDynamic)
            {
                // The grouping goes first and its sort entries follow directly after it, ahead of
                // all children returned by the base class.
                children.Insert(0, DynamicColumns.Grouping);
                children.InsertRange(1, DynamicColumns.Sorting);
            }

            return children;
        }
        #endregion
        #region Delete
        public override void Delete()
        {
            // Do the base implementation
            base.Delete();
            
            // Once the base deletion is done, a dynamic grouping's name is taken out of the
            // report's DesignGroupingNames.
            if (IsDynamic)
            {
                // Remove from dictionary
                GetDesignReport().DesignGroupingNames.Remove(_dynamicColumns.Grouping.Name);
            }
        }

        #endregion
        #region Xml
        internal override void ToXml(XmlWriter writer, bool forceOutput)
        {
            // Child order is height, dynamic columns, then static columns; forceOutput is passed
            // only to the dynamic columns.
            writer.WriteStartElement("ColumnGrouping");

            RdlPersistenceHelper.Serialize(writer, "Height", _height);
            RdlPersistenceHelper.Serialize(writer, _dynamicColumns, forceOutput);
            _staticColumns.ToXml(writer);

            writer.WriteEndElement();
        }

        #endregion

        #region Search
        internal override void PerformSearch(BaseSearcher searcher)
        {
            // The height is always searched. Grouping, sort expressions and subtotal flag are
            // searched only for populated dynamic groupings, with a null Sorting skipped, and the
            // base search runs last.
            searcher.Search(this, "Height", Height);
            if (IsDynamic && DynamicColumns.IsPopulated)
            {
                DynamicColumns.Grouping.PerformSearch(this, "Grouping", searcher);
                if (DynamicColumns.Sorting != null)
                {
                    foreach (DesignSortBy item in DynamicColumns.Sorting)
                    {
                        searcher.Search(this, "Sorting", item.SortExpression);
                    }
                }
                searcher.Search(this, "IsSubtotalVisible", DynamicColumns.IsSubtotalVisible);
            }

            base.PerformSearch(searcher);
        }
        #endregion

        #region DesignDragDropHelper Overrides
        internal override double AdjustCanvasStretchBottomDelta(double delta)
        {
            DesignMatrix designMatrix;
            // Only shrinking (negative delta) is limited by the matrix corner; each corner item
            // may reduce the shrink in turn, so a request of -30 that one item caps at -10
            // continues as -10.
            if (delta < 0 && TryFindAncestor(out designMatrix))
            {
                // We don't allow a column group or header group to be deflated past the corner or any other matrix items inside
                foreach (LayoutDesignItem designItem in designMatrix.Corner.DesignItems)
                {
                    delta = designItem.AdjustCanvasStretchBottomDelta(delta);
                }
            }
            // Static groupings pass the corner-limited delta to the base class.
            if (_staticColumns.Count > 0)
            {
                return base.AdjustCanvasStretchBottomDelta(delta);
            }
            else
            {
                // Adjust the dynamic column controls
                if (delta < 0)
                {
                    // Each dynamic item in turn can shrink the delta further before the subtotal
                    // items see it; a positive delta is returned unchanged.
                    foreach (LayoutDesignItem staticItems in _dynamicColumns.DesignItems)
                    {
                        delta = staticItems.AdjustCanvasStretchBottomDelta(delta);
                    }

                    // Be sure delta isn't 0 or there already won't be room for a subtotal
                    if (delta != 0 && _dynamicColumns.IsSubtotalVisible)
                    {
                        foreach (LayoutDesignItem subtotalItems in _dynamicColumns.Subtotal.DesignItems)
                        {
                            delta = subtotalItems.AdjustCanvasStretchBottomDelta(delta);
                        }
                    }
                }
            }

            return delta;
        }

        internal override void EnsureLargeEnough(double offsetX, double offsetY, double minExtentX, double minExtentY)
        {
            DesignMatrix designMatrix;
            if (TryFindAncestor<DesignMatrix>(out designMatrix))
            {
                // We can move only widths and heights. Resize all items. Rather than do
                // something smart, we simply allocate the width equally into the columns.
                double x = offsetX + minExtentX;
                double y = offsetY + minExtentY;

                // Set the width for header groupings
                if (CanvasWidth < x)
                {

                    int colCount = designMatrix.MatrixColumns.Count;
                    // With 3 columns and a target of 300, every column is set to 100, replacing
                    // its previous width even if it was wider.
                    double newColWidth = x / colCount;

                    foreach (DesignMatrixColumn matrixColumn in designMatrix.MatrixColumns)
                    {
                        matrixColumn.CanvasWidth = newColWidth;
                    }
                }

                // Set the height for the column grouping
                if (CanvasHeight < y)
                {
                    // Goes through the CanvasHeight setter, so clamping, notifications and the
                    // matrix update all run.
                    CanvasHeight = y;
                }

                return;
            }

            // The base handling is used only when there is no DesignMatrix ancestor.
            base.EnsureLargeEnough(offsetX, offsetY, minExtentX, minExtentY);
        }

        public override bool AffectsManipulationProperties(string propertyName)
        {
            // A Height change counts as affecting manipulation, alongside whatever the base class
            // reports.
            return propertyName == "Height" || base.AffectsManipulationProperties(propertyName);
        }

        protected override void RefreshVisualSizeProperties()
        {
            base.RefreshVisualSizeProperties();
            // Height is refreshed after the base class has refreshed its own size properties.
            Height.Refresh();
        }

        protected override void ConvertSizeProperties(RSizeConvertOptions convertOptions, IDocumentChangeContext context)
        {
            base.ConvertSizeProperties(convertOptions, context);
            // Height is converted after the base class converts its size properties, using the
            // same options and change context.
            ConvertSizeProperty(Height, convertOptions, context);
        }
        #endregion
    }
    #endregion
}
