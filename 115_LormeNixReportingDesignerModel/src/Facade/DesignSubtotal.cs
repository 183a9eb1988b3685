/*
 * Represents a matrix subtotal in the designer, wrapping its report items, style and
 * DataElementOutput, and filling any missing part of the RDL subtotal in the constructor. Its
 * canvas position and size are not stored: each getter finds the enclosing DesignMatrix and
 * computes them from the matrix groupings, depending on whether the parent is DesignDynamicColumns
 * or DesignDynamicRows. The setters ignore values and CanResize is false; EnsureLargeEnough
 * instead grows the matching matrix column, row or grouping. Delete only fires deletion notices
 * down the visual tree, and ToXml writes a Subtotal element.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.DesignerModel.Attributes;
using LormeNix.Reporting.DesignerModel.Converters;
using LormeNix.Reporting.DesignerModel.Helpers;
using LormeNix.Reporting.DesignerModel.Search;
using System.ComponentModel;
using LormeNix.Reporting.Resources;

namespace LormeNix.Reporting.DesignerModel.Facade
{
	public class DesignSubtotal : VisualDesignItem
	{
		Subtotal _rdlSubtotal;

		/// <summary>
		/// Wrappers created once in the constructor over the RDL parts, which are created there if
		/// missing.
		/// </summary>
		DesignItems _designItems;
		DesignStyle _style;

		DesignExpression _dataElementOutput;
		
		internal DesignSubtotal(BaseDesignItem parent, Subtotal rdlSubtotal) : base(parent, rdlSubtotal)
		{
			_rdlSubtotal = rdlSubtotal;
			// Marks this item as edited through an editor.
			UsesEditor = true;

			if (_rdlSubtotal.ReportItems == null)
				_rdlSubtotal.ReportItems = CreateRDLReportItems();
			_designItems = new DesignItems(this, _rdlSubtotal.ReportItems);

			if (_rdlSubtotal.Style == null)
				_rdlSubtotal.Style = CreateRDLStyle();
			_style = new DesignStyle(this, _rdlSubtotal.Style);

			if(_rdlSubtotal.DataElementOutput == null)
				_rdlSubtotal.DataElementOutput = CreateRDLExpression(ExpressionType.Variant);
			// The expression is typed as DataElementOutputEnum, which TryGetValidEnumValues
			// restricts further.
			_dataElementOutput = new DesignExpression(this, _rdlSubtotal.DataElementOutput, typeof(DataElementOutputEnum));
		}

		#region more standard properties (non-RDL)

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasLeft
		{
			// Stays 0 without a matrix ancestor; with one but a parent that is neither dynamic
			// columns nor dynamic rows, it is just the matrix's CanvasLeft.
			get
			{
				double newCanvasLeft = 0;
				DesignMatrix designMatrix;
				if (this.TryFindAncestor<DesignMatrix>(out designMatrix))
				{
					BaseDesignItem parent = DesignParent;
					if (parent is DesignDynamicColumns)
					{
						// Indent the left position if not a row group
						newCanvasLeft = designMatrix.TotalRowGroupWidth + designMatrix.TotalCellColumnWidth;

						// Retrieve the column grouping to which the dynamic columns belongs
						DesignColumnGrouping designColumnGrouping = (parent.DesignParent as DesignColumnGrouping);

						//calculate column grouping widths down
						double columnWidthX = designMatrix.FirstColumnWidth;
						int startingIndex = designMatrix.ColumnGroupings.IndexOf(designColumnGrouping);
						// Example: row group width 2, cell column width 3, first column width 1,
						// and groupings 1 and 2 dynamic with visible subtotals for a subtotal in
						// grouping 0 give 2 + 3 + 1 + 1 = 7, plus the matrix's left.
						for (int index = designMatrix.ColumnGroupings.Count - 1; index > startingIndex; index--)
						{
							DesignColumnGrouping _grouping = designMatrix.ColumnGroupings[index];
							if (_grouping.IsDynamic && _grouping.DynamicColumns.IsSubtotalVisible)
								newCanvasLeft += columnWidthX;
						}

					}
					else if (parent is DesignDynamicRows)
					{
						// Retrieve the row grouping to which the dynamic row belongs
						DesignRowGrouping designRowGrouping = (parent.DesignParent as DesignRowGrouping);
						// A row subtotal sits after the widths of the row groupings that come
						// before its own grouping.
						foreach (DesignRowGrouping rg in designMatrix.RowGroupings)
						{
							if (rg == designRowGrouping)
							{
								break;
							}
							newCanvasLeft += rg.Width.LayoutValue;
						}
					}
					newCanvasLeft += designMatrix.CanvasLeft;
				}
				return newCanvasLeft;
			}
			// Position comes from the matrix layout, so values assigned here are dropped.
			set 
			{
				//do nothing
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasTop
		{
			get
			{
				// Mirrors CanvasLeft with rows and columns swapped, and is 0 without a matrix
				// ancestor.
				double newCanvasTop = 0;
				DesignMatrix designMatrix;
				if (this.TryFindAncestor<DesignMatrix>(out designMatrix))
				{
					BaseDesignItem parent = DesignParent;
					if (parent is DesignDynamicColumns)
					{
						// Retrieve the column grouping to which the dynamic column belongs
						DesignColumnGrouping designColumnGrouping = (parent.DesignParent as DesignColumnGrouping);

						// A column subtotal sits below the heights of the column groupings that
						// come before its own grouping.
						foreach (DesignColumnGrouping columnGrouping in designMatrix.ColumnGroupings)
						{
							if (columnGrouping == designColumnGrouping)
							{
								break;
							}
							newCanvasTop += columnGrouping.Height.LayoutValue;
						}
					}
					else if (parent is DesignDynamicRows)
					{
						// Retrieve the row grouping to which the dynamic rows belongs
						DesignRowGrouping designRowGrouping = parent.DesignParent as DesignRowGrouping;
						int startingIndex = designMatrix.RowGroupings.IndexOf(designRowGrouping);
						double dynamicRowHeight = designMatrix.FirstRowHeight;

						// A row subtotal starts below all cell rows and column groupings, then
						// moves down by FirstRowHeight for each later dynamic grouping whose
						// subtotal is visible.
						newCanvasTop += designMatrix.TotalCellRowHeight + designMatrix.TotalColumnGroupingHeight;

						for (int rowIndex = designMatrix.RowGroupings.Count - 1; rowIndex > startingIndex; rowIndex--)
						{
							DesignRowGrouping _grouping = designMatrix.RowGroupings[rowIndex];
							if (_grouping.IsDynamic && _grouping.DynamicRows.IsSubtotalVisible)
								newCanvasTop += dynamicRowHeight;
						}
					}
					newCanvasTop += designMatrix.CanvasTop;
				}
				return newCanvasTop;
			}
			set 
			{
				//do nothing
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasWidth
		{
			// A column subtotal is FirstColumnWidth wide, and a row subtotal is as wide as its row
			// grouping; any other case gives 0.
			get
			{
				double newCanvasWidth = 0;
				DesignMatrix designMatrix;
				if (this.TryFindAncestor<DesignMatrix>(out designMatrix))
				{
					BaseDesignItem parent = DesignParent;
					if (parent is DesignDynamicColumns)
					{
						newCanvasWidth = designMatrix.FirstColumnWidth;
					}
					else if (parent is DesignDynamicRows)
					{
						// Retrieve the row grouping to which the dynamic rows belongs
						DesignRowGrouping designRowGrouping = parent.DesignParent as DesignRowGrouping;
						newCanvasWidth = designRowGrouping.Width.LayoutValue;
					}
				}
				return newCanvasWidth;
			}
			set 
			{
				//do nothing
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		public override double CanvasHeight
		{
			// A column subtotal is as tall as its column grouping, and a row subtotal is
			// FirstRowHeight tall; any other case gives 0.
			get
			{
				double newCanvasHeight = 0;
				DesignMatrix designMatrix;
				if (this.TryFindAncestor<DesignMatrix>(out designMatrix))
				{
					BaseDesignItem parent = DesignParent;
					if (parent is DesignDynamicColumns)
					{
						// Retrieve the column grouping to which the dynamic column belongs
						DesignColumnGrouping designColumnGrouping = parent.DesignParent as DesignColumnGrouping;
						newCanvasHeight = designColumnGrouping.Height.LayoutValue;
					}
					else if (parent is DesignDynamicRows)
					{
						newCanvasHeight = designMatrix.FirstRowHeight;
					}

				}
				return newCanvasHeight;
			}
			set 
			{
				//do nothing
			}
		}

		#endregion // more standard properties (non-RDL)

		#region RDL-serialized properties

		[Expandable(ExpansionMode.NotVisible)]
		public override List<VisualDesignItem> VisualChildren
		{
			// Returns a new list on each call, so changing it does not change the design items.
			get { return new List<VisualDesignItem>(_designItems); }
		}

		[Expandable(ExpansionMode.NotVisible)]
		public DesignItems DesignItems
		{
			get { return this._designItems; }
		}

		[Expandable(ExpansionMode.ExpandedOnly)]
		[LivePreview(LivePreviewPropertyMode.Refresh)]
		public DesignStyle Style
		{
			get { return _style; }
			set
			{
				// Only a different reference raises the change notice.
				if (_style != value)
				{
					_style = value;
					OnPropertyChanged("Style");
				}
			}
		}

		[Expandable(ExpansionMode.NotVisible)]
		[Category("DesignerModel_CategoryName_Layout")]
		[CategoryPriority(30)]
		[Description("DesignerModel_DesignSubtotal_Description_Position")]
		[TypeConverter(typeof(SubtotalPositionConverter))]
		[Priority(0)]
		public SubtotalPositionEnum Position
		{
			// Reads and writes the RDL subtotal directly, with no separate field.
			get { return _rdlSubtotal.Position; }
			set
			{
				if (_rdlSubtotal.Position != value)
				{
					_rdlSubtotal.Position = value;
					// The name passed here matches the property name, like the other change
					// notices in this class.
					OnPropertyChanged("Position");
				}
			}
		}
		
		[Expandable(ExpansionMode.VisibleOnly)]
		[Category("DesignerModel_CategoryName_XML")]
		[CategoryPriority(99)]
		[Description("DesignerModel_DesignGrouping_Description_DataElementName")]
		[Priority(0)]
		[Hint(HintMode.Dynamic, "Name")]
		public string DataElementName
		{
			get{ return _rdlSubtotal.DataElementName; }
			set
			{
				// An unchanged value skips validation; an invalid tag throws before assignment, so
				// the RDL value keeps its old name.
				if (_rdlSubtotal.DataElementName != value)
				{
					// Test if the value is a valid Xml tag
					if (!XmlUtil.IsValidXmlTag(value))
						throw new ArgumentException(ReportingResourceHelper.GetResourceString("XmlDataElementName_InvalidInput"));
					
					// Otherwise, assign the new value to the underlying model.
					_rdlSubtotal.DataElementName = value;
					OnPropertyChanged("DataElementName");
				}
			}
		}

		[Expandable(ExpansionMode.VisibleOnly)]
		[Category("DesignerModel_CategoryName_XML")]
		[Description("DesignerModel_DesignSubtotal_Description_DataElementOutput")]
		[TypeConverter(typeof(DataElementOutputConverter))]
		[Priority(10)]
		[Hint(HintMode.FixedTextKey, "DesignerModel_DataElementOutputEnum_NoOutput")]
		public DesignExpression DataElementOutput
		{
			get { return _dataElementOutput; }
		}

		#endregion // RDL-serialized properties

		#region other public properties and methods

		[Expandable(ExpansionMode.NotVisible)]
		public override string DesignName
		{
			// A localized resource string, so it does not come from the report data.
			get { return ReportingResourceHelper.GetResourceString("DesignerModel_DesignSubtotal_DesignName"); }
		}

		[Expandable(ExpansionMode.NotVisible)]
		internal override bool IsPopulated
		{
			// Only the contained report items count; style, position and the XML properties do not
			// make the subtotal populated.
			get { return _designItems.IsPopulated; }
		}

		public override bool CanResize
		{
			// you cannot resize this item manually
			get { return false; }
		}

		/// <summary>
		/// Fires the deletion notice on the item first, then recurses into each visual child,
		/// covering the whole subtree in depth-first order.
		/// </summary>
		private static void CascadePartialDelete(VisualDesignItem itemToDelete)
		{
			itemToDelete.FireVisualItemDeleted();
			foreach (VisualDesignItem childItem in itemToDelete.VisualChildren)
			{
				CascadePartialDelete(childItem);
			}
		}

		#endregion // other public properties and methods

		#region internal methods (not user accessible)

		internal override void ToXml(XmlWriter writer)
		{
			// Children are written in a fixed order: style, Position, DataElementName,
			// DataElementOutput, then the report items.
			writer.WriteStartElement("Subtotal");
			RdlPersistenceHelper.Serialize(writer, _style);
			// Position is always written, as the enum member's name.
			writer.WriteElementString("Position", _rdlSubtotal.Position.ToString());
			RdlPersistenceHelper.Serialize(writer, "DataElementName", DataElementName);
			RdlPersistenceHelper.Serialize(writer, "DataElementOutput", _dataElementOutput);
			RdlPersistenceHelper.Serialize(writer, _designItems);

			writer.WriteEndElement();
		}

		internal override void PerformSearch(BaseSearcher searcher)
		{
			// searchable properties:
			SearchStyle(Style, searcher);
			searcher.Search(this, "DataElementName", DataElementName);
			searcher.Search(this, "DataElementOutput", DataElementOutput);

			// search children too
			base.PerformSearch(searcher);
		}

		/// <summary>
		/// For this subtotal's own DataElementOutput the choices are limited to NoOutput, Output
		/// and ContentsOnly; any other request goes to the base class.
		/// </summary>
		internal override bool TryGetValidEnumValues(Type enumType, DesignExpression expression, out List<object> validValues)
		{
			if (expression == DataElementOutput && enumType == typeof(DataElementOutputEnum))
			{
				validValues = new List<object>() {
					DataElementOutputEnum.NoOutput, 
					DataElementOutputEnum.Output,
					DataElementOutputEnum.ContentsOnly
				};
				return true;
			}
			return base.TryGetValidEnumValues(enumType, expression, out validValues);
		}

		/// <summary>
		/// Overrides the base delete with only the cascade of deletion notices.
		/// </summary>
		public override void Delete()
		{
			CascadePartialDelete(this);
		}
		
		/// <summary>
		/// Does nothing without a matrix ancestor; otherwise it compares the current size with
		/// offset plus minimum extent in each direction.
		/// </summary>
		internal override void EnsureLargeEnough(double offsetX, double offsetY, double minExtentX, double minExtentY)
		{
			DesignMatrix designMatrix;
			if (this.TryFindAncestor<DesignMatrix>(out designMatrix))
			{
				// Example: offsetX 1 and minExtentX 2 require 3, so a CanvasWidth of 2.5 makes the
				// matching column or grouping grow.
				double minOffsetX = offsetX + minExtentX;
				double minOffsetY = offsetY + minExtentY;
				// Allow resetting matrix's width
				BaseDesignItem parent = DesignParent;
				if (parent is DesignDynamicColumns)
				{
					if (CanvasWidth < minOffsetX)
					{
						// The width of a column subtotal is grown through the first matrix column,
						// passing 0 for the vertical extent so only the width is affected.
						designMatrix.MatrixColumns[0].EnsureLargeEnough(offsetX, offsetY, minExtentX, 0);
					}
					if (CanvasHeight < minOffsetY)
					{
						(parent.DesignParent as DesignColumnGrouping).EnsureLargeEnough(offsetX, offsetY, 0, minExtentY);
					}
				}
				else if (parent is DesignDynamicRows)
				{
					if (CanvasWidth < minOffsetX)
					{
						(parent.DesignParent as DesignRowGrouping).EnsureLargeEnough(offsetX, offsetY, minExtentX, 0);
					}
					// Allow resetting matrix's height
					if (CanvasHeight < minOffsetY)
					{
						// The height of a row subtotal is grown through the first matrix row,
						// passing 0 for the horizontal extent.
						designMatrix.MatrixRows[0].EnsureLargeEnough(offsetX, offsetY, 0, minExtentY);
					}
				}
			}
		}
		#endregion // internal methods (not user accessible)
	}
}
