/*
 * Presents one static row of a matrix row grouping in the designer by wrapping a report-definition
 * StaticRow and its report items. The row stores no geometry of its own: each canvas property is
 * recomputed on every read from its DesignMatrix and DesignRowGrouping ancestors, and the setters
 * ignore their values. Auto-layout requests are passed upward, so width growth goes to the row
 * grouping and height growth to the matching matrix row. For serialization it writes a StaticRow
 * element around its items.
 */
using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Attributes;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Helpers;
using System.Windows;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	public class DesignStaticRow : VisualDesignItem
	{
		#region Fields
		StaticRow _rdlStaticRow;	
		DesignItems _designItems;
		#endregion

		#region Ctor
		internal DesignStaticRow(BaseDesignItem parent, StaticRow rdlStaticRow) : base(parent, rdlStaticRow)
		{
			// A missing ReportItems collection is created first, so that DesignItems always wraps
			// a non-null collection.
			_rdlStaticRow = rdlStaticRow;
			if (_rdlStaticRow.ReportItems == null)
			{
				_rdlStaticRow.ReportItems = CreateRDLReportItems();
			}
			_designItems = new DesignItems(this, _rdlStaticRow.ReportItems);
		}
		#endregion


		#region Design Properties

        [Expandable(ExpansionMode.NotVisible)]
		public DesignItems DesignItems
		{
			get { return _designItems; }
		}

 		#endregion

				
		#region IVisualDesignItem

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasLeft
		{
			get
			{
                // Without both a DesignMatrix and a DesignRowGrouping ancestor, left stays 0.
                double left = 0.0;

				DesignMatrix designMatrix;
				DesignRowGrouping designRowGrouping;
				if (TryFindAncestor<DesignMatrix>(out designMatrix) && TryFindAncestor<DesignRowGrouping>(out designRowGrouping))
				{
					// Left is the matrix left plus the widths of the row groupings before this
					// row's own. For example, a matrix left of 10 and a first grouping 30 wide put
					// a row of the second grouping at 40.
					left = designMatrix.CanvasLeft;

					foreach (DesignRowGrouping designRowGroupingCanvased in designMatrix.RowGroupings)
					{
						if (designRowGroupingCanvased == designRowGrouping)
						{
							break;
						}
						left += designRowGroupingCanvased.Width.LayoutValue;
					}	
				}
				return left;
			}
			set
			{
				// Don't support setting Left
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasTop
		{
			get
			{
                // Without both ancestors, top stays 0.
                double top = 0.0;

				DesignMatrix designMatrix;
				DesignRowGrouping designRowGrouping;
				if (TryFindAncestor<DesignMatrix>(out designMatrix) && TryFindAncestor<DesignRowGrouping>(out designRowGrouping))
				{
					// Rows start below the column grouping headers. Each matrix row before this
					// row's index in its grouping then adds its height: with top 5, header height
					// 20 and rows 15 and 25 high before index 2, top is 65.
					top = designMatrix.CanvasTop + designMatrix.TotalColumnGroupingHeight;
					int rowNumber = designRowGrouping.StaticRows.IndexOf(this);

					for (int matrixRowNumber = 0; matrixRowNumber < rowNumber; matrixRowNumber++)
					{
						top += designMatrix.MatrixRows[matrixRowNumber].Height.LayoutValue;
					}	
				}
				return top;
			}
			set
			{
				// Don't support setting Top
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasWidth
		{
			get
			{
				// The row is as wide as its row grouping, or 0 when it has none.
				double width = 0.0;

				DesignRowGrouping designRowGrouping;
				if (TryFindAncestor<DesignRowGrouping>(out designRowGrouping))
				{
					width = designRowGrouping.Width.LayoutValue;
				}

				return width;
			}
			set
			{
				// Don't support setting Width
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasHeight
		{
			get
			{
                double height = 0.0;

				DesignMatrix designMatrix;
				DesignRowGrouping designRowGrouping;
				if (TryFindAncestor<DesignMatrix>(out designMatrix) && TryFindAncestor<DesignRowGrouping>(out designRowGrouping))
				{
                    int rowNumber = designRowGrouping.StaticRows.IndexOf(this);
                    // The index is clamped into the range of MatrixRows, so a row that IndexOf
                    // does not find (-1) reads the height of row 0.
                    rowNumber = Math.Max(0, Math.Min(rowNumber, designMatrix.MatrixRows.Count - 1));  

					height = designMatrix.MatrixRows[rowNumber].Height.LayoutValue;
				}

				return height;
			}
			set
			{
				// Don't support setting Height
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override List<VisualDesignItem> VisualChildren
		{
			// Each read returns a new list, so changing it does not change _designItems.
			get { return new List<VisualDesignItem>(_designItems); }
		}

		[Expandable(ExpansionMode.NotVisible)]
        internal override bool IsPopulated
		{
            get { return _designItems.IsPopulated; }
		}

		#endregion

		#region overrides

		internal override void ToXml(XmlWriter writer)
		{
			writer.WriteStartElement("StaticRow");
			RdlPersistenceHelper.Serialize(writer, _designItems);
			writer.WriteEndElement();
		}

        internal override void OnVisualItemsAdded(IEnumerable<VisualDesignItem> childItems)
        {
            // The added children go to ForwardVisualItemInsertion with the DesignRowGrouping type;
            // this row does not handle them itself.
            ForwardVisualItemInsertion(typeof (DesignRowGrouping), childItems);
        }

		#endregion

        #region Auto-layout
        internal override void EnsureLargeEnough(double offsetX, double offsetY, double minExtentX, double minExtentY)
        {
            DesignMatrix designMatrix;
            DesignRowGrouping designRowGrouping;
            if (TryFindAncestor<DesignMatrix>(out designMatrix) && TryFindAncestor<DesignRowGrouping>(out designRowGrouping))
            {
                // Required extents are measured from the row's own origin: an offsetY of 10 and a
                // minExtentY of 30 need a height of 40.
                double requiredMinExtentX = offsetX + minExtentX;
                double requiredMinExtentY = offsetY + minExtentY;

                if (this.CanvasWidth < requiredMinExtentX)
                {
                    // Width belongs to the whole grouping, so the grouping is asked to grow.
                    // Passing 0 as the vertical extent keeps this call to width only.
                    designRowGrouping.EnsureLargeEnough(offsetX, offsetY, minExtentX, 0.0);
                }

	            if (this.CanvasHeight < requiredMinExtentY)
	            {
		            int rowNumber = designRowGrouping.StaticRows.IndexOf(this);

		            // Height belongs to the matrix row at this row's index, so that row grows.
		            // Passing 0 as the horizontal extent keeps this call to height only.
		            designMatrix.MatrixRows[rowNumber].EnsureLargeEnough(offsetX, offsetY, 0.0, minExtentY);
	            }
            }
        }
        #endregion
    }
}
