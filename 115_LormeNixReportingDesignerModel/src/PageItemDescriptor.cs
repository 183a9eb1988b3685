/*
 * Wraps one rendered page item for the report designer canvas. It turns the item's millimetre
 * geometry into scaled centimetre sizes and positions, holds observable selection and highlight
 * flags, and decides whether the item belongs to a selected page item or a selected layout design
 * item. Selectability, tooltip and source path are fixed once in the constructor. The CanvasTop
 * and CanvasLeft getters store half a thick line's border width as offsets, and
 * PrepareForLocalRendering later uses those offsets to move the item to its own origin.
 * CheckEffectedBySelection picks a helper by design item type; the helpers climb the RDL ancestor
 * chain by name and compare row, column or group positions.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using Core = LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.DesignerModel
{
	public class PageItemDescriptor : BaseObservable
	{
		private readonly PageItem _pageItem;

		private string _toolTip;
		private string _sourcePath;
		private VisualDesignItem _designItem;
		private bool _isSelected;
		private bool _isSelectable;
		private bool _isRelatedToSelection; // is related to the selected Sheet item        
		private bool _isEffectedBySelection; // Is effected by the selected LayoutDesignItem       
		private bool _needsRefresh;

		/// <summary>
		/// Half the border width in millimetres, multiplied by ScaleY. CanvasTop writes it, and
		/// only for a vertical line thicker than 1, so it stays zero until that getter has been
		/// read.
		/// </summary>
		private double _canvasTopOffset;
		private double _canvasLeftOffset;
		/// <summary>
		/// Set once PrepareForLocalRendering has rebased the item, so the rebase runs only once.
		/// </summary>
		private bool _pageItemPositionAdjusted;

		public PageItemDescriptor(PageItem pageItem)
		{
			_pageItem = pageItem;
			_isSelectable = IsSelectableItem(pageItem);
			_toolTip = BuildToolTip(pageItem);
			_sourcePath = BuildSourcePath(pageItem);
		}

		public PageItem PageItem
		{
			get
			{
				return _pageItem;
			}
		}

		/// <summary>
		/// Width in canvas centimetres. A horizontal line thicker than 1 gets its border width
		/// added so the stroke's ends are not clipped. For example, RealWidth 50 mm with border 2
		/// gives 52 mm, which is 5.2 cm, and a ScaleX of 0.5 halves that to 2.6. A ScaleX of zero
		/// is treated as unscaled.
		/// </summary>
		public double CanvasWidth
		{
			get
			{
				var width = 0d;
				//Page Line requires some special processing for its width
				if (_pageItem is PageLine)
				{
					var line = _pageItem.SourceItem as Line;
					if (line != null && line.LineType == LineTypeEnum.Horizontal && _pageItem.SI.BWidthDefault > 1f)
					{
						width = Core.RSize.ConvertDouble(_pageItem.RealWidth + _pageItem.SI.BWidthDefault, RSizeUnit.Millimetres, RSizeUnit.Centimetres); ;
					}
				}
				if (width == 0d)
				{
					width = Core.RSize.ConvertDouble(_pageItem.RealWidth, RSizeUnit.Millimetres, RSizeUnit.Centimetres); 
				}
				if (_pageItem.ScaleX != 0)
				{
					width *= _pageItem.ScaleX;
				}
				return width;
			}
		}

		/// <summary>
		/// Height uses the same rule as CanvasWidth, but the extra border width applies to vertical
		/// lines and ScaleY does the scaling.
		/// </summary>
		public double CanvasHeight
		{
			get
			{
				var height = 0d;
				//Page Line requires some special processing for its height
				if (_pageItem is PageLine)
				{
					var line = _pageItem.SourceItem as Line;
					if (line != null && line.LineType == LineTypeEnum.Vertical && _pageItem.SI.BWidthDefault > 1f)
					{
						height = Core.RSize.ConvertDouble(_pageItem.RealHeight + _pageItem.SI.BWidthDefault, RSizeUnit.Millimetres, RSizeUnit.Centimetres);                        
					}
				}
				if (height == 0d)
				{
					height = Core.RSize.ConvertDouble(_pageItem.RealHeight, RSizeUnit.Millimetres, RSizeUnit.Centimetres);
				}
                if (_pageItem.ScaleY != 0)
                {
                    height *= _pageItem.ScaleY;
                }
				return height;
			}
		}

		/// <summary>
		/// Top in canvas centimetres, including the container's top. A vertical thick line is moved
		/// up by half its border width so the stroke is centred on its position. For example,
		/// container top 20 mm with ScaleY 0.5 gives parentTop 2 × 0.5 = 1, and item Top 30 mm
		/// gives 1 + 3 × 0.5 = 2.5. Reading this getter also updates CanvasTopOffset.
		/// </summary>
		public double CanvasTop
		{
			get
			{
				var parentTop = _pageItem.Container != null ? Core.RSize.ConvertDouble(_pageItem.Container.Top, RSizeUnit.Millimetres, RSizeUnit.Centimetres) : 0;
				// Scaling the item's own top by ScaleY also scales the container part. Adding back
				// (1 − ScaleY) of the container's top leaves that part unscaled.
				parentTop *= (float)(1 - _pageItem.ScaleY);
				var top = 0d;
				//Page Line requires some special processing for its height
				if (_pageItem is PageLine)
				{
					var line = _pageItem.SourceItem as Line;
					if (line != null && line.LineType == LineTypeEnum.Vertical && _pageItem.SI.BWidthDefault > 1f)
					{
						_canvasTopOffset = (double)_pageItem.SI.BWidthDefault / 2;
						top = Core.RSize.ConvertDouble(_pageItem.Top - (float)_canvasTopOffset, RSizeUnit.Millimetres, RSizeUnit.Centimetres);
					}
				}
				if (top == 0d)
				{
					top = Core.RSize.ConvertDouble(_pageItem.Top, RSizeUnit.Millimetres, RSizeUnit.Centimetres);
				}
                if (_pageItem.ScaleY != 0)
                {
                    top = parentTop + (top * _pageItem.ScaleY);
                    // The offset is scaled in place, so it matches the scaled top it was taken
                    // from.
                    _canvasTopOffset *= _pageItem.ScaleY;
                }
                return top;
			}
		}

		public double CanvasTopOffset
		{
			get
			{
				return _canvasTopOffset;
			}
		}

		/// <summary>
		/// Mirrors CanvasTop on the horizontal axis. A horizontal thick line is moved left by half
		/// its border width, and the container's left is kept unscaled. Reading this getter also
		/// updates CanvasLeftOffset.
		/// </summary>
		public double CanvasLeft
		{
			get
			{
				var parentLeft = _pageItem.Container != null ? Core.RSize.ConvertDouble(_pageItem.Container.Left, RSizeUnit.Millimetres, RSizeUnit.Centimetres) : 0;
				parentLeft *= (float)(1 - _pageItem.ScaleX);
				var left = 0d;
				//Page Line requires some special processing for its width
				if (_pageItem is PageLine)
				{
					var line = _pageItem.SourceItem as Line;
					if (line != null && line.LineType == LineTypeEnum.Horizontal && _pageItem.SI.BWidthDefault > 1f)
					{
						_canvasLeftOffset = (double)_pageItem.SI.BWidthDefault / 2;
						left = Core.RSize.ConvertDouble(_pageItem.Left - (float)_canvasLeftOffset, RSizeUnit.Millimetres, RSizeUnit.Centimetres);
					}
				}
				if (left == 0d)
				{
					left = Core.RSize.ConvertDouble(_pageItem.Left, RSizeUnit.Millimetres, RSizeUnit.Centimetres);
				}
                if (_pageItem.ScaleX != 0)
                {
                    left = parentLeft + (left * _pageItem.ScaleX);
                    _canvasLeftOffset *= _pageItem.ScaleX;
                }
                return left;                
			}
		}

		public double CanvasLeftOffset
		{
			get
			{
				return _canvasLeftOffset;
			}			
		}

		public bool PageItemPositionAdjusted
		{
			get
			{
				return _pageItemPositionAdjusted;
			}

			set
			{
				UpdateProperty("PageItemPositionAdjusted", ref _pageItemPositionAdjusted, value);
			}
		}

		public string SourcePath
		{
			get
			{
				return _sourcePath;
			}

			set
			{
				UpdateProperty("SourcePath", ref _sourcePath, value);
			}
		}

		/// <summary>
		/// Falls back to the page's name for items with no source RDL item, such as generated page
		/// backgrounds.
		/// </summary>
		public string SourceItemName
		{
			get
			{
				return _pageItem.SourceItem?.Name.Nm ?? _pageItem.Page.ReportPage.Name;
			}
		}

		public System.Type SourceItemType
		{
			get
			{
				// Items with no source item report the ReportPage type, so IsTextbox and IsChart
				// are false for them.
				return _pageItem.SourceItem?.GetType() ?? typeof(LormeNix.Reporting.ReportEngine.Core.ReportPage);
			}
		}

		public string ToolTip
		{
			get
			{
				return _toolTip;
			}

			set
			{
				UpdateProperty("ToolTip", ref _toolTip, value);
			}
		}

		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}

			set
			{
				if (_isSelected != value)
				{
					UpdateProperty("IsSelected", ref _isSelected, value);
					OnPropertyChanged("IsSelectable");
				}
			}
		}

		/// <summary>
		/// A selected item always reads as selectable, even when the constructor marked it
		/// unselectable. This is why the IsSelected setter also raises a change for IsSelectable.
		/// </summary>
		public bool IsSelectable
		{
			get
			{
				return _isSelectable || _isSelected;
			}
			set
			{
				UpdateProperty("IsSelectable", ref _isSelectable, value);
			}
		}

		public virtual bool IsRelatedToSelection
		{
			get
			{
				return _isRelatedToSelection;
			}
			set
			{
				UpdateProperty("IsRelatedToSelection", ref _isRelatedToSelection, value);
			}
		}

		public virtual bool IsEffectedBySelection
		{
			get
			{
				return _isEffectedBySelection;
			}
			set
			{
				UpdateProperty("IsEffectedBySelection", ref _isEffectedBySelection, value);
			}
		}

		public bool NeedsRefresh
		{
			get
			{
				return _needsRefresh;
			}
			set
			{
				UpdateProperty("NeedsRefresh", ref _needsRefresh, value);
			}
		}

		public bool IsTextbox
		{
			get
			{
				return SourceItemType == typeof(Textbox);
			}
		}

		public bool IsChart
		{
			get
			{
				return SourceItemType == typeof(Chart);
			}
		}

		public virtual VisualDesignItem DesignItem
		{
			get
			{
				return _designItem;
			}
			set
			{
				UpdateProperty("DesignItem", ref _designItem, value);
			}
		}

		/// <summary>
		/// A selected item with no source item may stand for several source RDL items, so source
		/// paths are compared instead. In every other case the match is by source item reference.
		/// </summary>
		internal bool CheckRelatedToSelection(PageItemDescriptor selectedPageItem)
		{
			//If this is a repository item, check to see if the source paths are 
			//the same since there is more than one source RDL item
			if (selectedPageItem.PageItem.SourceItem == null)
			{
				return SourcePath == selectedPageItem.SourcePath;
			}
			return (PageItem.SourceItem == selectedPageItem.PageItem.SourceItem);
		}

		/// <summary>
		/// An item with no source item matches only a selected design page with the same name.
		/// Otherwise a matching design name wins at once. If not, the design item's runtime type
		/// picks a helper that checks whether the item sits under the named table, list, rectangle
		/// or matrix, and under the matching row, column or group. Any other design type gives
		/// false.
		/// </summary>
		internal bool CheckEffectedBySelection(VisualDesignItem designItem)
		{
			if (PageItem.SourceItem == null)
			{
				var designReportPage = designItem as DesignReportPage;
				if (designReportPage != null)
				{
					return (PageItem.Page.ReportPage.Name == designReportPage.Name);
				}
				return false;
			}
			if (designItem.DesignName == PageItem.SourceItem.Name.Nm)
			{
				return true;
			}
			var designTable = designItem as DesignTable;
			if (designTable != null)
			{
				return IsEffectedByDesignTable(designTable);
			}
			var designTableRow = designItem as DesignTableRow;
			if (designTableRow != null)
			{
				return IsEffectedByDesignTableRow(designTableRow);
			}
			var designTableColumn = designItem as DesignTableColumn;
			if (designTableColumn != null)
			{
				return IsEffectedByDesignTableColumn(designTableColumn);
			}
			var designList = designItem as DesignList;
			if (designList != null)
			{
				return IsEffectedByDesignList(designList);
			}
			var designRectangle = designItem as DesignRectangle;
			if (designRectangle != null)
			{
				return IsEffectedByDesignRectangle(designRectangle);
			}
			var designMatrix = designItem as DesignMatrix;
			if (designMatrix != null)
			{
				return IsEffectedByDesignMatrix(designMatrix);
			}
			var designColumnGrouping = designItem as DesignColumnGrouping;
			if (designColumnGrouping != null)
			{
				return IsEffectedByDesignColumnGrouping(designColumnGrouping);
			}
			var designSubtotal = designItem as DesignSubtotal;
			if (designSubtotal != null)
			{
				return IsEffectedByDesignSubtotal(designSubtotal);
			}
			var designRowGrouping = designItem as DesignRowGrouping;
			if (designRowGrouping != null)
			{
				return IsEffectedByDesignRowGrouping(designRowGrouping);
			}
			var designMatrixColumn = designItem as DesignMatrixColumn;
			if (designMatrixColumn != null)
			{
				return IsEffectedByDesignMatrixColumn(designMatrixColumn);
			}
			var designMatrixRow = designItem as DesignMatrixRow;
			if (designMatrixRow != null)
			{
				return IsEffectedByDesignMatrixRow(designMatrixRow);
			}   

			return false;
		}

		/// <summary>
		/// Rebases the item to its own origin for rendering on its own. The container is cleared,
		/// so the canvas getters stop adding parent offsets. The offsets used here come from the
		/// CanvasLeft and CanvasTop getters, so read those first.
		/// </summary>
		public void PrepareForLocalRendering()
		{
			if (PageItemPositionAdjusted == false)
			{
				//Special handling for line
				if (DesignItem is DesignLine)
				{
					PageLine pageLine = PageItem as PageLine;
					
					//Special handling to allow horizontal or vertical lines to have 
					//proper orientation when adjusting for the canvas offset.  This 
					//is needed to account line thicknesses
					pageLine.X2 -= PageItem.X;
					pageLine.Y2 -= PageItem.Y;
					PageItem.X = (float)CanvasLeftOffset;
					PageItem.Y = (float)CanvasTopOffset;
					pageLine.X2 += (float)CanvasLeftOffset;
					pageLine.Y2 += (float)CanvasTopOffset;
				}
				else
				{
					PageItem.X = 0;
					PageItem.Y = 0;
				}

				PageItem.Container = null;
				PageItemPositionAdjusted = true;
			}
		}

        /// <summary>
        /// Items with no source item are selectable. Items inside a Body whose owning report has a
        /// Subreport set are not.
        /// </summary>
        private static bool IsSelectableItem(PageItem pageItem)
		{
			if (pageItem.SourceItem == null)
			{
				return true;
			}

			Body body;
			if (pageItem.SourceItem.TryGetAncestor<Body>(out body) 
				&& body.OwnerReport.Subreport != null)
			{
			    return false;
			}

			return true;
		}

		private static string BuildSourcePath(PageItem pageItem)
		{
			//This is not a real RDL item, its a generated page background PageText item
			//or a repository item
			if (pageItem.SourceItem == null)
			{
                return pageItem.Page.ReportPage.Name;
			}

		    return pageItem.SourceItem.SourcePath();
		}

		/// <summary>
		/// For items with no source item, the tooltip is the page name format followed by a
		/// watermark suffix for PageText or a background suffix for any other type. Real items
		/// reuse their source path.
		/// </summary>
		private static string BuildToolTip(PageItem pageItem)
		{
			//This is not a real RDL item, its a generated page background PageText item
			if (pageItem.SourceItem == null)
			{ 
				var itemName = string.Format(ReportingResourceHelper.GetResourceString("ReportItemPath_ItemNameFormat"), pageItem.Page.ReportPage.Name);

				return pageItem is PageText 
					? itemName + ReportingResourceHelper.GetResourceString("ReportItemPath_PageWatermark") 
					: itemName + ReportingResourceHelper.GetResourceString("ReportItemPath_PageBackground");
			}

		    return pageItem.SourceItem.SourcePath();
		}

		private bool IsEffectedByDesignTable(DesignTable designTable)
		{
			Table table;
			return TryFindRdlItem(PageItem.SourceItem, designTable, out table);
		}

		/// <summary>
		/// Matches only when every step holds. The item must sit under the named table. Its table
		/// row must be in the same group as the design row, where an empty group name means the
		/// details group. The row must be in the same section (header, details or footer). Finally,
		/// its position in that section's rows must equal the design row's position.
		/// </summary>
		private bool IsEffectedByDesignTableRow(DesignTableRow designTableRow)
		{
			DesignTable designTable;
			Table table;
			if (designTableRow.TryFindAncestor<DesignTable>(out designTable) 
				&& TryFindRdlItem(PageItem.SourceItem, designTable, out table))
			{
				TableRow tableRow;
				if (PageItem.SourceItem.TryGetAncestor<TableRow>(out tableRow))
				{
					// The design row's grandparent is a DesignTableGroup only for rows inside a
					// group, which gives the group name to check.
					var designTableGroup = designTableRow.DesignParent.DesignParent as DesignTableGroup;
					if (IsRowInGroup(table, tableRow, designTableGroup?.Grouping.Name ?? string.Empty))
					{
						var designHeader = designTableRow.DesignParent as DesignHeader;
						if (designHeader != null)
						{
							var header = tableRow.Parent.Parent as Header;
							if (header != null)
							{
								return IsCorrectRow(designTableRow, tableRow, designHeader.TableRows, header.TableRows);
							}
						}
						var designDetail = designTableRow.DesignParent as DesignDetails;
						if (designDetail != null)
						{
							var detail = tableRow.Parent.Parent as Details;
							if (detail != null)
							{
								return IsCorrectRow(designTableRow, tableRow, designDetail.TableRows, detail.TableRows);
							}
						}
						var designFooter = designTableRow.DesignParent as DesignFooter;
						if (designFooter != null)
						{
							var footer = tableRow.Parent.Parent as Footer;
							if (footer != null)
							{
								return IsCorrectRow(designTableRow, tableRow, designFooter.TableRows, footer.TableRows);
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Compares by position, so the second design header row matches the second RDL header row
		/// of the same section.
		/// </summary>
		private bool IsCorrectRow(DesignTableRow designTableRow, TableRow tableRow, System.Collections.ObjectModel.ObservableCollection<DesignTableRow> designTableRows, TableRows rdlTableRows)
		{
			var designIndex = designTableRows.IndexOf(designTableRow);
			var rdlIndex = rdlTableRows.Items.IndexOf(tableRow);
			return designIndex == rdlIndex;
		}

		/// <summary>
		/// Only the nearest Table ancestor is checked, so a cell in a table nested inside the named
		/// table does not match. The cell's ColumnIndex must equal the design column's index.
		/// </summary>
		private bool IsEffectedByDesignTableColumn(DesignTableColumn designTableColumn)
		{
			DesignTable designTable;
			Table table;
			TableCell tableCell;
			if (designTableColumn.TryFindAncestor<DesignTable>(out designTable) 
				&& TryFindFirstAncestorRdlItemOfType(PageItem.SourceItem, designTable, out table) 
				&& PageItem.SourceItem.TryGetAncestor<TableCell>(out tableCell))
			{				
				return tableCell.ColumnIndex == designTable.Columns.IndexOf(designTableColumn);
			}
			return false;
		}

		/// <summary>
		/// With no group name, the row must belong directly to the table's details, three parents
		/// up. Otherwise any TableGroup between the row and the table with that grouping name
		/// counts as a match.
		/// </summary>
		private bool IsRowInGroup(Table table, TableRow row, string groupName)
		{
			//If no Group name, it's the Details Group.  This requires its direct child of the Table
			if (string.IsNullOrEmpty(groupName))
			{
				return row.Parent.Parent.Parent == table;
			}

			//Search up the row's ancestry to see if its in the group
			for (var parent = row.Parent; parent != null && parent != table; parent = parent.Parent)
			{
				var tableGroup = parent as TableGroup;
				if (tableGroup != null && tableGroup.Grouping.Name.Nm == groupName)
				{
					return true;
				}
			}
			return false;
		}

		private bool IsEffectedByDesignList(DesignList designList)
		{
			List list;
			return TryFindRdlItem(PageItem.SourceItem, designList, out list);
		}

		private bool IsEffectedByDesignRectangle(DesignRectangle designRectangle)
		{
			Rectangle rectangle;
			return TryFindRdlItem(PageItem.SourceItem, designRectangle, out rectangle);
		}

		private bool IsEffectedByDesignMatrix(DesignMatrix designMatrix)
		{
			Matrix matrix;
			return TryFindRdlItem(PageItem.SourceItem, designMatrix, out matrix);
		}

		/// <summary>
		/// The item must sit under the named matrix. A dynamic design grouping matches when the
		/// item's DynamicColumns grouping has the same name. A static grouping matches any item
		/// under StaticColumns.
		/// </summary>
		private bool IsEffectedByDesignColumnGrouping(DesignColumnGrouping designColumnGrouping)
		{
			DesignMatrix designMatrix;
			Matrix matrix;
			if (designColumnGrouping.TryFindAncestor<DesignMatrix>(out designMatrix)
				&& TryFindRdlItem(PageItem.SourceItem, designMatrix, out matrix))
			{
				if (designColumnGrouping.IsDynamic)
				{
					DynamicColumns dynamicColumns;
					if (PageItem.SourceItem.TryGetAncestor<DynamicColumns>(out dynamicColumns))
					{
						return dynamicColumns.Grouping.Name.Nm == designColumnGrouping.DynamicColumns.Grouping.Name;
					}
				}
				else
				{
					StaticColumns staticColumns;
					if (PageItem.SourceItem.TryGetAncestor<StaticColumns>(out staticColumns))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same rule as the column grouping, applied to DynamicRows and StaticRows.
		/// </summary>
		private bool IsEffectedByDesignRowGrouping(DesignRowGrouping designRowGrouping)
		{
			DesignMatrix designMatrix;
			Matrix matrix;
			if (designRowGrouping.TryFindAncestor<DesignMatrix>(out designMatrix)
				&& TryFindRdlItem(PageItem.SourceItem, designMatrix, out matrix))
			{
				if (designRowGrouping.IsDynamic)
				{
					DynamicRows dynamicRows;
					if (PageItem.SourceItem.TryGetAncestor<DynamicRows>(out dynamicRows))
					{
						return dynamicRows.Grouping.Name.Nm == designRowGrouping.DynamicRows.Grouping.Name;
					}
				}
				else
				{
					StaticRows staticRows;
					if (PageItem.SourceItem.TryGetAncestor<StaticRows>(out staticRows))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// The design column's index must exist in both models. The item's grandparent is then a
		/// MatrixCell, whose position among its MatrixCells must equal that index, or else a
		/// StaticColumn, whose position among its StaticColumns is compared instead.
		/// </summary>
		private bool IsEffectedByDesignMatrixColumn(DesignMatrixColumn designMatrixColumn)
		{
			DesignMatrix designMatrix;
			Matrix matrix;
			if (designMatrixColumn.TryFindAncestor<DesignMatrix>(out designMatrix)
				&& TryFindRdlItem(PageItem.SourceItem, designMatrix, out matrix))
			{
				var designIndex = designMatrix.MatrixColumns.IndexOf(designMatrixColumn);
				if (designIndex != -1 && designIndex < matrix.MatrixColumns.Items.Count)
				{
					var matrixCell = PageItem.SourceItem.Parent.Parent as MatrixCell;
					if (matrixCell != null)
					{
						var matrixCells = matrixCell.Parent as MatrixCells;
						if (matrixCells != null)
						{
							return designIndex == matrixCells.Items.IndexOf(matrixCell);
						}
					}
					else
					{
						var staticColumn = PageItem.SourceItem.Parent.Parent as StaticColumn;
						if (staticColumn != null)
						{
							var staticColumns = staticColumn.Parent as StaticColumns;
							if (staticColumns != null)
							{
								return designIndex == staticColumns.Items.IndexOf(staticColumn);
							}
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// After the same bounds check as for columns, the item's MatrixRow position is compared
		/// first. An item with no MatrixRow ancestor is compared by its StaticRow position.
		/// </summary>
		private bool IsEffectedByDesignMatrixRow(DesignMatrixRow designMatrixRow)
		{
			DesignMatrix designMatrix;
			Matrix matrix;
			if (designMatrixRow.TryFindAncestor<DesignMatrix>(out designMatrix)
				&& TryFindRdlItem(PageItem.SourceItem, designMatrix, out matrix))
			{
				var designIndex = designMatrix.MatrixRows.IndexOf(designMatrixRow);
				if (designIndex != -1 && designIndex < matrix.MatrixRows.Items.Count)
				{
					MatrixRow matrixRow;
					if (PageItem.SourceItem.TryGetAncestor<MatrixRow>(out matrixRow))
					{
						return designIndex == matrix.MatrixRows.Items.IndexOf(matrixRow);
					}

					StaticRow staticRow;
					if (PageItem.SourceItem.TryGetAncestor<StaticRow>(out staticRow))
					{
						var staticRows = staticRow.Parent as StaticRows;
						if (staticRows != null)
						{
							return designIndex == staticRows.Items.IndexOf(staticRow);
						}
					}		
				}
			}			
			return false;
		} 

		private bool IsEffectedByDesignSubtotal(DesignSubtotal designSubtotal)
		{
			return false;
		}

		/// <summary>
		/// Climbs the ancestors of type U and stops at the first one whose name equals the design
		/// item's name. Unnamed or differently named containers on the way are skipped, so an item
		/// in a table nested inside the named table still matches. When nothing matches, rdlItem
		/// comes back null.
		/// </summary>
		private bool TryFindRdlItem<T, U>(LormeNix.Reporting.ReportEngine.Core.ReportItem item, T designItem, out U rdlItem)
			where T : LayoutDesignItem where U : LormeNix.Reporting.ReportEngine.Core.ReportItem
		{
			while (item.TryGetAncestor(out rdlItem))
			{
				if (rdlItem.Name.Nm == designItem.Name)
				{
					return true;
				}
				item = rdlItem;
			}
			rdlItem = null;
			return false;
		}

		/// <summary>
		/// Unlike TryFindRdlItem, this checks only the nearest ancestor of type U and never climbs
		/// past it.
		/// </summary>
		private bool TryFindFirstAncestorRdlItemOfType<T, U>(LormeNix.Reporting.ReportEngine.Core.ReportItem item, T designItem, out U rdlItem)
			where T : LayoutDesignItem where U : LormeNix.Reporting.ReportEngine.Core.ReportItem
		{
			if (item.TryGetAncestor(out rdlItem))
			{
				if (rdlItem.Name.Nm == designItem.Name)
				{
					return true;
				}
			}
			rdlItem = null;
			return false;
		}
	}
}
