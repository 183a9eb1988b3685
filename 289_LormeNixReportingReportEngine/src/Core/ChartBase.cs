/*
 * Turns a chart definition and a matrix of grouped data cells into a flat list of positioned page
 * items: rectangles, text, lines, ellipses, curves, polygons and pies. The matrix keeps series
 * header cells in row 0 and category label cells in column 0. Each data lookup points the chart
 * matrix at a cell's data and evaluates the cell's expression against that cell's first row. The
 * constructor resolves the subtype, size, tooltip settings and series fill colours. Derived chart
 * types then use the protected services to draw the legend, choose an axis range and grid count
 * with GetValueMaxMin, adjust margins and place data labels. GetValueMaxMin sets _gridIncrs, which
 * SetIncrementAndInterval reads, so it should run first.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Collections.Generic;
using System.Diagnostics;

using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.Utilities;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// A chart consists of the following parts:
	///		Chart Styles
	///		PlotArea (with PlotStyle)
	///		Legend
	///		Title
	///		Axes
	///			
	///	An exact equivalent of a data value can be: "=Sum(1) + Sum(2) - Sum(3)"
	/// </summary>
	internal abstract class ChartBase
	{
		/// <summary>
		/// Holds sqrt(0.5), about 0.7071. CalculateLabelRectangleAtPoint multiplies an offset by it
		/// so a diagonal label sits that offset away along a 45-degree line; offset 10 gives about
		/// 7.07 on each axis.
		/// </summary>
		private static readonly float _tan45 = (float)System.Math.Sqrt(0.5);

		protected Chart _chartDefn;		// Chart definition
		/// <summary>
		/// Parsed from the definition's Subtype expression in the constructor. It selects the
		/// stacked and percent-stacked range logic in GetMaxMinDataValue and GetValueMaxMin, and
		/// line handling for scatter legends.
		/// </summary>
		protected ChartSubTypeEnum _chartSubType;
		/// <summary>
		/// Series headers sit at [0, series], category labels at [category, 0], and data at
		/// [category, series] counting from 1. The [0,0] slot carries no data, which is why both
		/// counts subtract one.
		/// </summary>
		private MatrixCellEntry[,] _matrixData;	// matrix data for chart
		protected ChartLayout _layout;				// defined layout for the chart
		/// <summary>
		/// One entry per series, built once by GetSeriesFillStyles in the constructor and indexed
		/// by series number minus one.
		/// </summary>
		private StyleInfo[] _seriesFillStyles;			// data stored
		/// <summary>
		/// Filled lazily by the SeriesMarkers getter and reused afterwards.
		/// </summary>
		private ChartMarkerEnum[] _seriesMarker;		// data stored for markers

		/// <summary>
		/// AdjustMargins raises each matching layout margin to at least these four values and never
		/// lowers one because of them.
		/// </summary>
		protected float _topTextOverflowHeight;		// height of the text component that overflows at the top of the chart
		protected float _leftTextOverflowWidth;		// left text component that overflows at the left of the chart
		protected float _rightTextOverflowWidth;	// right text component that overflows at the right of the chart
		protected float _bottomTextOverflowHeight;	// bottom text component that overflows at the bottom of the chart
		protected Row _row;				// row the chart is in

		/// <summary>
		/// The tooltip flags and format strings are evaluated once in the constructor against the
		/// chart's row and are not re-evaluated per data point.
		/// </summary>
		protected bool _showToolTips;
		protected bool _showToolTipsX;
		protected string _tooltipXFormat;
		protected string _tooltipYFormat;

		/// <summary>
		/// Receives all drawing output: each Add* helper appends one page item here, so items keep
		/// the order in which they were drawn.
		/// </summary>
		protected List<PageItem> _pageItems;

		/// <summary>
		/// Overwritten by GetValueMaxMin when it rounds an automatic maximum, and read by
		/// SetIncrementAndInterval. The range must therefore be computed before the interval for
		/// the two to agree.
		/// </summary>
		protected int _gridIncrs = 10;		// Number increments of the grid lines.  Defaults to 10.
		#region Chart Services

		/// <summary>
		/// Evaluates the subtype, size and tooltip settings once. Enum.Parse throws if the subtype
		/// string is not a member name of ChartSubTypeEnum. The matrix must be assigned before
		/// GetSeriesFillStyles runs, because SeriesCount reads its second dimension.
		/// </summary>
		internal ChartBase(Report report, Row row, Chart chartItem, MatrixCellEntry[,] matrixData, Expression showTooltips, Expression showTooltipsX, Expression toolTipYFormat, Expression toolTipXFormat)
		{
			this._chartDefn = chartItem;
			this._chartSubType = (ChartSubTypeEnum)Enum.Parse(typeof(ChartSubTypeEnum), chartItem.Subtype.EvaluateString(report, row));
			this._row = row;		// contains data set
			this._matrixData = matrixData;

			_pageItems = new List<PageItem>();

			// Determine the chart size
			float width = _chartDefn.WidthCalcPoints(report);
			// Width is computed in points from the report; height comes from the item's own height
			// or its owner's height, as the property provides it.
			float height = _chartDefn.HeightOrOwnerHeight;
			_layout = new ChartLayout(width, height);

			_showToolTips = showTooltips.EvaluateBoolean(report, row);
			_showToolTipsX = showTooltipsX.EvaluateBoolean(report, row);
			_tooltipYFormat = toolTipYFormat.EvaluateString(report, row);
			_tooltipXFormat = toolTipXFormat.EvaluateString(report, row);

			//Setup and cache the series fill styles
			_seriesFillStyles = GetSeriesFillStyles(report, row);
		}

		/// <summary>
		/// Exposes the shared output list; every Add* helper appends through this property.
		/// </summary>
		public ICollection<PageItem> PageItems
		{
			get { return _pageItems; }
		}

		/// <summary>
		/// Does nothing here; a chart type that renders content overrides it.
		/// </summary>
		internal virtual void Draw(Report report)
		{
		}

		protected Row ChartRow
		{
			get { return _row; }
		}

		/// <summary>
		/// Size of the axis tick mark major line length.
		/// </summary>
		protected static int AxisTickMarkMajorLen
		{
			get { return 6; }
		}

		/// <summary>
		/// Size of the axis tick mark minor line length.
		/// </summary>
		protected static int AxisTickMarkMinorLen
		{
			get { return 3; }
		}

		/// <summary>
		/// Number of categories present in chart.
		/// </summary>
		internal int CategoryCount
		{
			// A matrix of 4 rows by 3 columns yields 3 categories and 2 series, because row 0 and
			// column 0 hold headers.
			get { return _matrixData.GetLength(0) - 1; }	// end up with an extra column in the (0,0) coordinate
		}


		/// <summary>
		/// Chart definition for the current chart.
		/// </summary>
		protected Chart ChartDefn
		{
			get { return _chartDefn; }
		}

		/// <summary>
		/// Matrix of chart data.
		/// </summary>
		protected MatrixCellEntry[,] MatrixData
		{
			get { return _matrixData; }
		}

		/// <summary>
		/// Fill colors of the series of the chart.
		/// </summary>
		protected StyleInfo[] SeriesFillStyles
		{
			get { return _seriesFillStyles; }
		}

		/// <summary>
		/// Corresponds to the markers that are to be used for this chart type/subtype.
		/// </summary>
		protected ChartMarkerEnum[] SeriesMarkers
		{
			// Built on first read and then reused; markers cycle through six values by series
			// position.
			get
			{
				// Need to calculate the value because the values have to be valid
				if (_seriesMarker == null)
					_seriesMarker = GetSeriesMarkers();
				return _seriesMarker;
			}
		}

		/// <summary>
		/// Number of data series in the chart.
		/// </summary>
		internal int SeriesCount
		{
			get { return _matrixData.GetLength(1) - 1; }	// end up with an extra column in the (0,0) coordinate
		}


		#endregion	// End: Chart Services

		#region Chart Drawing Services

		/// <summary>
		/// Paints the whole chart rectangle with the definition's recursive style when one exists;
		/// nothing is added otherwise.
		/// </summary>
		protected void DrawChartStyle(Report report)
		{
			if (_chartDefn.Style != null)
			{
				RectangleF rect = new RectangleF(0, 0, _layout.Width, _layout.Height);
				AddRectangle(rect, _chartDefn.Style.GetRecursiveStyleInfo(report, _row, false));
			}
		}


		/// <summary>
		/// Draws the legend of the chart.
		/// </summary>
		/// <param name="report">Report of the chart.</param>
		/// <param name="marker">True if marker to be drawn with line for the series.</param>
		/// <param name="isBeforePlotDrawn">True if the plot area has not been drawn yet.</param>
		protected RectangleF DrawLegend(Report report, bool marker, bool isBeforePlotDrawn)
		{
			// Returns an empty rectangle, and draws nothing, when there is no legend, it is
			// hidden, or the chart has no series groupings.
			if (_chartDefn.Legend == null)
				return RectangleF.Empty;
			if (!_chartDefn.Legend.Visible)
				return RectangleF.Empty;
			if (_chartDefn.SeriesGroupings == null)
				return RectangleF.Empty;

			// The legend is drawn at one of two points in the chart rendering.  If the legend is inside the plot area it is drawn after
			// the plot area is drawn.  If the legend is outside the plot area, it is drawn before the area is rendered.  The isBeforePlotDrawn
			// boolean value identifies which rendering of the chart is being requested.  This is necessary because it drives off of the 
			// plot area size.
			if (isBeforePlotDrawn)
			{
				if (IsLegendInsidePlotArea())
				{
					return RectangleF.Empty;
				}
			}
			else 
			{
				if (!IsLegendInsidePlotArea())
				{
					return RectangleF.Empty;
				}
			}

			RectangleF legendBounds;
			Legend legend = _chartDefn.Legend;
			Style legendStyle = legend.Style;

			// textStyleInfo is the legend style stripped of background, border and padding, so
			// each label does not repaint the legend box. Without a legend style, both names refer
			// to one default StyleInfo.
			StyleInfo textStyleInfo;
			StyleInfo styleInfo;
			// Style expressions are evaluated against the first row of the chart's data, or null
			// when it has none.
			Row row = FirstChartRow(report);

			// Always determine style
			if (legendStyle == null)
			{
				styleInfo = new StyleInfo();
				styleInfo.InitDefaultValueForInheritedValue(false);
				textStyleInfo = styleInfo;
			}
			else
			{
				styleInfo = legendStyle.GetStyleInfo(report, row);
				styleInfo.InitDefaultValueForInheritedValue(false);
				textStyleInfo = styleInfo.Clone() as StyleInfo;
				RemoveStyleBackground(textStyleInfo);
				RemoveStyleBorder(textStyleInfo);
				RemoveStylePadding(textStyleInfo);
			}

			float totalWidth;
			float totalHeight;
			float wholeItemHeight;
			float maxHeight;
			// The first out parameter receives the widest item width, stored here in maxHeight.
			// The second receives the tallest item height, which sizes the boxes and rows below.
			SizeF[] itemSizes = DrawLegendMeasure(report, textStyleInfo, new SizeF(_layout.Width, _layout.Height),
				out maxHeight, out wholeItemHeight);
			// Now we can draw the legend itself
			float boxSize = wholeItemHeight * 0.8f;
			// A tallest label of 10 points gives an 8-point swatch box and an 11-point row.
			float itemHeight = wholeItemHeight * 1.1f;
			float columnWidth = 0;
			// columnWidth is the horizontal slot for one entry's text. Row and Column layouts use
			// the widest item plus two boxes; Table stores its total width in it.
			switch (legend.Layout)
			{
				// All entries sit on one line. Each non-empty item adds its own width plus two box
				// widths, so series with empty names take no space.
				case LegendLayoutEnum.Row:
					totalWidth = 0f;
					for (int i = 0; i < SeriesCount; i++)
					{
						if (itemSizes[i].Width != 0)
						{
							totalWidth += itemSizes[i].Width + boxSize * 2;
						}
					}
					totalHeight = itemHeight; 
					columnWidth = maxHeight + boxSize * 2;
					break;
				// Two columns of equal width. The row count is the series count rounded up to even
				// and then halved, so 5 series give 3 rows.
				case LegendLayoutEnum.Table:	// draw like a column chart; except without the row labels.
					totalWidth = (maxHeight + boxSize * 2) * 2f;
					columnWidth = totalWidth;

					totalHeight = itemHeight * (SeriesCount + SeriesCount % 2) / 2f;
					break;
				// One column as wide as the widest item plus two boxes, with one row per series.
				case LegendLayoutEnum.Column:
				default:
					totalWidth = maxHeight + boxSize * 2;
					columnWidth = totalWidth;
					totalHeight = itemHeight; 
					totalHeight *= SeriesCount;
					break;
			}

			// Padding is added around the content size so the placement below positions the whole
			// legend box, padding included.
			totalWidth += styleInfo.PaddingLeft + styleInfo.PaddingRight;
			totalHeight += styleInfo.PaddingTop + styleInfo.PaddingBottom;

			float x, y;

			// Inside the plot area, positions are relative to _layout.PlotArea. Outside, they are
			// relative to the whole chart, and top positions start at the top margin.
			if (IsLegendInsidePlotArea())
			{
				// Place in the bottom right corner of the plot area (adjacent to points on bottom; above points on top)
				switch (legend.Position)
				{
					case LegendPositionEnum.BottomCenter:
						x = _layout.PlotArea.X + _layout.PlotArea.Width / 2 - totalWidth / 2;
						y = _layout.PlotArea.Y + _layout.PlotArea.Height - totalHeight;
						break;
					case LegendPositionEnum.LeftBottom:
					case LegendPositionEnum.BottomLeft:
						x = _layout.PlotArea.X;
						y = _layout.PlotArea.Y + _layout.PlotArea.Height - totalHeight;
						break;
					case LegendPositionEnum.RightBottom:
					case LegendPositionEnum.BottomRight:
						x = _layout.PlotArea.X + _layout.PlotArea.Width - totalWidth;
						y = _layout.PlotArea.Y + _layout.PlotArea.Height - totalHeight;
						break;
					case LegendPositionEnum.LeftCenter:
						x = _layout.PlotArea.X;
						y = _layout.PlotArea.Y + _layout.PlotArea.Height / 2 - totalHeight / 2;
						break;
					case LegendPositionEnum.TopLeft:
					case LegendPositionEnum.LeftTop:
						x = _layout.PlotArea.X;
						y = _layout.PlotArea.Y;
						break;
					case LegendPositionEnum.RightCenter:
						x = _layout.PlotArea.X + _layout.PlotArea.Width - totalWidth;
						y = _layout.PlotArea.Y + _layout.PlotArea.Height / 2 - totalHeight / 2;
						break;
					case LegendPositionEnum.TopCenter:
						x = _layout.PlotArea.X + _layout.PlotArea.Width / 2 - totalWidth / 2;
						y = _layout.PlotArea.Y;
						break;
					default:
					case LegendPositionEnum.RightTop:
					case LegendPositionEnum.TopRight:
						// The top-right default inside the plot area is pulled 2 points in from
						// the plot's right edge.
						x = _layout.PlotArea.X + _layout.PlotArea.Width - totalWidth - 2;
						y = _layout.PlotArea.Y;
						break;
				}
			}
			else
			{
				switch (legend.Position)
				{
					case LegendPositionEnum.BottomCenter:
						x = _layout.Width / 2 - totalWidth / 2;
						y = _layout.Height - totalHeight;
						break;
					case LegendPositionEnum.LeftBottom:
					case LegendPositionEnum.BottomLeft:
						x = IsLegendInsidePlotArea() ? _layout.LeftMargin : 0f;
						y = _layout.Height - totalHeight;
						break;
					case LegendPositionEnum.RightBottom:
					case LegendPositionEnum.BottomRight:
						x = _layout.Width - totalWidth;
						y = _layout.Height - totalHeight;
						break;
					case LegendPositionEnum.LeftCenter:
						x = 0;
						y = _layout.Height / 2 - totalHeight / 2;
						break;
					case LegendPositionEnum.TopLeft:
					case LegendPositionEnum.LeftTop:
						x = 0;
						y = _layout.TopMargin;
						break;
					case LegendPositionEnum.RightCenter:
						x = _layout.Width - totalWidth;
						y = _layout.Height / 2 - totalHeight / 2;
						break;
					case LegendPositionEnum.TopCenter:
						x = _layout.Width / 2 - totalWidth / 2;
						y = _layout.TopMargin;
						break;
					default:
					case LegendPositionEnum.RightTop:
					case LegendPositionEnum.TopRight:
						x = _layout.Width - totalWidth;
						y = _layout.TopMargin;
						break;
				}
			}
			// The returned bounds include padding; AdjustMargins uses them to grow the margin on
			// the legend's side.
			legendBounds = new RectangleF(x, y, totalWidth, totalHeight);
			// Drawing of entries starts 2 points inside the padding.
			x += styleInfo.PaddingLeft + 2;
			y += styleInfo.PaddingTop + 2;

			// The legend box is drawn only for an explicit legend style, inset by the padding on
			// every side.
			if (legendStyle != null)
			{
				RectangleF r = new RectangleF(legendBounds.X + styleInfo.PaddingLeft,
					legendBounds.Y + styleInfo.PaddingTop,
					legendBounds.Width - styleInfo.PaddingLeft - styleInfo.PaddingRight,
					legendBounds.Height - styleInfo.PaddingTop - styleInfo.PaddingBottom);
				AddRectangle(r, styleInfo);
			}

			// x1 remembers the left edge so the Table layout can return to it at each new row.
			float x1 = x;

			Style lineStyle = this.SafeChartItemLineStyle();
			// When a plot style exists, keepNone is true, so a border style left unset stays None
			// instead of becoming Solid.
			StyleInfo lineStyleInfo = ResolveLineStyle(lineStyle, report, _row, lineStyle != null);
			for (int ic = 1; ic <= SeriesCount; ic++)
			{
				string s = this.GetSeriesValue(report, ic);
				// Series whose name evaluates to empty get no legend entry, matching the zero
				// width they were measured with.
				if (string.IsNullOrEmpty(s))
					continue;

				ChartMarkerEnum cm = ChartMarkerEnum.None;
				// GetPlotType(report, ic, 1) reads cell [1, ic], the first category of this
				// series. Only column and bubble charts report a plot type; other chart types give
				// Auto.
				bool showMarkers = this.GetPlotType(report, ic, 1).ToUpperInvariant() == "LINE"; //Only show markers when the plot type is set to line
				// A marker is taken from SeriesMarkers only when the caller asked for markers, the
				// series plots as a line, or the chart is a scatter chart. Otherwise the entry
				// keeps None, which DrawLegendBox draws as a filled square.
				if (marker || showMarkers || this.ChartDefn.Type == ChartTypeEnum.Scatter)
					cm = SeriesMarkers[ic - 1];

				// In scatter graphs: Line and SmoothLine are not markers; they draw a line.
				if (this.ChartDefn.Type == ChartTypeEnum.Scatter)
				{
					// If markers are specified as lines we need to modify our marker type
					if ((this._chartSubType == ChartSubTypeEnum.Line || this._chartSubType == ChartSubTypeEnum.SmoothLine) || showMarkers)
						cm = ChartMarkerEnum.Line;
				}

				// A series whose NoMarker expression is true draws its legend entry as a line,
				// overriding the choices above.
				if (!this.ShowMarkers(report, _row, ic, 1))
					cm = ChartMarkerEnum.Line;

				string lineSize = this.GetLineSize(report, ic, 1);
				// Unknown or missing size names keep 1.5 points, the same width as Regular.
				float lineSizePoints = 1.5f;
				switch (lineSize)
				{
					case "Small":
						lineSizePoints = 0.75f;
						break;
					case "Regular":
						lineSizePoints = 1.5f;
						break;
					case "Large":
						lineSizePoints = 2.25f;
						break;
					case "Extra Large":
						lineSizePoints = 3f;
						break;
					case "Super Size":
						lineSizePoints = 3.75f;
						break;
				}

				// The swatch style is the series fill for the first category. It is cloned so its
				// border can take the plot line style without changing the cached fill.
				StyleInfo textStyle = GetSeriesFillStyle(report, 1, ic).Clone() as StyleInfo;
				SetStyleBorder(textStyle, lineStyleInfo.BStyleDefault, lineStyleInfo.BWidthDefault, lineStyleInfo.BColorDefault);

				// totalWidth is reused here as this item's measured width.
				totalWidth = itemSizes[ic - 1].Width;
				switch (legend.Layout)
				{
					case LegendLayoutEnum.Row:
						// Text starts one and a half boxes right of the swatch. x then advances by
						// the item width plus two boxes, the same step used when the total width
						// was measured.
						RectangleF rl = new RectangleF(x + boxSize + boxSize / 2, y, columnWidth - boxSize - boxSize / 2, itemHeight);
						if (!string.IsNullOrEmpty(s))
							AddText(rl, textStyleInfo, s);
						DrawLegendBox(cm, textStyle,
							x, y + 1, boxSize, lineSizePoints);
						x = x + totalWidth + boxSize * 2;			// move beyond the width of the legend item with the extra space added
						break;

					case LegendLayoutEnum.Table:	// display points left to right and then top to bottom.
						RectangleF rp = new RectangleF(x + boxSize + boxSize / 2, y, maxHeight, itemHeight);
						AddText(rp, textStyleInfo, s);
						DrawLegendBox(cm, textStyle,
							x + 1, y, boxSize, lineSizePoints);

						// Odd series fill the left column and even series the right one. After an
						// even series, y moves down a row and x returns to x1.
						if (ic % 2 == 0)
						{
							y = y + itemHeight;
							x = x1;
						}
						else
						{
							x = x1 + maxHeight + boxSize * 2;
						}

						break;

					default:
					case LegendLayoutEnum.Column:
						RectangleF ra = new RectangleF(x + boxSize + boxSize / 2, y, maxHeight, itemHeight);
						AddText(ra, textStyleInfo, s);
						DrawLegendBox(cm, textStyle, x + 1, y, boxSize, lineSizePoints);
						y += itemHeight;
						break;
				}
			}

			return legendBounds;
		}


		/// <summary>
		/// Forwards with a line width of 2 points.
		/// </summary>
		private void DrawLegendBox(ChartMarkerEnum marker, StyleInfo styleInfo, float x, float y, float boxSize)
		{
			DrawLegendBox(marker, styleInfo, x, y, boxSize, 2);
		}

		/// <summary>
		/// Draws one legend swatch of boxSize at (x, y). For marker values ordered before Count,
		/// non-scatter charts first get a horizontal line across the middle, and the origin moves
		/// in by a quarter box. For example, boxSize 8 gives markerSize 4, which is bumped to 5
		/// because its integer part is even, and drawing starts 2 points further in.
		/// </summary>
		private void DrawLegendBox(ChartMarkerEnum marker, StyleInfo styleInfo, float x, float y, float boxSize, float lineSize)
		{
			float markerSize = boxSize / 2;
			if ((int)marker < (int)ChartMarkerEnum.Count)
			{
				// if not a scatter graph, draw the line
				if (this.ChartDefn.Type != ChartTypeEnum.Scatter)
				{
					PointF p1 = new PointF(x, y + (boxSize + 1) / 2);
					PointF p2 = new PointF(x + boxSize, y + (boxSize + 1) / 2);
					AddLine(p1, p2, BorderStyleEnum.Solid, lineSize, styleInfo.BColorDefault);
				}

				x += (boxSize - markerSize) / 2;
				y += (boxSize - markerSize) / 2;
				if ((int)markerSize % 2 == 0)
					markerSize++;
			}
			// None fills a full square, Bubble a full circle and Line draws only a line, all at
			// the current origin. Every other marker goes to DrawLegendMarker at markerSize.
			if (marker == ChartMarkerEnum.None)
			{
				AddRectangle(new RectangleF(x, y, boxSize, boxSize), styleInfo);
			}
			else if (marker == ChartMarkerEnum.Bubble)
				AddEllipse(new RectangleF(x, y, boxSize, boxSize), styleInfo);
			else if (marker == ChartMarkerEnum.Line)
			{
				PointF p1 = new PointF(x, y + (boxSize + 1) / 2);
				PointF p2 = new PointF(x + boxSize, y + (boxSize + 1) / 2);
				AddLine(p1, p2, BorderStyleEnum.Solid, lineSize, styleInfo.BColorDefault);
			}
			else
			{
				DrawLegendMarker(styleInfo, marker, x, y, markerSize);
			}
		}


		/// <summary>
		/// Resolves the data values of the chart.
		/// </summary>
		/// <param name="report">Report of the chart.</param>
		internal void CalculateValues(Report report)
		{
			// Walks every data cell and evaluates its primary value once. That value is stored in
			// the cell, so later GetDataValue calls with xyb 0 return it without evaluating again.
			for (int r = 1; r <= _matrixData.GetUpperBound(0); r++)	// rows; for categories
			{
				for (int c = 1; c <= _matrixData.GetUpperBound(1); c++)	// columns; series
				{
					GetDataValue(report, r, c, 0);
				}
			}
		}

		/// <summary>
		/// Draws a marker shape into the markerSize square whose top-left corner is (x, y). None,
		/// Line and Count add nothing.
		/// </summary>
		protected void DrawLegendMarker(StyleInfo styleInfo, ChartMarkerEnum marker, float x, float y, float markerSize)
		{
			PointF[] pts;
			switch (marker)	// draw the marker based on the series #
			{
				case ChartMarkerEnum.Circle:
				case ChartMarkerEnum.Bubble:
					AddEllipse(new System.Drawing.RectangleF(x, y, markerSize, markerSize), styleInfo);
					break;

				case ChartMarkerEnum.Square:
					AddRectangle(new System.Drawing.RectangleF(x, y, markerSize, markerSize), styleInfo);
					break;

				// Plus draws only a vertical stroke, 2 points wide, through the horizontal centre
				// of the square.
				case ChartMarkerEnum.Plus:
					AddLine(new PointF(x + (markerSize + 1) / 2, y), 
						new PointF(x + (markerSize + 1) / 2, y + markerSize), 
						BorderStyleEnum.Solid, 2, styleInfo.BColorDefault);
					break;

				case ChartMarkerEnum.Diamond:
					// The diamond repeats its first point as its last to close the outline; the
					// triangle below does the same with four points.
					pts = new PointF[5];
					pts[0] = pts[4] = new PointF(x + (markerSize + 1) / 2, y);
					pts[1] = new PointF(x, y + (markerSize + 1) / 2);
					pts[2] = new PointF(x + (markerSize + 1) / 2, y + markerSize);
					pts[3] = new PointF(x + markerSize, y + (markerSize + 1) / 2);
					AddPolygon(pts, styleInfo);
					break;

				case ChartMarkerEnum.Triangle:
					pts = new PointF[4];
					pts[0] = pts[3] = new PointF(x + (markerSize + 1) / 2, y);
					pts[1] = new PointF(x, y + markerSize);
					pts[2] = new PointF(x + markerSize, y + markerSize);
					AddPolygon(pts, styleInfo);
					break;

				case ChartMarkerEnum.X:
					AddLine(new PointF(x, y), 
						new PointF(x + markerSize, y + markerSize), 
						BorderStyleEnum.Solid, 2, styleInfo.BColorDefault);
					AddLine(new PointF(x, y + markerSize), 
						new PointF(x + markerSize, y), 
						BorderStyleEnum.Solid, 2, styleInfo.BColorDefault);
					break;

				case ChartMarkerEnum.None:
				case ChartMarkerEnum.Line:
				case ChartMarkerEnum.Count:
				default:
					break;
			}
		}

		/// <summary>
		/// Returns the sizes (total width and max height) of a legend 
		///	.e.g. the size that is needed to fit the chart legend.
		/// </summary>
		protected SizeF[] DrawLegendMeasure(Report report, StyleInfo styleInfo, SizeF maxSize, out float maxWidth, out float maxHeight)
		{
			// Entries stay SizeF.Empty, with zero width, for series whose name is empty; the Row
			// layout relies on that to skip them. Text is measured against the full chart width
			// with unlimited height.
			SizeF[] itemSizes = new SizeF[SeriesCount];
			maxWidth = maxHeight = 0;

			for (int c = 1; c <= SeriesCount; c++)
			{
				string seriesValue = GetSeriesValue(report, c);
				if (String.IsNullOrEmpty(seriesValue))
					continue;
				SizeF size = WpfHelper.MeasureStringPoints(styleInfo, seriesValue, maxSize.Width, float.MaxValue);
				itemSizes[c - 1] = size;
				maxWidth = Math.Max(maxWidth, size.Width);	//max is the largest amount in the width
				maxHeight = Math.Max(maxHeight, size.Height);	//max is the largest amount in the height
			}
			return itemSizes;
		}

		protected void DrawPlotAreaStyle(Report report, RectangleF rectangle)
		{
			// Fills the layout's plot area with the plot area style, evaluated against the first
			// chart row. Returns without drawing when no plot area or style is defined.
			if (_chartDefn.PlotArea == null || _chartDefn.PlotArea.Style == null)
				return;

			RectangleF rect = _layout.PlotArea;

			Row firstRow = this.FirstChartRow(report);
			StyleInfo styleInfo = _chartDefn.PlotArea.Style.GetStyleInfo(report, firstRow);
			styleInfo.InitDefaultValueForInheritedValue(false);

			this.AddRectangle(rect, styleInfo);
		}

		/// <summary>
		/// Returns ResolvedText.Empty for a missing caption or one that formats to an empty string,
		/// so callers can test HasText instead of checking for null.
		/// </summary>
		protected ResolvedText ResolveTitleText(Report report, Title title, float availableWidth)
		{
			if (title == null || title.Caption == null)
				return ResolvedText.Empty;

			Row row = FirstChartRow(report);

			// Resolve the value of the title.
			_chartDefn.SetCurrentMatrixEntry(report, 0, 0);
			// The matrix entry is set to (0,0) first, so the caption is evaluated at that position
			// rather than at whatever cell was set last.
			object titleCaptionValue = title.Caption.Evaluate(report, row);
			string titleCaptionString = Style.GetFormatedString(report, title.Style, row, titleCaptionValue, title.Caption.GetTypeCode());
			if (string.IsNullOrEmpty(titleCaptionString))
				return ResolvedText.Empty;
			StyleInfo captionStyleInfo = ResolveStyle(report, row, title.Style);
			// The width limit excludes the caption padding and is converted from points to WPF
			// units for measuring; a height of 0 is passed.
			float captionWidth =
				RSize.Convert((float)(availableWidth - (captionStyleInfo.PaddingLeft + captionStyleInfo.PaddingRight)), RSizeUnit.Points, RSizeUnit.WpfUnits);
			SizeF textExtents = WpfHelper.MeasureStringPoints(captionStyleInfo, titleCaptionString, captionWidth, 0f);
			// If the measured text is still wider than the available width, it is measured again
			// with the limit reduced by one unit.
			if (availableWidth > 0 && textExtents.Width > availableWidth)
				textExtents = WpfHelper.MeasureStringPoints(captionStyleInfo, titleCaptionString, captionWidth - 1, 0f);

			return new ResolvedText(titleCaptionString, textExtents, captionStyleInfo);
		}

		protected void DrawResolvedText(ResolvedText resolvedText, RectangleF position, int rotation)
		{
			if (resolvedText.HasText)
				AddText(position, resolvedText.StyleInfo, resolvedText.Text, rotation);
		}

		/// <summary>
		/// Formats the text with the given style against the first chart row and adds it unrotated;
		/// empty text adds nothing.
		/// </summary>
		protected void DrawCategoryLabel(Report report, string text, Style style, RectangleF rectangle)
		{
			if (string.IsNullOrEmpty(text))
				return;

			AddText(rectangle, style, report, FirstChartRow(report), text, TypeCode.String, 0);
		}


		/// <summary>
		/// Returns SizeF.Empty for empty text. Without a style the default text settings are used.
		/// Width is unlimited in both cases.
		/// </summary>
		protected SizeF DrawCategoryTitleMeasure(Report report, string text, Style style)
		{
			SizeF titleSize = SizeF.Empty;
			Row row = FirstChartRow(report);

			if (!string.IsNullOrEmpty(text))
			{
				if (style == null)
					titleSize = WpfHelper.MeasureStringDefaultsPoints(report, text, TypeCode.String, row, float.MaxValue);
				else
					titleSize = WpfHelper.MeasureStringPoints(style, report, text,
						TypeCode.String,
						row,
						float.MaxValue);
			}
			return titleSize;
		}

		/// <summary>
		/// Reads the category header cell in column 0; a missing cell yields an empty string typed
		/// as String.
		/// </summary>
		internal object GetCategoryValue(Report report, int row, out TypeCode type)
		{
			MatrixCellEntry matrixCat = _matrixData[row, 0];
			if (matrixCat == null)
			{
				type = TypeCode.String;
				return string.Empty;
			}
			// Points the chart matrix at this cell's data before evaluating, and evaluates against
			// the cell's first row, or null when the group has no rows.
			_chartDefn.ChartMatrix.SetMyData(report, matrixCat.Data);

			Row datarow;
			if (matrixCat.Data.Data.Count > 0)
			{
				datarow = matrixCat.Data.Data[0];
			}
			else
			{
				datarow = null;	// no rows; still need to evaluate expressions
			}
			ChartExpression chartExp = (ChartExpression)matrixCat.DisplayItem;
			Expression labelE = chartExp.ChartLabel;
			// The label expression takes precedence over the value, but the returned type code
			// always comes from the value expression.
			if (labelE == null)
				labelE = chartExp.Value;
			_chartDefn.SetCurrentMatrixEntry(report, row, 0);
			// row is from the matrix rows above; don't have to worry about changes to report.Chart... variables
			object value = labelE.Evaluate(report, datarow);
			type = chartExp.Value.GetTypeCode();
			return value;
		}

		/// <summary>
		/// Convenience overload for the primary value (xyb 0), the only value that is cached in the
		/// cell.
		/// </summary>
		internal double GetDataValue(Report report, int row, int col)
		{
			return GetDataValue(report, row, col, 0);
		}

		/// <summary>
		/// Obtains PlotType
		/// </summary>
		/// <param name="report">Report to evaluate.</param>
		/// <param name="rowIndex">Row number of chart data.</param>
		/// <param name="columnIndex">Column number of chart row.</param>
		/// <returns>PlotType</returns>
		protected string GetPlotType(Report report, int rowIndex, int columnIndex)
		{
			// Any failure, such as a null cell or a display item that is not a ChartExpression,
			// falls back to Auto. The cell read is [columnIndex, rowIndex], so callers pass the
			// series number first and 1, the first category row, second.
			try
			{
				if (this is ChartColumn || this is ChartBubble)
				{
					return ((ChartExpression)this._matrixData[columnIndex, rowIndex].DisplayItem).PlotType.Source;
				}
				else
				{
					return "Auto";
				}
			}
			catch
			{
			}
			return "Auto";

		}

		/// <summary>
		/// Obtains the Y Axis
		/// </summary>
		/// <param name="report">Report to evaluate.</param>
		/// <param name="rowIndex">Row number of chart data.</param>
		/// <param name="columnIndex">Column number of chart row.</param>
		/// <returns>Y Axis</returns>
		protected string GetYAxis(Report report, int rowIndex, int columnIndex)
		{
			// Only column charts read a per-series axis; every other chart type, and any failure,
			// reports Left. Callers compare the result with RIGHT after upper-casing it. Indexing
			// matches GetPlotType.
			try
			{
				if (this is ChartColumn)
				{
					return ((ChartExpression)this._matrixData[columnIndex, rowIndex].DisplayItem).YAxis.Source;
				}
			}
			catch
			{
			}
			return "Left";

		}

		/// <summary>
		/// Obtains the Markers
		/// </summary>
		/// <param name="report">Report to evaluate.</param>
		/// <param name="rowIndex">Row number of chart data.</param>
		/// <param name="columnIndex">Column number of chart row.</param>
		/// <returns>Markers</returns>
		protected bool ShowMarkers(Report report, Row row, int rowIndex, int columnIndex)
		{
			// Returns the inverse of the cell's NoMarker expression. Markers therefore show by
			// default when the cell, its expression or NoMarker is missing, or when evaluation
			// throws.
			bool markersVal = false;

			try
			{
				MatrixCellEntry cell = this._matrixData[columnIndex, rowIndex];
				if (cell != null)
				{
					ChartExpression chartExp = cell.DisplayItem as ChartExpression;
					if (chartExp != null && chartExp.NoMarker != null)
					{
						markersVal = chartExp.NoMarker.EvaluateBoolean(report, row);

					}
				}
			}
			catch
			{
			}
			return !markersVal;

		}

		/// <summary>
		/// Obtains LineSize
		/// </summary>
		/// <param name="report">Report to evaluate.</param>
		/// <param name="rowIndex">Row number of chart data.</param>
		/// <param name="columnIndex">Column number of chart row.</param>
		/// <returns>Line Size</returns>
		protected string GetLineSize(Report report, int rowIndex, int columnIndex)
		{
			// Returns the LineSize expression's source text, not an evaluated value. The legend
			// maps Small, Regular, Large, Extra Large and Super Size to widths, and any failure
			// gives Regular.
			try
			{
				return ((ChartExpression)this._matrixData[columnIndex, rowIndex].DisplayItem).LineSize.Source;
			}
			catch
			{
			}
			return "Regular";

		}

		/// <summary>
		/// Obtains the data value out of the chart.
		/// </summary>
		/// <param name="report">Report itself.</param>
		/// <param name="rowIndex">Row being queried.</param>
		/// <param name="columnIndex">Column being queried.</param>
		/// <returns>Value of the data point stored in the chart.</returns>
		protected double GetDataValue(Report report, int rowIndex, int columnIndex, int xyb)
		{
			// xyb selects Value (0), Value2 (1) or Value3 (2); any other number returns
			// double.MinValue. A null cell returns 0.
			MatrixCellEntry cell = _matrixData[rowIndex, columnIndex];
			if (cell == null)
				return 0;

			// double.MinValue in cell.Value means not yet evaluated. Only the primary value is
			// cached, so Value2 and Value3 are evaluated on every call.
			if (cell.Value != double.MinValue && xyb == 0)
			{
				return cell.Value;
			}

			_chartDefn.ChartMatrix.SetMyData(report, cell.Data);

			Row row;
			if (cell.Data.Data.Count > 0)
			{
				row = cell.Data.Data[0];
			}
			else
			{
				row = null;	// no rows; still need to evaluate expressions
			}
			double value = double.MinValue;
			ChartExpression chartExp = (ChartExpression)cell.DisplayItem;
			if (xyb == 0)
			{
				value = chartExp.Value.EvaluateDouble(report, row);
				cell.Value = value;
			}
			else if (xyb == 1)
			{
				value = chartExp.Value2.EvaluateDouble(report, row);
			}
			else if (xyb == 2)
			{
				value = chartExp.Value3.EvaluateDouble(report, row);
			}
			return value;
		}

		/// <summary>
		/// Evaluates the chosen expression once per row of the cell, for scatter and bubble charts
		/// where one cell holds many points. Returns null for a missing cell or one with no rows,
		/// and caches nothing.
		/// </summary>
		protected double[] GetDataValues(Report report, int rowIndex, int columnIndex, int xyb)
		{
			MatrixCellEntry matrixCell = _matrixData[rowIndex, columnIndex];

			if (matrixCell == null)
				return null;

			_chartDefn.ChartMatrix.SetMyData(report, matrixCell.Data);

			// If we dont have our data rows, return
			if (matrixCell.Data.Data.Count <= 0)
				return null;

			double[] values = new double[matrixCell.Data.Data.Count];
			ChartExpression chartExp = (ChartExpression)matrixCell.DisplayItem;

			int idx = 0;

			foreach (Row row in matrixCell.Data.Data)
			{
				double value = double.MinValue;

				if (xyb == 0)
				{
					value = chartExp.Value.EvaluateDouble(report, row);
				}
				else if (xyb == 1)
				{
					value = chartExp.Value2.EvaluateDouble(report, row);
				}
				else if (xyb == 2)
				{
					value = chartExp.Value3.EvaluateDouble(report, row);
				}

				values[idx++] = value;
			}

			return values;
		}

		/// <summary>
		/// Returns the style for fill of the series.
		/// </summary>
		/// <param name="report">Report of the chart.</param>
		/// <param name="rowIndex">Row being queried.</param>
		/// <param name="columnIndex">Column being queried.</param>
		/// <returns>Fill style for the chart series.</returns>
		protected StyleInfo GetSeriesFillStyle(Report report, int rowIndex, int columnIndex)
		{
			// Starts from the cached series style. It is replaced by the data point style only
			// when that style sets a background colour, evaluated against the cell's first row.
			// Indices here are [category, series], the reverse of GetPlotType.
			StyleInfo styleInfo = SeriesFillStyles[columnIndex - 1];
			MatrixCellEntry cell = _matrixData[rowIndex, columnIndex];
			if (cell == null)
				return styleInfo;

			ChartExpression chartExp = (ChartExpression)cell.DisplayItem;
			if (chartExp.DP == null	// note that the first DataPoint is used for the style; 
				|| chartExp.DP.Style == null
				|| chartExp.DP.Style.BackgroundColor == null)
				return styleInfo;

			_chartDefn.ChartMatrix.SetMyData(report, cell.Data);

			Row dr;
			if (cell.Data.Data.Count > 0)
				dr = cell.Data.Data[0];
			else
				dr = null;

			styleInfo = chartExp.DP.Style.GetStyleInfo(report, dr);
			return styleInfo;
		}

		protected void DrawDataLabelAtPoint(Report report, int rowIndex, int columnIndex, PointF point, float offset, int rotation, DataLabelPositionEnum position, DataLabelPositionEnum autoPosition)
		{
			// Resolves the label with an empty host rectangle, so 0 is passed for both measure
			// limits, then positions the label around the point.
			ResolvedText resolvedLabel = this.ResolveDataLabel(report, rowIndex, columnIndex, RectangleF.Empty, 0, rotation);
			if (resolvedLabel.HasText)
			{
				RectangleF labelPosition = this.CalculateLabelRectangleAtPoint(point, offset, resolvedLabel.TextExtents, rotation, position, autoPosition);
				this.DrawResolvedText(resolvedLabel, labelPosition, rotation);
			}
		}

		protected RectangleF CalculateLabelRectangleAtPoint(PointF point, float offset, SizeF labelExtents, int rotation, DataLabelPositionEnum position, DataLabelPositionEnum autoPosition)
		{
			// Only Auto is replaced by autoPosition here. Outside falls to the default case and
			// centres the label on the point.
			if (position == DataLabelPositionEnum.Auto)
				position = autoPosition;

			float width;
			float height;
			// For 90 or 270 degree text, the measured width and height swap.
			if (IsVerticalText(rotation))
			{
				width = labelExtents.Height;
				height = labelExtents.Width;
			}
			else
			{
				width = labelExtents.Width;
				height = labelExtents.Height;
			}

			// Diagonal positions move offset times sqrt(0.5) on each axis, so the label's corner
			// sits offset away along the diagonal. For example, offset 10 with TopRight moves
			// about 7.07 right and 7.07 up.
			float xy45Offest = offset * _tan45;
			// Note that offset is the minimum separation between the label and the host item.
			// We could change this from a minimum to an exact offset here.
			float rcCenteredTop = point.Y - height / 2;
			float rcCenteredLeft = point.X - width / 2;

			float top;
			float left;
			switch (position)
			{
				case DataLabelPositionEnum.Top:
					// For Top, the label's bottom edge sits offset above the point, centred
					// horizontally.
					top = point.Y - offset - height;
					left = rcCenteredLeft;
					break;
				case DataLabelPositionEnum.TopLeft:
					top = point.Y - xy45Offest - height;
					left = point.X - xy45Offest - width;
					break;
				case DataLabelPositionEnum.TopRight:
					top = point.Y - xy45Offest - height;
					left = point.X + xy45Offest;
					break;
				case DataLabelPositionEnum.Left:
					top = rcCenteredTop;
					left = point.X - offset - width;
					break;
				case DataLabelPositionEnum.Outside:
				default:
					top = rcCenteredTop;
					left = rcCenteredLeft;
					break;
				case DataLabelPositionEnum.Right:
					top = rcCenteredTop;
					left = point.X + offset;
					break;
				case DataLabelPositionEnum.BottomRight:
					top = point.Y + xy45Offest;
					left = point.X + xy45Offest;
					break;
				case DataLabelPositionEnum.Bottom:
					top = point.Y + offset;
					left = rcCenteredLeft;
					break;
				case DataLabelPositionEnum.BottomLeft:
					top = point.Y + xy45Offest;
					left = point.X - xy45Offest - width;
					break;
			}
			return new RectangleF(left, top, width, height);
		}

		protected ResolvedText ResolveDataLabel(Report report, int rowIndex, int columnIndex, RectangleF hostRectangle, float edgeOffset, int rotation)
		{
			// Resolve the chart data.
			MatrixCellEntry cell = _matrixData[rowIndex, columnIndex];
			// Returns Empty when the cell, plot area, plot style or data label is missing, or when
			// the label is hidden. The matrix entry is then set to this cell so label expressions
			// evaluate at its position.
			if (cell == null || _chartDefn.PlotArea == null || _chartDefn.PlotArea.PlotStyle == null)
				return ResolvedText.Empty;

			DataLabel dataLabel = _chartDefn.PlotArea.PlotStyle.DataLabel;
			if (dataLabel == null || !dataLabel.Visible)
				return ResolvedText.Empty;

			ChartExpression chartExp = (ChartExpression)cell.DisplayItem;

			_chartDefn.ChartMatrix.SetMyData(report, cell.Data);
			_chartDefn.SetCurrentMatrixEntry(report, rowIndex, columnIndex);
			Row row;
			if (cell.Data.Data.Count > 0)
				row = cell.Data.Data[0];
			else
				row = null;	// no rows; still need to evaluate expressions

			object value = null;
			TypeCode resolvedDataType;
			// Without a label expression, the label is the cell's value as a double, formatted
			// with the data label style. Otherwise the label expression and its own type code are
			// used.
			if (dataLabel.Value == null)
			{
				value = chartExp.Value.EvaluateDouble(report, row);
				resolvedDataType = TypeCode.Double;
			}
			else
			{
				value = dataLabel.Value.Evaluate(report, row);
				resolvedDataType = dataLabel.Value.GetTypeCode();
			}
			string resolvedDataLabel = Style.GetFormatedString(report, dataLabel.Style, row, value, resolvedDataType);
			if (string.IsNullOrEmpty(resolvedDataLabel))
				return ResolvedText.Empty;

			double hostWidth;
			double hostHeight;
			float doubleOffset = 2 * edgeOffset;
			// hostRectangle bounds the measuring. An empty host gives 0 limits; otherwise both
			// sides lose twice the edge offset, are converted to WPF units and swap for vertical
			// text. For example, a 50 by 20 host with offset 2 gives 46 by 16 before conversion.
			if (hostRectangle.IsEmpty)
			{
				hostWidth = 0;
				hostHeight = 0;
			}
			else if (IsVerticalText(rotation))
			{
				hostWidth = RSize.ConvertDouble(hostRectangle.Height - doubleOffset, RSizeUnit.Points, RSizeUnit.WpfUnits);
				hostHeight = RSize.ConvertDouble(hostRectangle.Width - doubleOffset, RSizeUnit.Points, RSizeUnit.WpfUnits);
			}
			else
			{
				hostWidth = RSize.ConvertDouble(hostRectangle.Width - doubleOffset, RSizeUnit.Points, RSizeUnit.WpfUnits);
				hostHeight = RSize.ConvertDouble(hostRectangle.Height - doubleOffset, RSizeUnit.Points, RSizeUnit.WpfUnits);
			}

			SizeF textExtents;
			StyleInfo dataLabelStyle = ResolveStyle(report, row, dataLabel.Style);
			// With an explicit style, padding is taken off the limits so the padded text still
			// fits inside the host.
			if (dataLabel.Style == null)
			{
				textExtents = WpfHelper.MeasureStringPoints(dataLabelStyle, resolvedDataLabel, (float)hostWidth, (float)hostHeight);
			}
			else
			{
				// Don't allow the padding to cause the text bounding rectangle to grow beyond the host rectangle
				double paddingWidth = RSize.ConvertDouble(dataLabelStyle.PaddingLeft + dataLabelStyle.PaddingRight, RSizeUnit.Points, RSizeUnit.WpfUnits);
				double paddingHeight = RSize.ConvertDouble(dataLabelStyle.PaddingTop + dataLabelStyle.PaddingBottom, RSizeUnit.Points, RSizeUnit.WpfUnits);
				textExtents = WpfHelper.MeasureStringPoints(dataLabelStyle, resolvedDataLabel, (float)(hostWidth - paddingWidth), (float)(hostHeight - paddingHeight));
			}

			return new ResolvedText(resolvedDataLabel, textExtents, dataLabelStyle);
		}

		/// <summary>
		/// Measures the label against the available area, converted from points to WPF units and
		/// swapped for vertical text. AdjustMaxValueForOutsideDataLabel uses the result to find how
		/// much room the text needs.
		/// </summary>
		protected SizeF CalculateIdealLabelSize(ResolvedText resolvedLabel, float availableWidth, float availableHeight, bool isVerticalText)
		{
			float testWidth;
			float testHeight;

			float width = RSize.Convert(availableWidth, RSizeUnit.Points, RSizeUnit.WpfUnits);
			float height = RSize.Convert(availableHeight, RSizeUnit.Points, RSizeUnit.WpfUnits);

			if (isVerticalText)
			{
				testWidth = height;
				testHeight = width;
			}
			else
			{
				testWidth = width;
				testHeight = height;
			}

			return WpfHelper.MeasureStringPoints(resolvedLabel.StyleInfo, resolvedLabel.Text, testWidth, testHeight);
		}

		protected RectangleF CalculateLabelRectangle(RectangleF hostRectangle, ResolvedText resolvedLabel, float edgeOffset, int rotation, DataLabelPositionEnum position, DataLabelPositionEnum autoPosition)
		{
			// Both Auto and Outside resolve to autoPosition here, unlike
			// CalculateLabelRectangleAtPoint.
			if (position == DataLabelPositionEnum.Auto || position == DataLabelPositionEnum.Outside)
				position = autoPosition;

			// Switch the text extent capabilities if the text is rotated
			SizeF requiredSize;
			if (IsVerticalText(rotation))
			{
				requiredSize = new SizeF(resolvedLabel.TextExtents.Height, resolvedLabel.TextExtents.Width);
			}
			else
			{
				requiredSize = new SizeF(resolvedLabel.TextExtents);
			}

			// Determine the maximum allowable size of the text block within the host rectangle.
			float maxWidth = Math.Max(0, hostRectangle.Width - (2.0f * edgeOffset));
			requiredSize.Width = Math.Min(requiredSize.Width, maxWidth);

			float maxHeight = Math.Max(0, hostRectangle.Height - (2.0f * edgeOffset));
			requiredSize.Height = Math.Min(requiredSize.Height, maxHeight);

			// Measure and position the label
			float top = CalculateLabelTopOffset(hostRectangle, edgeOffset, requiredSize, position);
			float left = CalculateLabelLeftOffset(hostRectangle, edgeOffset, requiredSize, position);

			return new RectangleF(left, top, requiredSize.Width, requiredSize.Height);
		}

		protected float CalculateLabelTopOffset(RectangleF hostRectangle, float edgeOffset, SizeF requiredSize, DataLabelPositionEnum position)
		{
			// Top positions sit edgeOffset below the host top and bottom positions edgeOffset
			// above its bottom. Everything else, Auto and Outside included, is centred vertically.
			switch (position)
			{
				case DataLabelPositionEnum.TopLeft:
				case DataLabelPositionEnum.Top:
				case DataLabelPositionEnum.TopRight:
					return hostRectangle.Top + edgeOffset;

				case DataLabelPositionEnum.Left:
				case DataLabelPositionEnum.Right:
				default:
					return hostRectangle.Top + hostRectangle.Height / 2 - requiredSize.Height / 2;

				case DataLabelPositionEnum.BottomLeft:
				case DataLabelPositionEnum.Bottom:
				case DataLabelPositionEnum.BottomRight:
					return hostRectangle.Top + hostRectangle.Height - (requiredSize.Height + edgeOffset);
			}
		}

		protected float CalculateLabelLeftOffset(RectangleF hostRectangle, float edgeOffset, SizeF requiredSize, DataLabelPositionEnum position)
		{
			// Left positions sit edgeOffset in from the left edge and right positions edgeOffset
			// in from the right. The rest are centred horizontally.
			switch (position)
			{
				case DataLabelPositionEnum.TopLeft:
				case DataLabelPositionEnum.Left:
				case DataLabelPositionEnum.BottomLeft:
					return hostRectangle.Left + edgeOffset;

				case DataLabelPositionEnum.Top:
				case DataLabelPositionEnum.Outside:
				default:
					return hostRectangle.Left + hostRectangle.Width / 2 - requiredSize.Width / 2;

				case DataLabelPositionEnum.TopRight:
				case DataLabelPositionEnum.Right:
				case DataLabelPositionEnum.BottomRight:
					return hostRectangle.Left + hostRectangle.Width - (requiredSize.Width + edgeOffset);
			}
		}

		internal string GetSeriesValue(Report report, int columnIndex)
		{
			// Evaluates the series header cell at matrix position (0, columnIndex), preferring its
			// label expression over its value. The header cell is dereferenced without a null
			// check.
			MatrixCellEntry matrixCell = _matrixData[0, columnIndex];
			Row row = matrixCell.Data.Data.Count > 0 ? matrixCell.Data.Data[0] : null;
			ChartExpression chartExp = (ChartExpression) matrixCell.DisplayItem;

			_chartDefn.SetCurrentMatrixEntry(report, 0, columnIndex);
			// row is from matrix rows above; don't have to worry about changes to report.Chart... variables
			if (chartExp.ChartLabel != null)
				return chartExp.ChartLabel.EvaluateString(report, row);

			return chartExp.Value.EvaluateString(report, row);
		}


		protected bool ShowRightYAxis(Report report)
		{
			// Each check calls GetYAxis with (c, 1), which reads cell [1, c], so the result
			// depends on the first category cell of each series.
			for (int r = 1; r <= this.CategoryCount; r++)
			{
				for (int c = 1; c <= this.SeriesCount; c++)
				{
					if (this.GetYAxis(report, c, 1).ToUpperInvariant() == "RIGHT")
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Stacked charts use per-category sums instead. whichYAxis 2 scans only series on the
		/// right axis, and any other value scans the rest. Scatter and bubble charts include every
		/// row of each cell; other charts use the cell's single value.
		/// </summary>
		protected void GetMaxMinDataValue(Report report, out double maxValue, out double minValue, int xyb, int whichYAxis)
		{
			// Calculate the max and min of the chart datapoints based on the subtype
			if (_chartSubType == ChartSubTypeEnum.Stacked)
			{
				GetMaxMinDataValueStacked(report, out maxValue, out minValue);
				return;
			}

			// If no series match, min stays double.MaxValue and max stays double.MinValue, and
			// that inverted range is what the caller receives.
			minValue = double.MaxValue;
			maxValue = double.MinValue;
			double value = 0;

			//check if we're a scatter graph
			bool scatterGraph = (this._chartDefn.Type == ChartTypeEnum.Scatter || this._chartDefn.Type == ChartTypeEnum.Bubble);
			for (int r = 1; r <= CategoryCount; r++)// A Category count is the row count in the matrix minus one; the row with the headers can't be a category
			{
				for (int c = 1; c <= SeriesCount; c++)	// a SeriesCount is the column count in the matrix; it has one less (since first row contains headers and first column contains x-axis labels)
				{
					if (whichYAxis == 2)
					{
						if (GetYAxis(report, c, 1).ToUpperInvariant() == "RIGHT")
						{
							if (scatterGraph == true)
							{
								double[] values = GetDataValues(report, r, c, xyb);
								if (values != null)
								{
									foreach (double v in values)
										UpdateMinMax(ref maxValue, ref minValue, v);
								}
							}
							else
							{
								value = GetDataValue(report, r, c, xyb);
								UpdateMinMax(ref maxValue, ref minValue, value);
							}
						}
					}
					else
					{
						if (GetYAxis(report, c, 1).ToUpperInvariant() != "RIGHT")
						{
							if (scatterGraph == true)
							{
								double[] values = GetDataValues(report, r, c, xyb);
								if (values != null)
								{
									foreach (double v in values)
										UpdateMinMax(ref maxValue, ref minValue, v);
								}
							}
							else
							{
								value = GetDataValue(report, r, c, xyb);
								UpdateMinMax(ref maxValue, ref minValue, value);
							}
						}
					}
				}
			}
		}

		private static void UpdateMinMax(ref double maxValue, ref double minValue, double value)
		{
			if (value < minValue)
				minValue = value;
			if (value > maxValue)
				maxValue = value;
		}

		/// <summary>
		/// Each category sums its series' primary values, so a category holding 3, -1 and 5
		/// contributes 7. Negative values lower the sum rather than extending a separate negative
		/// range.
		/// </summary>
		private void GetMaxMinDataValueStacked(Report report, out double maxValue, out double minValue)
		{
			// Stacked values designate how to find the maximum and minimum
			minValue = double.MaxValue;
			maxValue = double.MinValue;

			for (int r = 1; r <= CategoryCount; r++)
			{
				double value = 0;
				for (int c = 1; c <= SeriesCount; c++)
				{
					value = value + GetDataValue(report, r, c);
				}
				if (value < minValue)
					minValue = value;
				if (value > maxValue)
					maxValue = value;
			}
		}

		/// <summary>
		/// When every series has a valid Colour expression, explicit colours and palette indexes
		/// are honoured per series. Otherwise the whole chart falls back to the palette by
		/// position.
		/// </summary>
		private StyleInfo[] GetSeriesFillStyles(Report report, Row row)
		{
			StyleInfo[] styles = new StyleInfo[SeriesCount];
			Color[] paletteColours = null;
			PatternTypeEnum[] patterns = null;

			string[] colours;
			int[] colourIndexes;
			bool needsPalette;
			if (TryGetSeriesColourValues(report, report?.Log, out colours, out colourIndexes, out needsPalette))
			{
				paletteColours = new Color[SeriesCount];
				Color[] palette;
				HashSet<int> usedColourIndexes;

				// The palette is loaded only when at least one series used an index instead of a
				// colour string. Explicitly requested indexes are reserved so automatic picks
				// avoid them.
				if (needsPalette)
				{
					palette = LoadPaletteColours(report, row);
					usedColourIndexes = new HashSet<int>(palette.Length);
					PopulateUsedColoursIndexes(colourIndexes, palette.Length, usedColourIndexes);
				}
				else
				{
					palette = null;
					usedColourIndexes = null;
				}

				for (int seriesIndex = 0; seriesIndex < SeriesCount; seriesIndex++)
				{
					if (colours[seriesIndex] != null) // Colour Syntax: if not null - even if Empty
					{
						paletteColours[seriesIndex] = XmlUtil.ColorFromHtml(colours[seriesIndex], Color.Transparent, report);
					}
					else // Colour Index Syntax
					{
						int colourIndex;
						// A negative index asks for an automatic colour: the first palette slot
						// not yet used, or the last slot if all are taken. For a 3-colour palette
						// with series values 1, -1 and -1, the slots are 1, 0 and 2. After the
						// third pick every slot is used, so the set resets to the reserved {1}.
						if (colourIndexes[seriesIndex] < 0)
						{
							colourIndex = palette.Length - 1;
							for (int i = 0; i < palette.Length; i++)
							{
								if (!usedColourIndexes.Contains(i))
								{
									usedColourIndexes.Add(i);
									colourIndex = i;
									break;
								}
							}
							if (usedColourIndexes.Count == palette.Length)
							{
								usedColourIndexes.Clear();
								PopulateUsedColoursIndexes(colourIndexes, palette.Length, usedColourIndexes);
							}
						}
						else
						{
							// Non-negative indexes wrap around the palette; index 7 in a 5-colour
							// palette picks slot 2.
							colourIndex = Math.Abs(colourIndexes[seriesIndex]) % palette.Length;
						}
						paletteColours[seriesIndex] = palette[colourIndex];
					}
				}
			}
			else
			{
				paletteColours = LoadPaletteColours(report, row); // will fall back if nothing else good
			}

			if (paletteColours != null)
			{
				for (int i = 0; i < SeriesCount; i++)
				{
					// When there are more series than colours, later series reuse earlier styles
					// in turn. With 3 colours and 5 series, series 4 and 5 share the style objects
					// of series 1 and 2.
					if (i >= paletteColours.Length)
						styles[i] = styles[i % paletteColours.Length];
					else
						styles[i] = CreateColourFillStyle(paletteColours[i]);
				}
			}
			else if (patterns != null)
			{
				for (int i = 0; i < SeriesCount; i++)
				{
					if (i >= patterns.Length)
						styles[i] = styles[i % patterns.Length];
					else
						styles[i] = CreatePatternFillStyle(patterns[i]);
				}
			}
			return styles;
		}

		private Color[] LoadPaletteColours(Report report, Row row)
		{
			Color[] colours;

			// The palette name is evaluated against the row and mapped to a palette. Custom reads
			// the colours from the chart definition; any other value looks up a built-in list.
			ChartPaletteEnum chartPalette = ChartPalette.GetStyle(ChartDefn.Palette.EvaluateString(report, row), report?.Log);
			if (chartPalette == ChartPaletteEnum.Custom)
				colours = _chartDefn.GetCustomPaletteColours(report, row);
			else
				colours = ChartPalette.LookupPaletteColours(chartPalette);
			return colours;
		}

		/// <summary>
		/// Reserves each non-negative requested index modulo the palette size. If that covers the
		/// whole palette, nothing is reserved, so automatic picks can start again from slot 0.
		/// </summary>
		private static void PopulateUsedColoursIndexes(int[] colourIndexes, int paletteColoursCount, HashSet<int> usedColourIndexes)
		{
			foreach (var index in colourIndexes)
				if (index >= 0)
					usedColourIndexes.Add(index % paletteColoursCount);
			if (usedColourIndexes.Count == paletteColoursCount)
				usedColourIndexes.Clear();
		}

		/// <summary>
		/// Succeeds only when every series yields a colour string or an integer index. The first
		/// failure clears all outputs and returns false. needsPallete records whether any series
		/// used an index.
		/// </summary>
		private bool TryGetSeriesColourValues(Report report, ReportLog reportLog, out string[] colours, out int[] colourIndexes, out bool needsPallete)
		{
			colours = null;
			colourIndexes = null;
			needsPallete = false;

			for (int seriesIndex = 1; seriesIndex <= SeriesCount; seriesIndex++)
			{
				string colourValue;
				int colourIndex;
				if (TryGetSeriesColourValue(report, reportLog, seriesIndex, out colourValue, out colourIndex))
				{
					if (seriesIndex == 1)
					{
						colours = new string[SeriesCount];
						colourIndexes = new int[SeriesCount];
					}
					colours[seriesIndex - 1] = colourValue;
					colourIndexes[seriesIndex - 1] = colourIndex;
					if (string.IsNullOrEmpty(colourValue))
						needsPallete = true;
				}
				else
				{
					colours = null;
					colourIndexes = null;
					needsPallete = false;
					return false; // If anything is invalid, we bail out.
				}
			}

			return true;
		}

		/// <summary>
		/// Reads the Colour expression of the series header cell at (0, columnIndex). Text that
		/// parses as an integer is an index; text accepted as a colour is returned as is. Anything
		/// else is logged as an error, when a log exists, and fails.
		/// </summary>
		private bool TryGetSeriesColourValue(Report report, ReportLog reportLog, int columnIndex, out string colourValue, out int colourIndex)
		{
			MatrixCellEntry matrixCell = _matrixData[0, columnIndex];
			Row row = matrixCell.Data.Data.Count > 0 ? matrixCell.Data.Data[0] : null;
			ChartExpression chartExp = (ChartExpression) matrixCell.DisplayItem;
			if (chartExp?.Colour == null)
			{
				colourValue = null;
				colourIndex = int.MinValue;
				return false;
			}

			_chartDefn.SetCurrentMatrixEntry(report, 0, columnIndex);
			// row is from matrix rows above; don't have to worry about changes to report.Chart... variables
			string resultExpressionString = chartExp.Colour.EvaluateString(report, row);
			// Integer parsing is tried first, so text such as 3 is always an index and never a
			// colour.
			if (int.TryParse(resultExpressionString, out colourIndex))
			{
				colourValue = null;
			}
			else if (ValuePersistenceHelper.IsValidColor(resultExpressionString))
			{
				colourValue = resultExpressionString;
				colourIndex = int.MinValue;
			}
			else
			{
				reportLog?.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ChartColour_InvalidValueFormat"), ChartDefn.Name.Nm, resultExpressionString));
				colourValue = null;
				colourIndex = int.MinValue;
				return false;
			}

			return true;
		}

		private ChartMarkerEnum[] GetSeriesMarkers()
		{
			// Markers cycle through the first six enum values by series position, so series 7
			// reuses the marker of series 1.
			ChartMarkerEnum[] value = new ChartMarkerEnum[SeriesCount];

			for (int i = 0; i < SeriesCount; i++)
				value[i] = (ChartMarkerEnum)(i % 6);

			return value;
		}

		/// <summary>
		/// PercentStacked always spans 0 to 100. Otherwise an axis that defines both limits is used
		/// as is. Scatter and bubble charts take the category axis for x (xyb 0), the value axis
		/// for y (1) and no axis for bubble size (2).
		/// </summary>
		protected void GetValueMaxMin(Report report, ref double max, ref double min, int xyb)
		{
			if (_chartSubType == ChartSubTypeEnum.PercentStacked)
			{
				max = 100;
				min = 0;
				return;
			}
			// Resolve all data values
			Axis axis;
			// if we have a scatter graph it can have two axis types
			if (_chartDefn.Type == ChartTypeEnum.Bubble || _chartDefn.Type == ChartTypeEnum.Scatter)
			{
				if (xyb == 0)
				{
					axis = _chartDefn.CategoryAxis == null ? null : _chartDefn.CategoryAxis.Axis;
				}
				else if (xyb == 1)
				{
					axis = _chartDefn.ValueAxis == null ? null : _chartDefn.ValueAxis.Axis;
				}
				else
				{
					axis = null; // Bubble Size
				}
			}
			else
			{
				axis = _chartDefn.ValueAxis == null ? null : _chartDefn.ValueAxis.Axis;
			}

			// -2147483648, the value of int.MinValue, and NaN both mean a limit is not set,
			// whether the axis is missing or its expression returned them.
			double axisMax = axis == null ? -2147483648 : axis.MaxEval(report, _row);
			double axisMin = axis == null ? -2147483648 : axis.MinEval(report, _row);
			if (axisMax != -2147483648 && !axisMax.Equals(Double.NaN) &&
				axisMin != -2147483648 && !axisMin.Equals(Double.NaN))
			{
				max = axisMax;
				min = axisMin;
				return;
			}

			// Without both limits, the data range of the left axis decides. A positive data
			// minimum is pulled down to 0 and a non-positive one is floored, so -3.4 becomes -4.
			// An axis minimum overrides both.
			GetMaxMinDataValue(report, out max, out min, xyb, 1);
			// Adjust the min from the data to be maximum of axis min or zero
			if (axisMin != -2147483648 && !axisMin.Equals(Double.NaN))
				min = axisMin;
			else if (min > 0)
				min = 0;
			else
				min = Math.Floor(min);


			//If we have set the data labels to outside then we need to find the maximum data
			if (this.SafeDataLabelPosition() == DataLabelPositionEnum.Outside)
			{
				// Outside labels on bar and column charts can raise max so the label beyond the
				// longest bar still fits inside the plot.
				if (this.ChartDefn.Type == ChartTypeEnum.Bar || this.ChartDefn.Type == ChartTypeEnum.Column)
				{
					AdjustMaxValueForOutsideDataLabels(report, min, ref max);
				}
			}

			// An axis maximum still wins here, but it skips the grid rounding below, leaving
			// _gridIncrs as it was.
			if (axisMax != -2147483648 && !axisMax.Equals(Double.NaN))
			{
				max = axisMax;
				return;
			}

			_gridIncrs = 10;	// Default grid increments if not set by the user
			// A data maximum at or below zero uses 0 as the top of the axis.
			if (max <= 0)
			{
				max = 0;
				return;
			}
			// Rounds max up to k times a power of ten times the grid count, with k one of 1, 2, 5
			// or 10. For max 87, the increment is 8.7, the base 1 and k 10. The loops settle on 9
			// increments, so max becomes 90. Since 87 is within half a step of 90, one more step
			// gives max 100 with 10 increments.
			double increment = max / _gridIncrs;

			double incrLog = Math.Floor(Math.Log10(Math.Abs(increment)));
			double incrBase = Math.Pow(10, incrLog) * Math.Sign(max);

			// round to k*10^n
			double k = (int)((increment / incrBase) + 0.5);
			if (k > 5)
				k = 10;
			else if (k > 2)
				k = 5;
			else if (k > 1)
				k = 2;
			// The first loop lowers _gridIncrs until the grid no longer overshoots max; the second
			// raises it until the grid covers max.
			while (max < k * incrBase * _gridIncrs)
				_gridIncrs--;
			while (max > k * incrBase * _gridIncrs)
				_gridIncrs++;

			// check if n - (n % gridStep) != 0
			double t = max;
			max = k * incrBase * _gridIncrs;
			// If t is nearly max; then we would end up dividing by zero on the grid lines
			if (t > (max - max / _gridIncrs * 0.5))
			{
				max = max + (max / _gridIncrs);
				_gridIncrs++;
			}
		}

		/// <summary>
		/// Estimates the room each bar or column gets: the plot extent along the categories, less
		/// the category gaps (and series gaps for Plain), divided among the bars, less twice the
		/// label offset. For a column chart 300 wide with 4 categories, 2 series, category gap 10
		/// and series gap 5, 250 is shared, giving 31.25 per column before the offset allowance.
		/// </summary>
		private void AdjustMaxValueForOutsideDataLabels(Report report, double min, ref double max)
		{
			bool isVerticalText = IsVerticalText(SafeDataLabelRotation());
			// GetResolvedSpacing returns null unless a derived type overrides it; the plot style
			// gaps are then read with zero defaults.
			ResolvedSpacing spacing = GetResolvedSpacing() ?? SafeResolveSpacing(0, 0, 0);
			//In a column chart "categorycount" is the number of x axis data points
			// but in a bar chart it is the number of y axis data points
			int discreteDataValues = CategoryCount;  

			float totalCategoryGap = (CategoryCount - 1) * spacing.InterCategoryGap;

			if (_chartSubType == ChartSubTypeEnum.Plain)
			{
				discreteDataValues *= SeriesCount;
				totalCategoryGap += CategoryCount * (SeriesCount - 1) * spacing.InterSeriesGap;
			}

			float availableWidth;
			float availableHeight;
			float labelEdgeAllowance = SafeDataLabelOffset() * 2;
			if (this.ChartDefn.Type == ChartTypeEnum.Bar)
			{
				// For bar charts the data values share the height of the plot area
				availableHeight = (_layout.PlotArea.Height - totalCategoryGap) / discreteDataValues - labelEdgeAllowance;
				availableWidth = _layout.PlotArea.Width - labelEdgeAllowance;
			}
			else
			{
				// For column charts the data values share the width of the plot area
				availableHeight = _layout.PlotArea.Height - labelEdgeAllowance;
				availableWidth = (_layout.PlotArea.Width - totalCategoryGap) / discreteDataValues - labelEdgeAllowance;
			}

			RectangleF hostRectangle = new RectangleF(0, 0, availableWidth, availableHeight);
			// Plain charts check every cell's label. Stacked charts check one label per category,
			// resolved from the last series but tested at the category total. Other subtypes leave
			// max unchanged.
			if (_chartSubType == ChartSubTypeEnum.Plain)
			{
				for (int r = 1; r <= CategoryCount; r++)
				{
					for (int c = 1; c <= SeriesCount; c++)
					{
						double val = GetDataValue(report, r, c);
						ResolvedText resolvedLabel = ResolveDataLabel(report, r, c, hostRectangle, SafeDataLabelOffset(), SafeDataLabelRotation());
						AdjustMaxValueForOutsideDataLabel(val, resolvedLabel, isVerticalText, availableWidth, availableHeight, labelEdgeAllowance, min, ref max);
					}
				}
			}
			else if (_chartSubType == ChartSubTypeEnum.Stacked)
			{
				for (int r = 1; r <= CategoryCount; r++)
				{
					double val = 0;
					for (int c = 1; c <= SeriesCount; c++)
					{
						val = val + GetDataValue(report, r, c);
					}
					ResolvedText resolvedLabel = ResolveDataLabel(report, r, SeriesCount, hostRectangle, SafeDataLabelOffset(), SafeDataLabelRotation());
					AdjustMaxValueForOutsideDataLabel(val, resolvedLabel, isVerticalText, availableWidth, availableHeight, labelEdgeAllowance, min, ref max);
				}
			}
		}


		/// <summary>
		/// Finds the axis maximum at which this value's bar would end where its label still fits
		/// inside the plot. A column value of 80 with min 0, plot height 200 and a label needing 15
		/// plus 5 of allowance leaves 180, so max must be at least 80 / 180 * 200, about 88.9. If
		/// the label leaves no room, max is unchanged.
		/// </summary>
		private void AdjustMaxValueForOutsideDataLabel(double value, ResolvedText resolvedLabel, bool isVerticalText, float availableWidth, float availableHeight, float labelEdgeAllowance, double min, ref double max)
		{
			// Label placement adjustment code...
			SizeF requiredSize = this.CalculateIdealLabelSize(resolvedLabel, availableWidth, availableHeight, isVerticalText);
			// The measured size is swapped for vertical text before it is compared with the plot
			// extent.
			if (isVerticalText)
				requiredSize = new SizeF(requiredSize.Height, requiredSize.Width);

			double viewableArea;
			double toBeFixedValue = double.MinValue;
			if (this.ChartDefn.Type == ChartTypeEnum.Bar)
			{
				// For bar charts we can hard code the left to zero, the plot area width, therefore we don't need to pass that variable around.
				viewableArea = _layout.PlotArea.Width - (requiredSize.Width + labelEdgeAllowance);
				if (viewableArea > 0)
				{
					toBeFixedValue = ((value - min) / viewableArea) * _layout.PlotArea.Width;
				}
			}
			else if (this.ChartDefn.Type == ChartTypeEnum.Column)
			{
				// For column charts we can hard code the top to zero, the plot area height, therefore we don't need to pass that variable around.
				viewableArea = _layout.PlotArea.Height - (requiredSize.Height + labelEdgeAllowance);
				if (viewableArea > 0)
				{
					toBeFixedValue = ((value - min) / viewableArea) * _layout.PlotArea.Height;
				}
			}
			max = Math.Max(max, toBeFixedValue);
		}

		/// <summary>
		/// A legend outside the plot area grows the margin on its side by its width (left or right)
		/// or its height (top or bottom). TopLeft grows only the top margin and LeftTop only the
		/// left one. Margins are then raised to at least the text overflow sizes, never lowered.
		/// </summary>
		protected void AdjustMargins(RectangleF legendRectangle, Report report)
		{
			// Adjust separation for legend in the margins
			if (!IsLegendInsidePlotArea())
			{
				if (IsLegendLeft())
					_layout.LeftMargin += legendRectangle.Width;
				else if (this.IsLegendRight())
					_layout.RightMargin += legendRectangle.Width;
				if (IsLegendTop())
					_layout.TopMargin += legendRectangle.Height;
				else if (IsLegendBottom())
					_layout.BottomMargin += legendRectangle.Height;
			}

			// Adjust separation for overflow due to chart title and axis titles
			if (_layout.RightMargin < _rightTextOverflowWidth)
				_layout.RightMargin = _rightTextOverflowWidth;
			if (_layout.LeftMargin < _leftTextOverflowWidth)
				_layout.LeftMargin = _leftTextOverflowWidth;
			if (_layout.TopMargin < _topTextOverflowHeight)
				_layout.TopMargin = _topTextOverflowHeight;
			if (_layout.BottomMargin < _bottomTextOverflowHeight)
				_layout.BottomMargin = _bottomTextOverflowHeight;
		}

		/// <summary>
		/// A missing or hidden legend is on no side; each of the four side checks matches three
		/// positions.
		/// </summary>
		protected bool IsLegendLeft()
		{
			Legend legend = _chartDefn.Legend;
			if (legend == null || !legend.Visible)
				return false;
			return legend.Position == LegendPositionEnum.LeftTop ||
				legend.Position == LegendPositionEnum.LeftCenter ||
				legend.Position == LegendPositionEnum.LeftBottom;
		}

		/// <summary>
		/// With no major interval, or one evaluating to double.MinValue, the span is split into
		/// _gridIncrs steps. Otherwise the interval count is the span divided by the given
		/// increment, truncated; 0 to 100 by 30 gives 3.
		/// </summary>
		protected void SetIncrementAndInterval(Report report, Axis axis, double min, double max, out double increment, out int interval)
		{
			interval = _gridIncrs;
			if (axis.MajorInterval != null)
			{
				increment = axis.MajorInterval.EvaluateDouble(report, this.ChartRow);
				if (increment.CompareTo(double.MinValue) == 0)
				{
					increment = (max - min) / interval;
				}
				else
				{
					interval = (int)(Math.Abs(max - min) / increment);
				}
			}
			else
			{
				increment = (max - min) / interval;
			}
		}

		/// <summary>
		/// A missing or hidden legend counts as outside the plot area.
		/// </summary>
		protected bool IsLegendInsidePlotArea()
		{
			Legend legend = _chartDefn.Legend;
			if (legend == null || !legend.Visible)
				return false;
			return legend.InsidePlotArea;
		}

		protected bool IsLegendRight()
		{
			Legend legend = _chartDefn.Legend;
			if (legend == null || !legend.Visible)
				return false;
			return legend.Position == LegendPositionEnum.RightTop ||
				legend.Position == LegendPositionEnum.RightCenter ||
				legend.Position == LegendPositionEnum.RightBottom;
		}

		protected bool IsLegendTop()
		{
			Legend legend = _chartDefn.Legend;
			if (legend == null || !legend.Visible)
				return false;
			return legend.Position == LegendPositionEnum.TopLeft
					|| legend.Position == LegendPositionEnum.TopCenter
					|| legend.Position == LegendPositionEnum.TopRight;
		}

		protected bool IsLegendBottom()
		{
			Legend legend = _chartDefn.Legend;
			if (legend == null || !legend.Visible)
				return false;
			return legend.Position == LegendPositionEnum.BottomLeft ||
					legend.Position == LegendPositionEnum.BottomCenter ||
					legend.Position == LegendPositionEnum.BottomRight;
		}

		/// <summary>
		/// Returns the first row of the chart matrix's current data, or null when there is none;
		/// style and caption expressions use it as their row.
		/// </summary>
		private Row FirstChartRow(Report report)
		{
			Rows myData = _chartDefn.ChartMatrix.GetMyData(report);
			if (myData != null && myData.Data.Count > 0)
				return myData.Data[0];

			return null;
		}

		/// <summary>
		/// Stores the given style object by reference without cloning it, so later changes to that
		/// object also affect the rectangle. Scale is fixed at 1.
		/// </summary>
		protected PageRectangle AddRectangle(RectangleF position, StyleInfo styleInfo)
		{
			PageRectangle rect = new PageRectangle(this._chartDefn);
			rect.X = position.X;
			rect.Y = position.Y;
			rect.W = position.Width;
			rect.H = position.Height;
			rect.SI = styleInfo;
			rect.ScaleX = 1f;
			rect.ScaleY = 1f;
			PageItems.Add(rect);
			return rect;
		}

		protected PageText AddText(RectangleF position, StyleInfo styleInfo, string text)
		{
			return this.AddText(position, styleInfo, text, 0);
		}

		/// <summary>
		/// The rotation is negated before it is applied to the contents.
		/// </summary>
		protected PageText AddText(RectangleF position, StyleInfo styleInfo, string text, int rotation)
		{
			PageText pt = new PageText(text, _chartDefn);
			pt.X = position.X;
			pt.Y = position.Y;
			pt.W = position.Width;
			pt.H = position.Height;
			pt.SI = styleInfo;
			pt.ScaleX = 1f;
			pt.ScaleY = 1f;
			pt.RotateContents(-rotation);
			PageItems.Add(pt);
			return pt;
		}

		/// <summary>
		/// Formats the value with the style against the given row, or with default settings when
		/// style is null.
		/// </summary>
		protected PageText AddText(RectangleF position, Style style, Report report, Row row, object value, TypeCode type, int rotation)
		{
			StyleInfo si;

			string t = Style.GetFormatedString(report, style, row, value, type);
			if (style == null)
			{
				si = new StyleInfo();
				si.InitDefaultValueForInheritedValue(false);
			}
			else
			{
				si = style.GetStyleInfo(report, row);	// need the growth flags too
				si.InitDefaultValueForInheritedValue(false);
			}

			return AddText(position, si, t, rotation);
		}

		/// <summary>
		/// Default-styled text that would be wider than the position, when measured without limits,
		/// is switched to the tb_rl writing mode.
		/// </summary>
		protected PageText AddDefaultText(RectangleF position, Report report, Row row, object value, TypeCode type)
		{
			StyleInfo si = new StyleInfo();
			si.InitDefaultValueForInheritedValue(false);
			string t = Style.GetFormatedString(report, null, row, value, type);
			if (WpfHelper.MeasureStringPoints(si, t, float.MaxValue, float.MaxValue).Width > position.Width)
			{
				si.WritingMode = WritingModeEnum.tb_rl;
			}

			return AddText(position, si, t);
		}

		/// <summary>
		/// Builds a style with the same colour, width and border style on every side.
		/// InitDefaultValueForInheritedValue is called with true here, unlike in the other helpers.
		/// </summary>
		protected PageLine AddLine(PointF start, PointF end, BorderStyleEnum style, float width, Color colour)
		{
			StyleInfo si = new StyleInfo();
			si.InitDefaultValueForInheritedValue(true);	// so that we init WritingMode to LrTb;
														// we need this because we are using UnitMeasure.Pixel for line omitting the DX and DY
			si.BColorDefault = colour;
			si.BColorLeft = colour;
			si.BColorTop = colour;
			si.BColorRight = colour;
			si.BColorBottom = colour;
			si.BWidthDefault = width;
			si.BWidthLeft = width;
			si.BWidthTop = width;
			si.BWidthRight = width;
			si.BWidthBottom = width;
			si.BStyleDefault = style;
			si.BStyleLeft = style;
			si.BStyleTop = style;
			si.BStyleRight = style;
			si.BStyleBottom = style;
			return AddLine(start, end, si);
		}

		protected PageLine AddLine(PointF start, PointF end, StyleInfo styleInfo)
		{
			PageLine line = new PageLine(_chartDefn);
			line.X = start.X;
			line.Y = start.Y;
			line.W = end.X;		// DX
			line.H = end.Y;		// DY
			line.SI = styleInfo;
			line.ScaleX = 1f;
			line.ScaleY = 1f;
			PageItems.Add(line);

			return line;
		}

		/// <summary>
		/// Uses the top border values of the style, defaulting to a solid black line of width 1 for
		/// anything unset.
		/// </summary>
		protected PageLine AddLine(PointF start, PointF end, Style style, Report report, Row row)
		{
			BorderStyleEnum b = BorderStyleEnum.Solid;
			float width = 1;
			Color colour = Color.Black;
			// first do defaults
			if (style != null)
			{
				if (style.BorderStyle != null)
					b = style.BorderStyle.EvalTop(report, row);
				if (style.BorderColor != null)
					colour = style.BorderColor.EvalTop(report, row);
				if (style.BorderWidth != null)
					width = style.BorderWidth.EvalTop(report, row);
			}
			return AddLine(start, end, b, width, colour);
		}

		/// <summary>
		/// Clones the style, so the caller can keep changing its own object afterwards.
		/// </summary>
		protected PageEllipse AddEllipse(RectangleF position, StyleInfo styleInfo)
		{
			PageEllipse circle = new PageEllipse();
			StyleInfo si;
			si = styleInfo.Clone() as StyleInfo;
			circle.SourceItem = _chartDefn;
			circle.SI = si;
			circle.X = position.X;
			circle.Y = position.Y;
			circle.W = position.Width;
			circle.H = position.Height;
			circle.ScaleX = 1f;
			circle.ScaleY = 1f;
			PageItems.Add(circle);

			return circle;
		}

		/// <summary>
		/// Copies the points and sets the bounds to their enclosing box. The array must hold at
		/// least one point, because its first element seeds the box. Tension 0.4 rounds the curve.
		/// </summary>
		protected PageCurve AddCurve(PointF[] verticies, StyleInfo lineStyle)
		{
			PageCurve curve = new PageCurve();
			curve.SourceItem = _chartDefn;
			curve.SI = lineStyle;
			curve.Points = verticies.Clone() as PointF[];
			curve.Tension = .4f;		// roundness of line: 0 is straight
			int c = verticies.Length;
			PointF min, max;
			min = max = verticies[0];
			for (int i = 1; i < c; i++)
			{
				min.X = Math.Min(min.X, verticies[i].X);
				min.Y = Math.Min(min.Y, verticies[i].Y);
				max.X = Math.Max(max.X, verticies[i].X);
				max.Y = Math.Max(max.Y, verticies[i].Y);
			}
			curve.X = min.X;
			curve.Y = min.Y;
			curve.W = max.X - min.X;
			curve.H = max.Y - min.Y;
			curve.ScaleX = 1f;
			curve.ScaleY = 1f;
			PageItems.Add(curve);

			return curve;
		}

		/// <summary>
		/// Clones the style and clears its border so only the fill is drawn. Unlike AddCurve, the
		/// points array itself is stored, not a copy.
		/// </summary>
		protected PagePolygon AddPolygon(PointF[] verticies, StyleInfo styleInfo)
		{
			PagePolygon poly = new PagePolygon();
			StyleInfo si = styleInfo.Clone() as StyleInfo;
			// NOTE: The border of the polygon (Pie) is drawn by a different method
			SetStyleBorder(si, BorderStyleEnum.None, 0, Color.Empty);
			poly.SourceItem = _chartDefn;
			poly.SI = si;
			poly.Points = verticies;
			int c = verticies.Length;
			PointF start, end;
			start = end = verticies[0];
			for (int i = 1; i < c; i++)
			{
				start.X = Math.Min(start.X, verticies[i].X);
				start.Y = Math.Min(start.Y, verticies[i].Y);
				end.X = Math.Max(end.X, verticies[i].X);
				end.Y = Math.Max(end.Y, verticies[i].Y);
			}
			poly.X = start.X;
			poly.Y = start.Y;
			poly.W = end.X - start.X;
			poly.H = end.Y - start.Y;
			poly.ScaleX = 1f;
			poly.ScaleY = 1f;
			PageItems.Add(poly);

			return poly;
		}

		/// <summary>
		/// The angles are passed through unchanged, and the style is stored without cloning.
		/// </summary>
		protected PagePie AddPie(RectangleF position, float startAngle, float sweepAngle, StyleInfo styleInfo)
		{
			PagePie pie = new PagePie();
			pie.SourceItem = _chartDefn;
			pie.X = position.X;
			pie.Y = position.Y;
			pie.W = position.Width;
			pie.H = position.Height;
			pie.StartAngle = startAngle;
			pie.SweepAngle = sweepAngle;
			pie.ScaleX = 1f;
			pie.ScaleY = 1f;
			pie.SI = styleInfo;
			PageItems.Add(pie);

			return pie;
		}

		/// <summary>
		/// Derived types may return their bar spacing. Null makes
		/// AdjustMaxValueForOutsideDataLabels read the spacing from the plot style instead.
		/// </summary>
		protected virtual ResolvedSpacing GetResolvedSpacing()
		{
			return null;
		}

		/// <summary>
		/// Holds the result of resolving a label or caption: its text, measured size and style.
		/// HasText tests the size rather than the string, so text measured as SizeF.Empty counts as
		/// empty. Empty is one shared instance.
		/// </summary>
		protected class ResolvedText
		{
			private static ResolvedText _empty = new ResolvedText();
			private string _text;
			private SizeF _textExtents;
			private StyleInfo _styleInfo;

			private ResolvedText()
			{
				_text = string.Empty;
				_textExtents = SizeF.Empty;
				_styleInfo = null;
			}

			internal ResolvedText(string text, SizeF textExtents, StyleInfo styleInfo)
			{
				_text = text;
				_textExtents = textExtents;
				_styleInfo = styleInfo;
			}

			internal static ResolvedText Empty
			{
				get { return _empty; }
			}

			internal bool HasText
			{
				get { return _textExtents != SizeF.Empty; }
			}

			internal string Text
			{
				get { return _text; }
			}

			internal SizeF TextExtents
			{
				get { return _textExtents; }
			}

			internal StyleInfo StyleInfo
			{
				get { return _styleInfo; }
			}
		}

		/// <summary>
		/// Spacing values in points. Tick gaps are capped at half the category gap, so gap 10 with
		/// space before 8 gives a TickGapBefore of 5.
		/// </summary>
		protected class ResolvedSpacing
		{
			private float _spaceBefore;
			private float _spaceAfter;
			private float _interSeriesGap;
			private float _interCategoryGap;

			internal ResolvedSpacing(float spaceBefore, float spaceAfter, float interSeriesGap, float interCategoryGap)
			{
				_spaceBefore = spaceBefore;
				_spaceAfter = spaceAfter;
				_interSeriesGap = interSeriesGap;
				_interCategoryGap = interCategoryGap;
			}

			internal float SpaceBefore
			{
				get { return _spaceBefore; }
			}

			internal float SpaceAfter
			{
				get { return _spaceAfter; }
			}

			internal float InterSeriesGap
			{
				get { return _interSeriesGap; }
			}

			internal float InterCategoryGap
			{
				get { return _interCategoryGap; }
			}

			internal float TickGapBefore
			{
				get { return Math.Min(_interCategoryGap / 2, _spaceBefore); }
			}

			internal float TickGapAfter
			{
				get { return Math.Min(_interCategoryGap / 2, _spaceAfter); }
			}
		}

		/// <summary>
		/// Each spacing value the plot style leaves unset takes the matching default, and all of
		/// them do when no plot style exists.
		/// </summary>
		protected ResolvedSpacing SafeResolveSpacing(float defaultEdge, float defaultSeriesGap, float defaultCategoryGap)
		{
			if (_chartDefn.PlotArea == null || _chartDefn.PlotArea.PlotStyle == null)
				return new ResolvedSpacing(defaultEdge, defaultEdge, defaultSeriesGap, defaultCategoryGap);

			PlotStyle plotStyle = _chartDefn.PlotArea.PlotStyle;
			return new ResolvedSpacing(
				GetPointsOrDefault(plotStyle.SpaceBefore, defaultEdge),
				GetPointsOrDefault(plotStyle.SpaceAfter, defaultEdge),
				GetPointsOrDefault(plotStyle.InterSeriesGap, defaultSeriesGap),
				GetPointsOrDefault(plotStyle.InterCategoryGap, defaultCategoryGap));
		}

		private float GetPointsOrDefault(RSize size, float defaultValue)
		{
			return size == null ? defaultValue : size.Points;
		}

		/// <summary>
		/// Each Safe* reader returns a fixed default when the plot area, plot style or data label
		/// is missing, so callers need no null checks: rotation 0, position Auto, offset 0, no line
		/// style and a twelve o'clock zero position.
		/// </summary>
		protected int SafeDataLabelRotation()
		{
			if (_chartDefn.PlotArea == null || _chartDefn.PlotArea.PlotStyle == null ||
				_chartDefn.PlotArea.PlotStyle.DataLabel == null)
				return 0;
			else
				return _chartDefn.PlotArea.PlotStyle.DataLabel.Rotation;
		}

		protected DataLabelPositionEnum SafeDataLabelPosition()
		{
			if (_chartDefn.PlotArea == null || _chartDefn.PlotArea.PlotStyle == null ||
				_chartDefn.PlotArea.PlotStyle.DataLabel == null)
				return DataLabelPositionEnum.Auto;
			else
				return _chartDefn.PlotArea.PlotStyle.DataLabel.Position;
		}

		protected float SafeDataLabelOffset()
		{
			if (_chartDefn.PlotArea == null || _chartDefn.PlotArea.PlotStyle == null ||
				_chartDefn.PlotArea.PlotStyle.DataLabel == null || _chartDefn.PlotArea.PlotStyle.DataLabel.Offset == null)
				return 0;
			else
				return (float)_chartDefn.PlotArea.PlotStyle.DataLabel.Offset.Points;

		}

		protected Style SafeChartItemLineStyle()
		{
			if (_chartDefn.PlotArea == null || _chartDefn.PlotArea.PlotStyle == null)
				return null;
			else
				return _chartDefn.PlotArea.PlotStyle.Style;
		}

		protected PieChartZeroPositionEnum SafePieChartZero()
		{
			if (_chartDefn.PlotArea == null || _chartDefn.PlotArea.PlotStyle == null)
				return PieChartZeroPositionEnum.TwelveOClock;
			else
				return _chartDefn.PlotArea.PlotStyle.PieChartZero;
		}

		protected bool SafePieChartFixedSize()
		{
			// True only when the setting is present and set to true.
			return _chartDefn.PlotArea?.PlotStyle?.PieChartFixedSize == true;
		}


		/// <summary>
		/// Fills with the colour and gives every side a 1-point solid border in the same colour,
		/// with no pattern.
		/// </summary>
		private static StyleInfo CreateColourFillStyle(Color fillColour)
		{
			StyleInfo si = new StyleInfo();
			si.InitDefaultValueForInheritedValue(false);
			si.BackgroundColor = fillColour;
			si.BColorDefault = fillColour;
			si.BColorLeft = fillColour;
			si.BColorTop = fillColour;
			si.BColorRight = fillColour;
			si.BColorBottom = fillColour;
			si.BWidthDefault = 1;
			si.BWidthLeft = 1;
			si.BWidthTop = 1;
			si.BWidthRight = 1;
			si.BWidthBottom = 1;
			si.BStyleDefault = BorderStyleEnum.Solid;
			si.BStyleLeft = BorderStyleEnum.Solid;
			si.BStyleTop = BorderStyleEnum.Solid;
			si.BStyleRight = BorderStyleEnum.Solid;
			si.BStyleBottom = BorderStyleEnum.Solid;
			si.PatternType = PatternTypeEnum.None;

			return si;
		}

		/// <summary>
		/// Pattern fills start from a black colour fill style and then set the pattern.
		/// </summary>
		private static StyleInfo CreatePatternFillStyle(PatternTypeEnum pattern)
		{
			StyleInfo si = CreateColourFillStyle(Color.Black);
			si.PatternType = pattern;

			return si;
		}

		/// <summary>
		/// DrawLegend applies this, together with the border and padding removers, to a clone of
		/// the legend style used for text.
		/// </summary>
		protected static void RemoveStyleBackground(StyleInfo styleInfo)
		{
			styleInfo.BackgroundColor = Color.Empty;
			styleInfo.BackgroundGradientEndColor = Color.Empty;
			styleInfo.BackgroundGradientType = BackgroundGradientTypeEnum.None;
			styleInfo.BackgroundImageFormat = null;
			styleInfo.BackgroundImageRepeat = BackgroundRepeat.Inherited;
			styleInfo.BackgroundImageSource = StyleBackgroundImageSourceEnum.External;
			styleInfo.BackgroundImageData = null;
			styleInfo.NullableBackgroundImageDisplayWholeTiles = null;
			styleInfo.BackgroundImageAlignment = ImageAlignment.Inherited;
			styleInfo.PatternType = PatternTypeEnum.None;
		}

		protected static void RemoveStyleBorder(StyleInfo styleInfo)
		{
			styleInfo.BStyleDefault = BorderStyleEnum.None;
			styleInfo.BStyleLeft = BorderStyleEnum.None;
			styleInfo.BStyleTop = BorderStyleEnum.None;
			styleInfo.BStyleRight = BorderStyleEnum.None;
			styleInfo.BStyleBottom = BorderStyleEnum.None;
			styleInfo.BColorDefault = Color.Empty;
			styleInfo.BColorLeft = Color.Empty;
			styleInfo.BColorTop = Color.Empty;
			styleInfo.BColorRight = Color.Empty;
			styleInfo.BColorBottom = Color.Empty;
			styleInfo.BWidthDefault = 0;
			styleInfo.BWidthLeft = 0;
			styleInfo.BWidthTop = 0;
			styleInfo.BWidthRight = 0;
			styleInfo.BWidthBottom = 0;
		}

		/// <summary>
		/// Sets all five border slots, the default and the four sides, at once. DrawLegend uses
		/// this to give swatches the plot line border.
		/// </summary>
		protected static void SetStyleBorder(StyleInfo styleInfo, BorderStyleEnum style, float width, Color colour)
		{
			styleInfo.BColorDefault = colour;
			styleInfo.BColorLeft = colour;
			styleInfo.BColorTop = colour;
			styleInfo.BColorRight = colour;
			styleInfo.BColorBottom = colour;
			styleInfo.BWidthDefault = width;
			styleInfo.BWidthLeft = width;
			styleInfo.BWidthTop = width;
			styleInfo.BWidthRight = width;
			styleInfo.BWidthBottom = width;
			styleInfo.BStyleDefault = style;
			styleInfo.BStyleLeft = style;
			styleInfo.BStyleTop = style;
			styleInfo.BStyleRight = style;
			styleInfo.BStyleBottom = style;
		}

		protected static void RemoveStylePadding(StyleInfo styleInfo)
		{
			styleInfo.PaddingLeft = 0;
			styleInfo.PaddingTop = 0;
			styleInfo.PaddingRight = 0;
			styleInfo.PaddingBottom = 0;
		}

		protected static StyleInfo ResolveLineStyle(Style style, Report report, Row row, bool keepNone)
		{
			// There seems to be a fairly large number of cases where line styles are rendered and there is no
			// definition of a line style available from the chart. The main culprits seem to be DataPoints, error
			// bars and trend lines. These items have optional style blocks that can be included to override the
			// default style if needed. The result is that most of our charts already have default line styles, but
			// if the style is missing, it will not appear. The solid line styling sets default border colors
			// if none are provided from the chart.

			StyleInfo styleInfo;
			if (style == null)
			{
				styleInfo = new StyleInfo();
				styleInfo.InitDefaultValueForInheritedValue(false);
			}
			else
			{
				styleInfo = style.GetStyleInfo(report, row);
				styleInfo.InitDefaultValueForInheritedValue(false);
			}
			// keepNone decides whether missing border pieces become None or Solid.
			InitialiseDefaultBorder(styleInfo, keepNone);
			return styleInfo;
		}

		/// <summary>
		/// The default border style is forced to Solid after the defaults are applied, so the
		/// result always draws a line.
		/// </summary>
		protected static StyleInfo CreateDefaultLineStyle()
		{
			StyleInfo styleInfo = new StyleInfo();
			styleInfo.InitDefaultValueForInheritedValue(false);
			InitialiseDefaultBorder(styleInfo, false);
			styleInfo.BStyleDefault = BorderStyleEnum.Solid;
			return styleInfo;
		}

		/// <summary>
		/// If any default border value is set, the missing default pieces are filled and all four
		/// sides count as set. Otherwise a side counts as set only if it has its own style, colour
		/// or positive width. Each set side takes its missing pieces from the fixed fallbacks
		/// (Solid, or None with keepNone; Black; width 1), not from the default slot. Sides with
		/// nothing set stay untouched.
		/// </summary>
		protected static void InitialiseDefaultBorder(StyleInfo styleInfo, bool keepNone)
		{
			Color borderColour = Color.Black;
			BorderStyleEnum borderStyle = BorderStyleEnum.Solid;
			if (keepNone)
				borderStyle = BorderStyleEnum.None;

			bool borderLeftSet = false;
			bool borderTopSet = false;
			bool borderRightSet = false;
			bool borderBottomSet = false;

			if ((styleInfo.BStyleDefault != BorderStyleEnum.None) ||
				styleInfo.BColorDefault != Color.Empty ||
				styleInfo.BWidthDefault > 0)
			{
				borderLeftSet = true;
				borderTopSet = true;
				borderRightSet = true;
				borderBottomSet = true;
				styleInfo.BStyleDefault = (styleInfo.BStyleDefault == BorderStyleEnum.None) ? borderStyle : styleInfo.BStyleDefault;
				styleInfo.BColorDefault = (styleInfo.BColorDefault == Color.Empty) ? borderColour : styleInfo.BColorDefault;
				styleInfo.BWidthDefault = (styleInfo.BWidthDefault <= 0) ? 1 : styleInfo.BWidthDefault;
			}
			else
			{
				borderLeftSet = styleInfo.BStyleLeft != BorderStyleEnum.None ||
					styleInfo.BColorLeft != Color.Empty ||
					styleInfo.BWidthLeft > 0;
				borderTopSet = styleInfo.BStyleTop != BorderStyleEnum.None ||
					styleInfo.BColorTop != Color.Empty ||
					styleInfo.BWidthTop > 0;
				borderRightSet = styleInfo.BStyleRight != BorderStyleEnum.None ||
					styleInfo.BColorRight != Color.Empty ||
					styleInfo.BWidthRight > 0;
				borderBottomSet = styleInfo.BStyleBottom != BorderStyleEnum.None ||
					styleInfo.BColorBottom != Color.Empty ||
					styleInfo.BWidthBottom > 0;
			}

			if (borderLeftSet)
			{
				styleInfo.BStyleLeft = styleInfo.BStyleLeft == BorderStyleEnum.None ? borderStyle : styleInfo.BStyleLeft;
				styleInfo.BColorLeft = styleInfo.BColorLeft == Color.Empty ? borderColour : styleInfo.BColorLeft;
				styleInfo.BWidthLeft = styleInfo.BWidthLeft <= 0 ? 1 : styleInfo.BWidthLeft;
			}
			if (borderTopSet)
			{
				styleInfo.BStyleTop = styleInfo.BStyleTop == BorderStyleEnum.None ? borderStyle : styleInfo.BStyleTop;
				styleInfo.BColorTop = styleInfo.BColorTop == Color.Empty ? borderColour : styleInfo.BColorTop;
				styleInfo.BWidthTop = styleInfo.BWidthTop <= 0 ? 1 : styleInfo.BWidthTop;
			}
			if (borderRightSet)
			{
				styleInfo.BStyleRight = styleInfo.BStyleRight == BorderStyleEnum.None ? borderStyle : styleInfo.BStyleRight;
				styleInfo.BColorRight = styleInfo.BColorRight == Color.Empty ? borderColour : styleInfo.BColorRight;
				styleInfo.BWidthRight = styleInfo.BWidthRight <= 0 ? 1 : styleInfo.BWidthRight;
			}
			if (borderBottomSet)
			{
				styleInfo.BStyleBottom = styleInfo.BStyleBottom == BorderStyleEnum.None ? borderStyle : styleInfo.BStyleBottom;
				styleInfo.BColorBottom = styleInfo.BColorBottom == Color.Empty ? borderColour : styleInfo.BColorBottom;
				styleInfo.BWidthBottom = styleInfo.BWidthBottom <= 0 ? 1 : styleInfo.BWidthBottom;
			}
		}
		#endregion	// End: Chart Drawing Services

		#region Support Routines

		/// <summary>
		/// Only exactly 90 or 270 degrees, in either direction, count as vertical; 45 or 450 do
		/// not.
		/// </summary>
		protected static bool IsVerticalText(int rotation)
		{
			rotation = Math.Abs(rotation);
			return (rotation == 90 || rotation == 270);
		}

		/// <summary>
		/// Null gives a fresh default StyleInfo. Either way inherited values are given defaults, so
		/// callers always get a filled-in style.
		/// </summary>
		protected static StyleInfo ResolveStyle(Report report, Row row, Style style)
		{
			StyleInfo styleInfo;
			if (style == null)
			{
				styleInfo = new StyleInfo();
				styleInfo.InitDefaultValueForInheritedValue(false);
			}
			else
			{
				styleInfo = style.GetStyleInfo(report, row);	// need the growth flags too
				styleInfo.InitDefaultValueForInheritedValue(false);
			}
			return styleInfo;
		}

		/// <summary>
		/// Only tick marks drawn outside or crossing the axis take room beyond it: 6 for major, 3
		/// for minor, or the larger if both apply.
		/// </summary>
		protected static float GetTickLength(Axis axis)
		{
			float tickLength = 0;
			if (axis != null)
			{
				if (axis.MajorTickMarks == AxisTickMarksEnum.Outside || axis.MajorTickMarks == AxisTickMarksEnum.Cross)
					tickLength = AxisTickMarkMajorLen;
				if (axis.MinorTickMarks == AxisTickMarksEnum.Outside || axis.MinorTickMarks == AxisTickMarksEnum.Cross)
					tickLength = Math.Max(tickLength, AxisTickMarkMinorLen);
			}
			return tickLength;
		}

		/// <summary>
		/// Hidden axes take no space. The formatted minimum and maximum labels are measured, and
		/// the larger width and height are kept. For vertical text they swap, so a widest label of
		/// 30 and a tallest of 12 become 12 wide by 30 high.
		/// </summary>
		protected static SizeF GetValueAxisTextSize(Report report, Row row, Axis axis, double minValue, double maxValue)
		{
			if (!axis.Visible)
				return SizeF.Empty;

			// Resolve Style
			StyleInfo t = ChartBase.ResolveStyle(report, row, axis.Style);

			// Determine amount of space to the left of the axis for the outer text area
			// Determine the amount that the min and max value text extend.  The wider value text
			// regulates the distance
			SizeF textSize;
			float stringWidth, stringHeight;

			string s = Style.GetFormatedString(report, axis.Style, row, minValue, TypeCode.Double);
			SizeF stringSize = WpfHelper.MeasureStringPoints(t, s, 0, 0);

			s = Style.GetFormatedString(report, axis.Style, row, maxValue, TypeCode.Double);
			SizeF tempSize = WpfHelper.MeasureStringPoints(t, s, 0, 0);

			textSize = new SizeF();
			stringWidth = Math.Max(stringSize.Width, tempSize.Width);
			stringHeight = Math.Max(stringSize.Height, tempSize.Height);
			if (ChartBase.IsVerticalText(axis.TextRotation))
			{
				// text is turned on side; so inverse the height with the width
				textSize.Width = stringHeight;
				textSize.Height = stringWidth;
			}
			else
			{
				textSize.Width = stringWidth;
				textSize.Height = stringHeight;
			}
			return textSize;
		}

		/// <summary>
		/// Missing grid lines still get a solid default line style. Otherwise the style is resolved
		/// with no data row, and missing pieces become Solid.
		/// </summary>
		protected static StyleInfo ResolveGridLineStyle(Report report, ChartGridLines gridLines)
		{
			// Resolve style
			StyleInfo styleInfo;
			if (gridLines == null)
				styleInfo = CreateDefaultLineStyle();
			else
				styleInfo = ResolveLineStyle(gridLines.Style, report, null, false);

			return styleInfo;
		}


		#endregion	// End: Support Routines
	}
}
