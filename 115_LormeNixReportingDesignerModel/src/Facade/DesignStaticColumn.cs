/*
 * Models a static column inside a matrix column grouping and holds the report items placed in it.
 * Its canvas geometry is never stored. Each Canvas getter finds the enclosing DesignMatrix and
 * DesignColumnGrouping and derives the value from matrix column widths and grouping heights, and
 * the setters do nothing. Growth requests are passed upward, width to the matching matrix column
 * and height to the grouping, so those owners remain the source of the sizes.
 */
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Expression = LormeNix.Reporting.ReportEngine.Core.Expression;

namespace LormeNix.Reporting.DesignerModel.Facade
{
    public class DesignStaticColumn : VisualDesignItem
    {
        #region Member variables
        private StaticColumn _rdlStaticColumn;
        private DesignItems _designItems;

        #endregion

        internal DesignStaticColumn(BaseDesignItem parent, StaticColumn rdlStaticColumn)
            : base(parent, rdlStaticColumn)
        {
            _rdlStaticColumn = rdlStaticColumn;

            // Creates an empty ReportItems container when none exists, so DesignItems always wraps
            // a non-null collection.
            if (_rdlStaticColumn.ReportItems == null)
                _rdlStaticColumn.ReportItems = CreateRDLReportItems();
            _designItems = new DesignItems(this, _rdlStaticColumn.ReportItems);
        }

        #region Properties

        [Expandable(ExpansionMode.NotVisible)]
        public DesignItems DesignItems
        {
            get { return _designItems; }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasLeft
        {
            get
            {
                // The left edge is the matrix's left plus its row-group width, plus the widths of
                // the matrix columns before this column's position in the grouping. For example,
                // with matrix left 10, row-group width 50, and this as the third column after
                // widths 30 and 40, the result is 130. Without a matrix ancestor it is 0.
                double left = 0;
                DesignMatrix staticCell;
                if (this.TryFindAncestor(out staticCell))
                {
                    left += staticCell.CanvasLeft + staticCell.TotalRowGroupWidth;
                    DesignColumnGrouping grouping;
                    if (this.TryFindAncestor(out grouping))
                    {
                        var staticColumnIndex = grouping.StaticColumns.IndexOf(this);
                        for (var index = 0; index < staticColumnIndex; index++)
                        {
                            DesignMatrixColumn column = staticCell.MatrixColumns[index];
                            left += column.Width.LayoutValue;
                        }
                    }
                }
                return left;
            }
            set
            {
                // No-op - calculated by ColumnGroup.
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasTop
        {
            get
            {
                // The top edge is the matrix's top plus the heights of the column groupings listed
                // before this one; the loop stops at the enclosing grouping.
                double top = 0;
                DesignMatrix cell;
                if (this.TryFindAncestor(out cell))
                {
                    top += cell.CanvasTop;
                    DesignColumnGrouping grouping;
                    if (this.TryFindAncestor(out grouping))
                    {
                        foreach (DesignColumnGrouping other in cell.ColumnGroupings)
                        {
                            if (other == grouping)
                                break;
                            top += other.Height.LayoutValue;
                        }
                    }
                }
                return top;
            }
            set
            {
                // No-op - calculated by ColumnGroup.
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasWidth
        {
            get
            {
                double width = 0;
                DesignMatrix cell;
                DesignColumnGrouping grouping;
                if (this.TryFindAncestor(out cell) && this.TryFindAncestor(out grouping))
                {
                    // Minimum width of cell is column width
                    int staticColIndex = grouping.StaticColumns.IndexOf(this);
                    // Clamps the index to the range of matrix columns, so an index of 5 with three
                    // columns reads column 2.
                    staticColIndex = Math.Max(0, Math.Min(staticColIndex, cell.MatrixColumns.Count - 1));
                    width = cell.MatrixColumns[staticColIndex].Width.LayoutValue;
                }
                return width;
            }
            set
            {
                // No-op - calculated by ColumnGroup.
            }
        }

        [Expandable(ExpansionMode.NotVisible)]
        public override double CanvasHeight
        {
            get
            {
                double height = 0;
                DesignColumnGrouping grouping;
                if (this.TryFindAncestor(out grouping))
                {
                    // Height matches the enclosing grouping; with no grouping it is 0.
                    height = grouping.Height.LayoutValue;
                }
                return height;
            }
            set
            {
                // No-op - calculated by ColumnGroup.
            }
        }
        #endregion
        #region Methods
        [Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
        {
            get
            {
                return _designItems.IsPopulated;
            }
        }

        internal override void ToXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("StaticColumn");
            DesignerModel.Helpers.RdlPersistenceHelper.Serialize(writer, _designItems);
            writer.WriteEndElement();
        }

        internal override void OnVisualItemsAdded(IEnumerable<VisualDesignItem> childItems)
        {
            // Added items are handed on to the enclosing column grouping.
            ForwardVisualItemInsertion(typeof(DesignColumnGrouping), childItems);
        }

        internal override void EnsureLargeEnough(double offsetX, double offsetY, double minExtentX, double minExtentY)
        {
            DesignMatrix cell;
            DesignColumnGrouping grouping;
            if (this.TryFindAncestor(out cell) && this.TryFindAncestor(out grouping))
            {
                // The required extents include the offset within this column.
                var wrapperMinExtentX = offsetX + minExtentX;
                var wrapperMinExtentY = offsetY + minExtentY;
                if (this.CanvasWidth < wrapperMinExtentX)
                {
                    // Growing static column width must be delegated to parent column.
                    var staticColIndex = grouping.StaticColumns.IndexOf(this);
                    // Only the horizontal extent goes to the matrix column; the vertical part is
                    // passed as 0.
                    cell.MatrixColumns[staticColIndex].EnsureLargeEnough(offsetX, offsetY, minExtentX, 0);
                }

                // Height growth goes to the column grouping, with the horizontal extent passed as
                // 0.
                if (this.CanvasHeight < wrapperMinExtentY)
                {
                    // Growing static column height must be delegated to column grouping.
                    grouping.EnsureLargeEnough(offsetX, offsetY, 0, minExtentY);
                }
            }
        }
        #endregion
    }
}
