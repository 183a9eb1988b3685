/*
 * Draws a design-time preview of a chart as a list of DrawCommand objects, using fixed sample
 * values instead of report data. A ChartDrawingHelper is built from one DesignChart. Its
 * constructor reads the chart type, normalises the subtype, records whether category and series
 * groupings are populated, and picks a brush palette. Those settings decide whether each drawing
 * routine uses three sample categories and series or just one. DrawChart replays the title, plot
 * style, plot area, legend, axes and axis titles into one DrawingVisual at 65% opacity, each part
 * shifted by its own offset. It then freezes the result and embeds it as an image between the
 * chart's own background and border. DrawPlotArea picks a column/bar, line, area, pie/doughnut or
 * scatter/bubble routine by chart type, and these routines share the grid-line, tick, pen, spacing
 * and palette helpers further down.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using LormeNix.Reporting.DesignerModel.Facade;
using LormeNix.Reporting.DesignerModel.Layout;
using LormeNix.Reporting.ReportEngine.Core;
using System.Globalization;
using DrawingContext = System.Windows.Media.DrawingContext;
using Pen = System.Windows.Media.Pen;
using LormeNix.Reporting.Services.PageProcessingService.Drawing;
using LormeNix.Reporting.Resources;
using Brushes = System.Windows.Media.Brushes;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;
using PointCollection = System.Windows.Media.PointCollection;
using Drawing = System.Windows.Media.Drawing;
using DrawingVisual = System.Windows.Media.DrawingVisual;
using LineSegment = System.Windows.Media.LineSegment;
using PathFigure = System.Windows.Media.PathFigure;
using PathFigureCollection = System.Windows.Media.PathFigureCollection;
using PathGeometry = System.Windows.Media.PathGeometry;
using Point = System.Windows.Point;
using Rect = System.Windows.Rect;
using Size = System.Windows.Size;
using TranslateTransform = System.Windows.Media.TranslateTransform;
using Matrix = System.Windows.Media.Matrix;
using PolyLineSegment = System.Windows.Media.PolyLineSegment;
using Brush = System.Windows.Media.Brush;
using Image = System.Windows.Controls.Image;
using Path = System.Windows.Shapes.Path;
using Polygon = System.Windows.Shapes.Polygon;


namespace LormeNix.Reporting.DesignerModel.Helpers
{
  /// <summary>
  /// Per-chart settings are read once in the constructor and stay fixed afterwards. The static
  /// sample arrays, and the indices and total derived from them, are shared by every instance.
  /// </summary>
  internal class ChartDrawingHelper
  {
    /// <summary>
    /// Sample series magnitudes, used as bar lengths, slice weights, point heights and scatter y
    /// factors. Their sum and the index of the largest entry are worked out in the static
    /// constructor.
    /// </summary>
    private static readonly double[] _seriesValues;

    /// <summary>
    /// Sample x positions for scatter and bubble points, as fractions of the plot width.
    /// DrawScatterChartArea rotates a copy of them for each series.
    /// </summary>
    private static readonly double[] _scatterValues;

    /// <summary>
    /// Sample category weights. Series values are multiplied by these, and the line and area
    /// routines rotate a copy so that each series gets a different profile.
    /// </summary>
    private static readonly double[] _categoryValues;

    /// <summary>
    /// Index of the largest _categoryValues entry. With the values set in the static constructor it
    /// is 1 (weight 1.0).
    /// </summary>
    private static int _maxCategoryIndex;

    /// <summary>
    /// Index of the largest _seriesValues entry. It is 1 (value 0.7) for the values set in the
    /// static constructor.
    /// </summary>
    private static int _maxSeriesIndex;

    /// <summary>
    /// Sum of _seriesValues: 0.5 + 0.7 + 0.3 = 1.5. It turns series values into pie fractions and
    /// percent-stacked lengths, and scales stacked columns.
    /// </summary>
    private static double _totalSeries;

    private DesignChart _chart;

    private ChartTypeEnum _type;

    /// <summary>
    /// Always passed through FixChartSubType, so every drawing routine sees only a subtype that its
    /// chart type supports.
    /// </summary>
    private ChartSubTypeEnum _subtype;

    /// <summary>
    /// Brushes chosen per series by GetPaletteBrush, which falls back to gray when this is null.
    /// </summary>
    private Brush[] _palette;

    /// <summary>
    /// True only when the first category grouping has dynamic categories whose first group
    /// expression is populated. When true, three sample categories are drawn instead of one.
    /// </summary>
    private bool _usesCategories;

    /// <summary>
    /// Same test as _usesCategories, applied to the first series grouping. When true, three sample
    /// series are drawn instead of one.
    /// </summary>
    private bool _usesSeries;

    /// <summary>
    /// Both maximum searches start at index 0 and move only on a strictly larger value, so a tie
    /// keeps the earlier index. The series total starts from element 0, and the second loop adds
    /// the rest.
    /// </summary>
    static ChartDrawingHelper()
    {
      _seriesValues = new double[] { 0.5, 0.7, 0.3 };

      _scatterValues = new double[] { 0.9, 0.4, 0.6 };

      _categoryValues = new double[] { 0.6, 1.0, 0.4 };

      _maxCategoryIndex = 0;

      _maxSeriesIndex = 0;

      _totalSeries = _seriesValues[0];

      for (int i = 1; i < _categoryValues.Length; i++)
      {
        if (_categoryValues[i] > _categoryValues[_maxCategoryIndex])
          _maxCategoryIndex = i;
      }

      for (int i = 1; i < _seriesValues.Length; i++)
      {
        _totalSeries += _seriesValues[i];

        if (_seriesValues[i] > _seriesValues[_maxSeriesIndex])
          _maxSeriesIndex = i;
      }
    }


    /// <summary>
    /// Captures everything the drawing methods need from the chart up front, so later calls don't
    /// re-read the subtype, groupings or palette.
    /// </summary>
    public ChartDrawingHelper(DesignChart chart)
    {
      _chart = chart;

      _type = _chart.Type;

      // A constant SubType that names no enum member (compared case-insensitively) becomes Plain.
      // A non-constant SubType leaves _subtype at default(ChartSubTypeEnum). In both cases
      // FixChartSubType then maps the value onto one that is valid for _type.
      if (chart.SubType.IsConstantExpression() && !Enum.TryParse(chart.SubType.GetConstantSymbol(), true, out _subtype))
        _subtype = ChartSubTypeEnum.Plain;

      _subtype = FixChartSubType(_type, _subtype);

      // Each condition guards the next one, so missing groupings, a null DynamicCategories or an
      // empty expression list give false rather than an exception.
      _usesCategories = chart.CategoryGroupings.Count > 0 &&
                        chart.CategoryGroupings[0].DynamicCategories != null &&
                        chart.CategoryGroupings[0].DynamicCategories.Grouping.GroupExpressions.Count > 0 &&
                        chart.CategoryGroupings[0].DynamicCategories.Grouping.GroupExpressions[0].GroupExpression.IsPopulated;

      _usesSeries = chart.SeriesGroupings.Count > 0 &&
                    chart.SeriesGroupings[0].DynamicSeries != null &&
                    chart.SeriesGroupings[0].DynamicSeries.Grouping.GroupExpressions.Count > 0 &&
                    chart.SeriesGroupings[0].DynamicSeries.Grouping.GroupExpressions[0].GroupExpression.IsPopulated;

      ChartPaletteEnum paletteStyle;
      // Only a constant palette expression is looked up. Any other palette expression shows the
      // Default palette.
      if (_chart.Palette.IsConstantExpression())
        paletteStyle = ChartPalette.GetStyle(_chart.Palette.Expression, null);
      else
        paletteStyle = ChartPaletteEnum.Default;

      // A Custom palette takes its brushes from the chart itself. Every other style comes from the
      // shared palette lookup.
      if (paletteStyle == ChartPaletteEnum.Custom)
        _palette = chart.GetCustomPaletteBrushes();
      else
        _palette = ChartPalette.LookupPaletteBrushes(paletteStyle);
    }


    /// <summary>
    /// Restricts a subtype to those its chart type supports, falling back to Plain (HighLowClose
    /// for Stock). Types with no case here, such as Bubble, always get Plain. Examples: Line with
    /// Stacked becomes Plain, while Pie with Exploded stays Exploded.
    /// </summary>
    public static ChartSubTypeEnum FixChartSubType(ChartTypeEnum type, ChartSubTypeEnum subType)
    {
      var fixedSubType = subType;

      switch (type)
      {
        case ChartTypeEnum.Column:
        case ChartTypeEnum.Bar:
        case ChartTypeEnum.Area:

          if (subType != ChartSubTypeEnum.Plain && subType != ChartSubTypeEnum.Stacked && subType != ChartSubTypeEnum.PercentStacked)
            fixedSubType = ChartSubTypeEnum.Plain;

          break;

        case ChartTypeEnum.Line:

          if (subType != ChartSubTypeEnum.Plain && subType != ChartSubTypeEnum.SmoothLine)
            fixedSubType = ChartSubTypeEnum.Plain;

          break;

        case ChartTypeEnum.Pie:
        case ChartTypeEnum.Doughnut:

          if (subType != ChartSubTypeEnum.Plain && subType != ChartSubTypeEnum.Exploded)
            fixedSubType = ChartSubTypeEnum.Plain;

          break;

        case ChartTypeEnum.Scatter:

          if (subType != ChartSubTypeEnum.Plain && subType != ChartSubTypeEnum.Line && subType != ChartSubTypeEnum.SmoothLine)
            fixedSubType = ChartSubTypeEnum.Plain;

          break;

        case ChartTypeEnum.Stock:

          if (subType != ChartSubTypeEnum.HighLowClose && subType != ChartSubTypeEnum.OpenHighLowClose && subType != ChartSubTypeEnum.Candlestick)
            fixedSubType = ChartSubTypeEnum.HighLowClose;

          break;

        default:
          fixedSubType = ChartSubTypeEnum.Plain;
          break;
      }

      return fixedSubType;
    }


    /// <summary>
    /// Appends commands in paint order: the background first, then the type-specific shapes with
    /// their grid lines and ticks, then the border so that no shape covers it. Coordinates are
    /// relative to the plot area's canvas, and DrawChart shifts them by the area's offset.
    /// </summary>
    public void DrawPlotArea(List<DrawCommand> commands)
    {
      DesignPlotArea plotArea = _chart.PlotArea;
      StyleInfo style = plotArea.ResolvedStyle;

      // first draw the background for the plot area, as that is always needed
      DrawingHelper.AppendBackgroundCommands(commands, plotArea, style);

      Size extents = new Size(plotArea.CanvasWidth, plotArea.CanvasHeight);

      // Scatter and Bubble share one routine, as do Pie and Doughnut. Any type without its own
      // case, Stock included, is drawn as a vertical column chart.
      switch (_type)
      {
        case ChartTypeEnum.Bar:
          DrawColumnChartArea(commands, extents, false);
          break;

        case ChartTypeEnum.Column:
          DrawColumnChartArea(commands, extents, true);
          break;

        case ChartTypeEnum.Line:
          DrawLineChartArea(commands, extents);
          break;

        case ChartTypeEnum.Pie:
          DrawPieChartArea(commands, extents);
          break;

        case ChartTypeEnum.Scatter:
          DrawScatterChartArea(commands, extents);
          break;

        case ChartTypeEnum.Bubble:
          DrawScatterChartArea(commands, extents);
          break;

        case ChartTypeEnum.Area:
          DrawAreaChartArea(commands, extents);
          break;

        case ChartTypeEnum.Doughnut:
          DrawPieChartArea(commands, extents);
          break;

        default:
          DrawColumnChartArea(commands, extents, true);
          break;
      }

      DrawingHelper.AppendBorderCommands(commands, plotArea, style);
    }


    /// <summary>
    /// Each part is collected into the reused chartCommands list, drawn at once through
    /// DrawTranslatedCommands, and then cleared, so one part's commands never carry into the next.
    /// The call order sets the stacking: the legend, axes and axis titles paint over the plot area.
    /// </summary>
    public void DrawChart(List<DrawCommand> commands)
    {
      DrawingVisual visual = new DrawingVisual();
      using (DrawingContext context = visual.RenderOpen())
      {
        List<DrawCommand> chartCommands = new List<DrawCommand>();

        // Everything up to the matching Pop is drawn at 65% opacity. The Pop has to happen before
        // the using block closes the context.
        context.PushOpacity(0.65);

        DesignTitle title = _chart.ChartTitle;
        DrawTitle(chartCommands, title);
        DrawTranslatedCommands(context, chartCommands, title.OffsetLeft, title.OffsetTop);

        chartCommands.Clear();
        DrawPlotStyle(chartCommands, _chart.PlotArea.PlotStyle);
        DrawTranslatedCommands(context, chartCommands, _chart.PlotArea.PlotStyle.OffsetLeft,
                               _chart.PlotArea.PlotStyle.OffsetTop);

        chartCommands.Clear();
        DrawPlotArea(chartCommands);
        DrawTranslatedCommands(context, chartCommands, _chart.PlotArea.OffsetLeft, _chart.PlotArea.OffsetTop);

        chartCommands.Clear();
        DrawLegend(chartCommands);
        DrawTranslatedCommands(context, chartCommands, _chart.Legend.OffsetLeft, _chart.Legend.OffsetTop);

        chartCommands.Clear();
        DesignAxis xAxis = _chart.XAxis;
        DrawAxis(chartCommands, xAxis);
        DrawTranslatedCommands(context, chartCommands, xAxis.OffsetLeft, xAxis.OffsetTop);

        chartCommands.Clear();
        title = xAxis.AxisTitle;
        DrawTitle(chartCommands, title);
        DrawTranslatedCommands(context, chartCommands, title.OffsetLeft, title.OffsetTop);

        chartCommands.Clear();
        DesignAxis yAxis = _chart.YAxis;
        DrawAxis(chartCommands, yAxis);
        DrawTranslatedCommands(context, chartCommands, yAxis.OffsetLeft, yAxis.OffsetTop);

        chartCommands.Clear();
        title = yAxis.AxisTitle;
        DrawTitle(chartCommands, title);
        DrawTranslatedCommands(context, chartCommands, title.OffsetLeft, title.OffsetTop);

        chartCommands.Clear();
        context.Pop();
      }

      Drawing drawing = visual.Drawing;
      // Freeze makes the finished drawing unmodifiable before DrawChartArea wraps it in a
      // PageImage.
      drawing.Freeze();

      DrawChartArea(commands, drawing);
    }


    /// <summary>
    /// Paints the background, then the optional caption, then the border, so the border lies over
    /// the text. A null or empty caption expression adds no text command, and TextRotation is
    /// negated before it is passed on.
    /// </summary>
    public void DrawTitle(List<DrawCommand> commands, DesignTitle title)
    {
      // first draw the background for the title, as that is always needed
      StyleInfo style = title.ResolvedStyle;
      DrawingHelper.AppendBackgroundCommands(commands, title, style);

      string caption = title.Caption.Expression;
      if (!String.IsNullOrEmpty(caption))
      {
        Rect drawRect = new Rect(0, 0, title.CanvasWidth, title.CanvasHeight);
        commands.Add(PageDrawing.CreateDesignTimeStringDrawCommand(style, drawRect, caption, -title.TextRotation));
      }

      DrawingHelper.AppendBorderCommands(commands, title, style);
    }


    /// <summary>
    /// Measures each sample series name and returns the size of the whole legend. Through
    /// itemExtents it also returns the size of one marker-plus-text cell, which DrawLegend reuses
    /// to place items and to recover the marker size.
    /// </summary>
    public Size CalculateLegendSize(out Size itemExtents)
    {
      itemExtents = new Size();

      DesignLegend legend = _chart.Legend;
      StyleInfo legendStyle = legend.ResolvedStyle;

      // tweak the style a bit so that we can calculate the size the legend itself occupies
      StyleInfo style = legendStyle.Clone() as StyleInfo;
      style.PaddingLeft = 2f;
      style.PaddingRight = 2f;
      style.PaddingTop = 2f;
      style.PaddingBottom = 2f;
      style.WritingMode = WritingModeEnum.lr_tb;

      // Three sample series when series grouping is used, otherwise one.
      int seriesCount = _usesSeries ? _seriesValues.Length : 1;
      string seriesNameFormat = ReportingResourceHelper.GetResourceString("DesignerModel_DesignLegend_SeriesName");

      // calculate the individual item extents
      Size maxItemExtents = new Size();
      Size cumulativeExtents = new Size();

      CultureInfo culture = CultureInfo.InvariantCulture;
      for (int i = 0; i < seriesCount; i++)
      {
        // Each name comes from a resource format string filled with a 1-based index and formatted
        // with the invariant culture.
        string seriesName = String.Format(culture, seriesNameFormat, i + 1);
        Size extents = WpfHelper.MeasureTextBox(style, seriesName);

        maxItemExtents.Width = Math.Max(maxItemExtents.Width, extents.Width);
        maxItemExtents.Height = Math.Max(maxItemExtents.Height, extents.Height);

        cumulativeExtents.Width += extents.Width;
        cumulativeExtents.Height += extents.Height;
      }

      // now calculate the total size of the whole legend (element)
      Size legendSize = new Size();

      // The marker is 80% of the tallest text height, and each item reserves two marker widths
      // around its text. Example: text 1.0 wide and 0.2 high gives a marker of 0.16 and an item
      // cell of 1.32 × 0.22.
      double markerSize = maxItemExtents.Height * 0.8;
      itemExtents.Width = maxItemExtents.Width + (markerSize * 2);
      itemExtents.Height = maxItemExtents.Height * 1.1;  // an extra little bit of height for extra margin

      switch (legend.Layout)
      {
        case LegendLayoutEnum.Row:
          // Row layout places all items side by side: the sum of the text widths plus two marker
          // widths per item.
          legendSize.Width = cumulativeExtents.Width + (seriesCount * markerSize * 2);
          legendSize.Height = itemExtents.Height;
          break;

        case LegendLayoutEnum.Table:
          if (seriesCount > 1)
          {
            legendSize.Width = itemExtents.Width * 2;
            // Table layout uses two columns, and integer division rounds the row count up, so
            // three series take (3 + 1) / 2 = 2 rows.
            legendSize.Height = itemExtents.Height * ((seriesCount + 1) / 2);
          }
          else
          {
            legendSize.Width = itemExtents.Width;
            legendSize.Height = itemExtents.Height;
          }
          break;

        case LegendLayoutEnum.Column:
        default:
          // Column layout, and any unlisted layout, stacks one item per row.
          legendSize.Width = itemExtents.Width;
          legendSize.Height = itemExtents.Height * seriesCount;
          break;
      }

      // add the border and padding to the legend (element) dimensions
      legendSize.Width += legendStyle.PaddingLeft + legendStyle.PaddingRight;
      legendSize.Height += legendStyle.PaddingTop + legendStyle.PaddingBottom;

      return legendSize;
    }


    /// <summary>
    /// Does nothing for a hidden legend. Otherwise it places the block sized by CalculateLegendSize
    /// inside the legend canvas according to Position, insets it by its padding and clips it. It
    /// then draws one palette-coloured marker and one series name per sample series, as a row, a
    /// column or a two-column table.
    /// </summary>
    public void DrawLegend(List<DrawCommand> commands)
    {
      DesignLegend legend = _chart.Legend;
      if (!legend.Visible)
        return;

      Size itemExtents;
      Size legendSize = CalculateLegendSize(out itemExtents);

      StyleInfo legendStyle = legend.ResolvedStyle;
      LegendPositionEnum position = legend.Position;

      Rect totalLegendRect = new Rect(0, 0, legend.CanvasWidth, legend.CanvasHeight);

      int seriesCount = _usesSeries ? _seriesValues.Length : 1;

      // Undoing the 1.1 factor recovers the marker size CalculateLegendSize used. Example: item
      // height 0.22 → 0.2 → marker 0.16, separator 0.08.
      double markerSize = itemExtents.Height / 1.1 * 0.8; // extra 10% height didn't count, and 80% of height is the marker size
      double markerSeparator = markerSize / 2;

      // determine top-left of entire legend element
      Rect legendRect = new Rect(legendSize);

      // first, offset to the appropriate edge if right aligned, bottom aligned or centred in the chart
      if (position == LegendPositionEnum.RightTop || position == LegendPositionEnum.RightCenter ||
          position == LegendPositionEnum.RightBottom || position == LegendPositionEnum.TopRight ||
          position == LegendPositionEnum.BottomRight)
      {
        legendRect.X = legend.CanvasWidth - legendSize.Width;
      }
      else if (position == LegendPositionEnum.TopCenter || position == LegendPositionEnum.BottomCenter)
      {
        legendRect.X = (legend.CanvasWidth - legendSize.Width) / 2;
      }

      if (position == LegendPositionEnum.BottomLeft || position == LegendPositionEnum.BottomCenter ||
          position == LegendPositionEnum.BottomRight || position == LegendPositionEnum.LeftBottom ||
          position == LegendPositionEnum.RightBottom)
      {
        legendRect.Y = legend.CanvasHeight - legendSize.Height;
      }
      else if (position == LegendPositionEnum.LeftCenter || position == LegendPositionEnum.RightCenter)
      {
        legendRect.Y = (legend.CanvasHeight - legendSize.Height) / 2;
      }

      // now offset by the padding of the legend element
      legendRect.X += WpfHelper.WpfFromPoints(legendStyle.PaddingLeft);
      legendRect.Y += WpfHelper.WpfFromPoints(legendStyle.PaddingTop);

      legendRect.Width -= WpfHelper.WpfFromPoints(legendStyle.PaddingLeft + legendStyle.PaddingRight);
      legendRect.Height -= WpfHelper.WpfFromPoints(legendStyle.PaddingTop + legendStyle.PaddingBottom);

      // clip to the allowed chart size
      legendRect.Intersect(new Rect(0, 0, legend.CanvasWidth, legend.CanvasHeight));

      DrawingHelper.AppendBackgroundCommands(commands, legendRect, legend, legendStyle);

      // start a little way in from the left of the border box
      const float spaceAfterMarker = 2F;
      double markerSpacing = WpfHelper.WpfFromPoints(spaceAfterMarker);

      Point itemStart = legendRect.TopLeft;
      itemStart.X += markerSpacing;
      itemStart.Y += 0.0;

      string seriesNameFormat = ReportingResourceHelper.GetResourceString("DesignerModel_DesignLegend_SeriesName");

      // The legend style with every border and background setting cleared, so each series-name
      // command draws only text and doesn't repeat the legend's box. Left padding is zero so the
      // text starts right after the marker gap.
      StyleInfo textStyle = legendStyle.Clone() as StyleInfo;
      textStyle.BStyleBottom = BorderStyleEnum.None;
      textStyle.BStyleLeft = BorderStyleEnum.None;
      textStyle.BStyleRight = BorderStyleEnum.None;
      textStyle.BStyleTop = BorderStyleEnum.None;
      textStyle.BStyleDefault = BorderStyleEnum.None;
      textStyle.BackgroundColor = System.Drawing.Color.Empty;
      textStyle.BackgroundGradientType = BackgroundGradientTypeEnum.None;
      textStyle.BackgroundImageSource = StyleBackgroundImageSourceEnum.None;
      textStyle.BackgroundImageData = null;
      textStyle.BackgroundImageFormat = null;
      textStyle.BackgroundImageRepeat = BackgroundRepeat.Repeat;
      textStyle.BackgroundImageDisplayWholeTiles = false;
      textStyle.BackgroundImageAlignment = ImageAlignment.Repeat;
      textStyle.PaddingTop = 2f;
      textStyle.PaddingRight = spaceAfterMarker;
      textStyle.PaddingBottom = 2f;
      textStyle.PaddingLeft = 0f;

      // One pen from the plot style is shared by all markers. It is null when the plot style's
      // item border style is None.
      Pen plotBorderPen = CreateChartItemBorderLinePen(_chart.PlotArea.PlotStyle);
      plotBorderPen?.Freeze();

      for (int i = 0; i < seriesCount; i++)
      {
        // if we are a **flow** layout, calculate if we need to keep going down or move back to the top
        // and move across horizontally instead
        double indentX = 0;
        if (legend.Layout == LegendLayoutEnum.Table)
        {
          // In a table, odd indices go in the second column, one item width to the right.
          if ((i & 1) != 0)
            indentX = itemExtents.Width;
        }

        // calculate marker position and dimensions
        Rect markerRect = new Rect(itemStart.X + indentX, itemStart.Y + (itemExtents.Height - markerSize) / 2, markerSize, markerSize);

        markerRect.Intersect(totalLegendRect);

        // draw in the marker
        Brush markerFillBrush = GetPaletteBrush(i);
        DrawingHelper.AppendFilledRectCommands(commands, markerRect, markerFillBrush, plotBorderPen);

        // now draw in the series name
        double x = markerRect.X + markerSize + markerSeparator;

        // The text box starts half a marker after the marker and is as wide as the item cell less
        // its two marker widths.
        Rect textRect = new Rect(x, itemStart.Y + markerSpacing, itemExtents.Width - (markerSize * 2), itemExtents.Height);

        string seriesName = string.Format(seriesNameFormat, i + 1);

        // A name whose box lies wholly outside the canvas is skipped. Otherwise its box is clipped
        // and converted from inches to points for the string command, while the marker rect is
        // passed unconverted.
        if (textRect.IntersectsWith(totalLegendRect))
        {
          textRect.Intersect(totalLegendRect);

          Rect adjustedRect = new Rect(RSize.ConvertDouble(textRect.X, RSizeUnit.Inches, RSizeUnit.Points),
                                       RSize.ConvertDouble(textRect.Y, RSizeUnit.Inches, RSizeUnit.Points),
                                       RSize.ConvertDouble(textRect.Width, RSizeUnit.Inches, RSizeUnit.Points),
                                       RSize.ConvertDouble(textRect.Height, RSizeUnit.Inches, RSizeUnit.Points));

          commands.Add(PageDrawing.CreateStringDrawCommand(textStyle, adjustedRect, seriesName, true));
        }

        // move the start down for the next marker/series-name value, unless we are horizontal, in which case move across instead
        if (legend.Layout == LegendLayoutEnum.Table)
        {
          if ((i & 1) != 0)
            itemStart.Y += itemExtents.Height;
        }
        else if (legend.Layout == LegendLayoutEnum.Column)
        {
          itemStart.Y += itemExtents.Height;
        }
        else
        {
          // work out how much horizontal space the text requires so we can offset the next marker properly
          Size textExtents = WpfHelper.MeasureTextBox(textStyle, seriesName);
          itemStart.X += textExtents.Width + (markerSize * 2);
        }
      }

      DrawingHelper.AppendBorderCommands(commands, legendRect, legendStyle);
    }


    /// <summary>
    /// Draws only the chart's own background and border. With no inner drawing, no white fill or
    /// preview image is added.
    /// </summary>
    public void DrawChartArea(List<DrawCommand> commands)
    {
      DrawChartArea(commands, null);
    }


    /// <summary>
    /// Draws the axis box and a caption made of the axis design name plus a resource suffix. The
    /// suffix is the categories label for an axis under a DesignCategoryAxis and the values label
    /// otherwise. A hidden axis still gets a string command, with an empty caption. Tick marks
    /// follow, except on a Doughnut or on a Pie's vertical axis.
    /// </summary>
    public void DrawAxis(List<DrawCommand> commands, DesignAxis axis)
    {
      // first draw the background for the axis, as that is always needed
      StyleInfo style = axis.ResolvedStyle;
      DrawingHelper.AppendBackgroundCommands(commands, axis, style);

      string caption;
      if (axis.Visible)
      {
        if (axis.DesignParent is DesignCategoryAxis)
          caption = axis.DesignName + ReportingResourceHelper.GetResourceString("DesignerModel_DesignAxis_LabelCategories");
        else
          caption = axis.DesignName + ReportingResourceHelper.GetResourceString("DesignerModel_DesignAxis_LabelValues");
      }
      else
      {
        caption = string.Empty;
      }
      Rect drawRect = new Rect(0, 0, axis.CanvasWidth, axis.CanvasHeight);
      commands.Add(PageDrawing.CreateDesignTimeStringDrawCommand(style, drawRect, caption, -axis.TextRotation));

      DrawingHelper.AppendBorderCommands(commands, axis, style);

      if (!axis.IsHorizontal && _type == ChartTypeEnum.Pie)
        return;  // pie chart doesn't have tick marks on the vertical axis

      if (_type == ChartTypeEnum.Doughnut)
        return;  // doughnut chart doesn't have tick marks

      // draw the appropriate tick marks in the plot area
      if (axis.IsHorizontal)
      {
        if (NeedsCategoryStyleAxis(axis))
          DrawCategoryTickMarks(commands, axis, drawRect.Width, 0, 0);
        else
          DrawTickMarks(commands, axis, drawRect.Width, 0, 0);
      }
      else
      {
        if (NeedsCategoryStyleAxis(axis))
          DrawCategoryTickMarks(commands, axis, drawRect.Height, _chart.PlotArea.PlotStyle.CanvasHeight, drawRect.Width);
        else
          DrawTickMarks(commands, axis, drawRect.Height, _chart.PlotArea.PlotStyle.CanvasHeight, drawRect.Width);
      }
    }


    /// <summary>
    /// Draws the plot-style box with a caption. When the data label is visible and has a value, the
    /// caption is that value's expression; otherwise it is a placeholder text from the resources.
    /// </summary>
    public void DrawPlotStyle(List<DrawCommand> commands, DesignPlotStyle plotStyle)
    {
      // first draw the background for the plot style, as that is always needed
      StyleInfo style = plotStyle.ResolvedStyle;
      DrawingHelper.AppendBackgroundCommands(commands, plotStyle, style);

      // draw in the plot box caption text
      string caption;
      // Visibility is read from the plotStyle argument, but the caption value is read from the
      // chart's own plot style. DrawChart passes the chart's plot style, so both refer to the same
      // object there.
      if (plotStyle.DataLabel.Visible && _chart.PlotArea.PlotStyle.DataLabel.Value != null)
      {
        caption = _chart.PlotArea.PlotStyle.DataLabel.Value.Expression;
      }
      else
      {
        caption = null;
      }
      if (String.IsNullOrEmpty(caption))
        caption = ReportingResourceHelper.GetResourceString("DesignerModel_DesignPlotStyle_EmptyLable");

      // A visible label uses its negated rotation. A hidden label is drawn unrotated, and its
      // FontSize and VerticalAlign are set on the style object from ResolvedStyle, which the
      // border commands below also receive.
      double rotation;
      if (plotStyle.DataLabel.Visible)
      {
        rotation = (-plotStyle.DataLabel.Rotation);
      }
      else
      {
        rotation = 0;
        style.FontSize = 6f;
        style.VerticalAlign = VerticalAlignEnum.Middle;
      }

      // Covers the case where the placeholder resource itself is empty.
      if (!String.IsNullOrEmpty(caption))
      {
        Rect drawRect = new Rect(0, 0, plotStyle.CanvasWidth, plotStyle.CanvasHeight);
        commands.Add(PageDrawing.CreateDesignTimeStringDrawCommand(style, drawRect, caption, rotation));
      }

      DrawingHelper.AppendBorderCommands(commands, plotStyle, style);
    }


    /// <summary>
    /// Counts only exactly ±90 and ±270 as vertical. Values are not reduced modulo 360, so -90
    /// gives true, while 180 and 450 give false.
    /// </summary>
    internal static bool IsRotationVertical(int rotation)
    {
      rotation = System.Math.Abs(rotation);
      return (rotation == 90 || rotation == 270);
    }


    /// <summary>
    /// Draws columns rising from the bottom when isVertical is true, and bars growing right from
    /// the left edge when it is false. Categories are laid out across the second dimension chosen
    /// below and values along the first. Plain subtypes give each series its own bar within a
    /// category; the other subtypes stack the series into one bar per category.
    /// </summary>
    private void DrawColumnChartArea(List<DrawCommand> commands, Size extents, bool isVertical)
    {
      int categoryCount = _usesCategories ? _categoryValues.Length : 1;
      int seriesCount = _usesSeries ? _seriesValues.Length : 1;

      double largestExtentsDimension = isVertical ? extents.Height : extents.Width;
      double smallestExtentsDimension = isVertical ? extents.Width : extents.Height;

      DesignPlotStyle plotStyle = _chart.PlotArea.PlotStyle;
      Pen chartItemPen = CreateChartItemBorderLinePen(plotStyle);
      chartItemPen?.Freeze();

      // Default spacing is 5% of one category's share. Example: a width of 3 with three categories
      // gives 0.05, which ResolveChartItemSpacing turns into 0.05 before and after, 0.025 between
      // series and 0.1 between categories.
      double defaultSpacing = (smallestExtentsDimension / categoryCount) * 0.05;
      ResolveChartItemSpacing(plotStyle, defaultSpacing, out double categorySpaceBefore, out double categorySpaceAfter, out double seriesGapWithinCategory, out double categoryGapBetweenCategories);

      // After FixChartSubType, non-Plain here means Stacked or PercentStacked. Both draw one
      // stacked bar per category, so each segment is as wide as the whole category.
      bool constantCategorySize = _subtype != ChartSubTypeEnum.Plain;

      // Continuing the example: (3 - 0.1 - 2 × 0.1) / 3 = 0.9 per category. Plain with three
      // series then gives (0.9 - 2 × 0.025) / 3 ≈ 0.283 per bar.
      double singleCategorySize = (smallestExtentsDimension - (categorySpaceBefore + categorySpaceAfter) -
        (categoryGapBetweenCategories * (categoryCount - 1))) / categoryCount;

      double constantSeriesSize;
      if (constantCategorySize)
      {
        constantSeriesSize = singleCategorySize; // only one series per category
      }
      else
      {
        constantSeriesSize = (singleCategorySize - (seriesGapWithinCategory * (seriesCount - 1))) / seriesCount;
      }
      constantSeriesSize = Math.Max(0.1, constantSeriesSize);  // ensure a value of at least 0.1 to avoid an invisible chart displayed due to thin columns caused by narrow in size charts

      // Columns get horizontal value grid lines and category ticks along the bottom. Bars get
      // vertical value grid lines and category ticks down the left side.
      if (isVertical)
      {
        DrawGridLines(commands, _chart.YAxis, extents);
        DrawTickMarks(commands, _chart.YAxis, extents.Height, 0, 0);
        DrawCategoryTickMarks(commands, _chart.XAxis, extents.Width, 0, extents.Height);
      }
      else
      {
        DrawGridLines(commands, _chart.XAxis, extents);
        DrawTickMarks(commands, _chart.XAxis, extents.Width, extents.Height, 0);
        DrawCategoryTickMarks(commands, _chart.YAxis, extents.Height, 0, 0);
      }

      // lines/bars or Percent Lines/Bars
      double maxWeightedCategoryWidth = _totalSeries * _categoryValues[_maxCategoryIndex];

      double categoryPos = categorySpaceBefore;
      for (int catIdx = 0; catIdx < categoryCount; catIdx++)
      {
        double seriesPos = 0;
        for (int serIdx = 0; serIdx < seriesCount; serIdx++)
        {
          // Starts from the series value as a fraction of the full value length, and the subtype
          // then scales it.
          double seriesLength = _seriesValues[serIdx] * largestExtentsDimension;

          Rect seriesRect;
          if (constantCategorySize)
          {
            // Stacked scales each segment by category weight over 1.5, so category 1 (weight 1.0)
            // totals the full length and category 0 totals 60%. PercentStacked divides by 1.5, so
            // every category totals the full length; series 0 takes 0.5 / 1.5, one third.
            if (_subtype == ChartSubTypeEnum.Stacked)
            {
              seriesLength *= _categoryValues[catIdx] / maxWeightedCategoryWidth;
            }
            else
            {
              seriesLength /= _totalSeries;
            }

            // WPF's y axis points down, so a column's top is the full height minus everything
            // stacked so far. seriesPos carries that running stack length.
            if (isVertical)
            {
              seriesRect = new Rect(categoryPos, largestExtentsDimension - (seriesLength + seriesPos),
                              constantSeriesSize, seriesLength);
            }
            else
            {
              seriesRect = new Rect(seriesPos, categoryPos, seriesLength, constantSeriesSize);
            }

            seriesPos += seriesLength;
          }
          else
          {
            // Plain bars have length value × category weight × full length, e.g. 0.7 × 1.0 × H =
            // 0.7H. categoryPos steps past each bar, and past the inter-series gap after every bar
            // except the last in its category.
            seriesLength *= _categoryValues[catIdx];

            if (isVertical)
            {
              seriesRect = new Rect(categoryPos, largestExtentsDimension - seriesLength,
                              constantSeriesSize, seriesLength);
            }
            else
            {
              seriesRect = new Rect(0, categoryPos, seriesLength, constantSeriesSize);
            }

            categoryPos += constantSeriesSize;
            if (serIdx < seriesCount - 1)
              categoryPos += seriesGapWithinCategory;
          }

          DrawingHelper.AppendFilledRectCommands(commands, seriesRect, GetPaletteBrush(serIdx), chartItemPen);
        }

        // Stacked bars advance categoryPos once per category, after the whole stack. Both modes
        // then add the gap between categories.
        if (constantCategorySize)
          categoryPos += constantSeriesSize;

        categoryPos += categoryGapBetweenCategories;
      }
    }


    /// <summary>
    /// Draws one filled polygon per sample series through the category points, placed at x = index
    /// × width / (categoryCount - 1). Without category grouping, the series list is two copies of
    /// the first sample value, so two series are drawn.
    /// </summary>
    private void DrawAreaChartArea(List<DrawCommand> commands, Size extents)
    {
      List<double> seriesValues;
      List<double> categoryValues = new List<double>(_categoryValues);

      if (_usesCategories)
      {
        seriesValues = new List<double>(_seriesValues);
      }
      else
      {
        seriesValues = new List<double>(new double[] { _seriesValues[0], _seriesValues[0] });
      }

      double maxSeriesValue = _usesCategories ? _seriesValues[_maxSeriesIndex] : _seriesValues[0];

      int categoryCount = _usesCategories ? _categoryValues.Length : 1;
      int seriesCount = seriesValues.Count;

      DrawGridLines(commands, _chart.YAxis, extents);
      DrawTickMarks(commands, _chart.YAxis, extents.Height, 0, 0);
      DrawCategoryTickMarks(commands, _chart.XAxis, extents.Width, 0, extents.Height);

      double xInterval = extents.Width / (categoryCount - 1);
      double yMult = extents.Height;
      
      // Stacked and percent-stacked modes both scale by the largest possible stack: with
      // categories, 1.0 × 0.7 × 3 = 2.1, so yMult = H / 2.1.
      if (_subtype != ChartSubTypeEnum.Plain)
        yMult /= (_categoryValues[_maxCategoryIndex] * maxSeriesValue) * seriesCount;

      List<Point> lastSeriesEndpoints = null;
      for (int serIdx = 0; serIdx < seriesCount; serIdx++)
      {
        List<Point> endpoints = new List<Point>();

        Brush fillBrush = GetPaletteBrush(serIdx);

        for (int cat = 0; cat < categoryCount; cat++)
        {
          double pointHeight = (categoryValues[cat] * seriesValues[serIdx]) * yMult;

          // lastSeriesEndpoints is read here before it is reversed further down, so its indices
          // still match the categories.
          if (_subtype != ChartSubTypeEnum.Plain && lastSeriesEndpoints != null)
          {
            // stacked plots need to add the height of the previous series for this category
            pointHeight += (extents.Height - lastSeriesEndpoints[cat].Y);
          }

          Point pt = new Point(cat * xInterval, extents.Height - pointHeight);

          endpoints.Add(pt);
        }

        PointCollection geometryPoints = new PointCollection(endpoints);
        // The first series, and every series in Plain mode, closes down through the bottom-right
        // and bottom-left corners. Later stacked series close back along the previous series' top
        // edge instead, reversed so that the outline doesn't cross itself.
        if (_subtype == ChartSubTypeEnum.Plain || lastSeriesEndpoints == null)
        {
          // no stacking against previous series, go to bottom of area horizontally
          geometryPoints.Add(new Point(extents.Width, extents.Height));
          geometryPoints.Add(new Point(0, extents.Height));
        }
        else
        {
          // add all of the last series points in reverse order, completing the "wiring" for this area
          lastSeriesEndpoints.Reverse();
          foreach (Point pt in lastSeriesEndpoints)
          {
            geometryPoints.Add(pt);
          }
        }

        commands.Add(new PolygonDrawCommand(fillBrush, null, geometryPoints));

        lastSeriesEndpoints = endpoints;

        // rotate the category values, so that each series gets a different profile
        double first = categoryValues[0];
        // With the sample weights, series 0 uses 0.6, 1.0, 0.4, series 1 uses 1.0, 0.4, 0.6, and
        // series 2 uses 0.4, 0.6, 1.0.
        categoryValues.RemoveAt(0);
        categoryValues.Add(first);
      }
    }


    /// <summary>
    /// Draws each sample series as 2-unit-wide straight segments between consecutive category
    /// points, with heights weighted as in DrawAreaChartArea. The SmoothLine subtype is drawn the
    /// same way. Values are never stacked here, and yMult is always the full height.
    /// </summary>
    private void DrawLineChartArea(List<DrawCommand> commands, Size extents)
    {
      List<double> seriesValues;
      List<double> categoryValues = new List<double>(_categoryValues);

      if (_usesCategories)
      {
        seriesValues = new List<double>(_seriesValues);
      }
      else
      {
        seriesValues = new List<double>(new double[] { _seriesValues[0], _seriesValues[0] });
      }

      int categoryCount = _usesCategories ? _categoryValues.Length : 1;
      int seriesCount = seriesValues.Count;

      DrawGridLines(commands, _chart.YAxis, extents);
      DrawTickMarks(commands, _chart.YAxis, extents.Height, 0, 0);
      DrawCategoryTickMarks(commands, _chart.XAxis, extents.Width, 0, extents.Height);

      double xInterval = extents.Width / (categoryCount - 1);
      double yMult = extents.Height;

      Point ptPrev = new Point();
      for (int serIdx = 0; serIdx < seriesCount; serIdx++)
      {
        // make a fill brush for this series
        Brush fillBrush = GetPaletteBrush(serIdx);

        Pen linePen = new Pen(fillBrush, 2.0);
        linePen.Freeze();

        for (int cat = 0; cat < categoryCount; cat++)
        {
          double pointHeight = (categoryValues[cat] * seriesValues[serIdx]) * yMult;
          Point pt = new Point(cat * xInterval, extents.Height - pointHeight);

          // At cat 0, ptPrev still holds the previous series' last point, so skipping cat 0 keeps
          // separate series from being joined.
          if (cat != 0)
            commands.Add(new LineDrawCommand(linePen, ptPrev, pt));

          ptPrev = pt;
        }

        // rotate the category values, so that each series gets a different profile
        double first = categoryValues[0];
        categoryValues.RemoveAt(0);
        categoryValues.Add(first);
      }

      // Vertical grid lines sit on every category point except the first, which lies on the left
      // edge at x = 0.
      if (_chart.XAxis.ShowMajorGridLines)
      {
        Pen vertLinePen = CreateGridLinePen(_chart.XAxis.MajorGridLines);
        for (int cat = 0; cat < categoryCount; cat++)
        {
          Point ptFrom = new Point(cat * xInterval, 0.0);
          Point ptTo = new Point(ptFrom.X, extents.Height);

          if (cat != 0)
            commands.Add(new LineDrawCommand(vertLinePen, ptFrom, ptTo));
        }
      }
    }


    /// <summary>
    /// Pie charts draw one pie per category, side by side. Doughnuts draw every category as a ring
    /// around one shared centre, each ring smaller than the one before, and then cover the middle
    /// with the plot background. With a single series, each pie or ring is a plain filled ellipse.
    /// </summary>
    private void DrawPieChartArea(List<DrawCommand> commands, Size extents)
    {
      bool isDoughnut = (_type == ChartTypeEnum.Doughnut);

      int categoryCount = _usesCategories ? _categoryValues.Length : 1;
      int seriesCount = _usesSeries ? _seriesValues.Length : 1;

      List<double> seriesValues = new List<double>(_seriesValues);

      DesignPlotStyle plotStyle = _chart.PlotArea.PlotStyle;

      // work out the spacing around and between the pies
      double defaultSpacing = (extents.Width / categoryCount) * 0.05;
      ResolveChartItemSpacing(plotStyle, defaultSpacing, out double categorySpaceBefore, out double categorySpaceAfter, out double seriesGapWithinCategory, out double categoryGapBetweenCategories);

      double totalWidth = (extents.Width - (categorySpaceBefore + categorySpaceAfter));

      double singleCategorySize;
      if (isDoughnut)
      {
        // Every doughnut ring shares the full width as its slot, because all rings are centred at
        // the same point.
        singleCategorySize = totalWidth; // no gaps between doughnuts
      }
      else
      {
        singleCategorySize = (totalWidth - ((categoryCount - 1) * categoryGapBetweenCategories)) / categoryCount;
      }

      // The diameter is the smaller of the category slot and 90% of the height (a 5% margin top
      // and bottom), and is never negative.
      double largestExtentsDiameter = extents.Height - ((extents.Height * 0.05) * 2);
      double pieDiameter = Math.Max(0, Math.Min(singleCategorySize, largestExtentsDiameter));

      double pieGap = 0;
      // Exploded pies with several series shrink the radius by 5% of the diameter, so that slices
      // shifted outward by that gap stay inside the slot.
      if (_subtype == ChartSubTypeEnum.Exploded && seriesCount > 1)
        pieGap = pieDiameter * 0.05;

      double radius = (pieDiameter / 2) - pieGap;

      // Across all categories the doughnut rings remove two thirds of the radius. With r = 1 and
      // three categories, each ring is 2/9 ≈ 0.222 thinner, which leaves a hole of radius 1/3.
      double ringSeparation = isDoughnut ? ((radius * 2) / 3) / categoryCount : 0;

      Pen pieBorderPen = CreateChartItemBorderLinePen(plotStyle);
      pieBorderPen?.Freeze();

      for (int cat = 0; cat < categoryCount; cat++)
      {
        double center_y = extents.Height * 0.5;
        double center_x;

        if (isDoughnut)
        {
          // all along the center
          center_x = categorySpaceBefore + (singleCategorySize * 0.5);
        }
        else
        {
          center_x = categorySpaceBefore + (singleCategorySize * (0.5 + cat));
          center_x += (categoryGapBetweenCategories * cat);
        }

        Rect pieRect = new Rect(center_x - radius, center_y - radius, radius * 2, radius * 2);

        if (seriesCount == 1)
        {
          // just draw a filled ellipse in the correct fill color
          commands.Add(new EllipseDrawCommand(GetPaletteBrush(0), pieBorderPen, pieRect));
        }
        else
        {
          // Start positions are kept as fractions of a full turn. Because y points down, 0.25 turn
          // lands at six o'clock and -0.25 at twelve.
          double radians = 0;
          PieChartZeroPositionEnum zeroPosition = plotStyle.PieChartZero;
          switch (zeroPosition)
          {
            case PieChartZeroPositionEnum.ThreeOClock:
              radians = 0.0;
              break;

            case PieChartZeroPositionEnum.SixOClock:
              radians = 0.25;
              break;

            case PieChartZeroPositionEnum.NineOClock:
              radians = 0.5;
              break;

            case PieChartZeroPositionEnum.TwelveOClock:
            default:
              radians = -0.25;
              break;
          }

          // draw a pie for each series using the correct fill brush from the palette
          for (int ser = 0; ser < seriesCount; ser++)
          {
            // Each slice's share is its value over 1.5: 0.5 → 120°, 0.7 → 168° and 0.3 → 72°,
            // which total 360°.
            double rad = seriesValues[ser] / _totalSeries;

            Rect pieSliceRect = pieRect;

            if (_subtype == ChartSubTypeEnum.Exploded)
            {
              // offset the pie slice away from the center by a slight amount
              double shiftRadians = ((radians + (rad / 2)) * (System.Math.PI * 2));

              pieSliceRect.X += ((pieGap) * System.Math.Cos(shiftRadians));
              pieSliceRect.Y += ((pieGap) * System.Math.Sin(shiftRadians));
            }

            double start = radians * 360;
            double sweep = rad * 360;

            // Advancing by this share makes the next slice begin where this one ends.
            radians += rad;

            commands.Add(new PieDrawCommand(GetPaletteBrush(ser), pieBorderPen, pieSliceRect, start, sweep));
          }
          // Rotating the series order gives each pie or ring a different slice arrangement. It
          // happens only when there are several series.
          double first = seriesValues[0];
          seriesValues.RemoveAt(0);
          seriesValues.Add(first);
        }

        // Changes nothing for pies, where ringSeparation is 0. For doughnuts, radius holds the
        // hole's size once the loop ends.
        radius -= ringSeparation; // ring each "go around"
      }

      if (isDoughnut)
      {
        // fill the hollow centre of the doughnut with the plot area background
        StyleInfo plotStyleInfo = _chart.PlotArea.ResolvedStyle;

        // No hole is drawn when the plot area's background colour is empty.
        if (!plotStyleInfo.BackgroundColor.IsEmpty)
        {
          double center_y = extents.Height * 0.5;
          double center_x = (categorySpaceBefore + (singleCategorySize * 0.5));
          Rect pieRect = new Rect(center_x - radius, center_y - radius, radius * 2, radius * 2);

          // just draw a filled ellipse in the correct fill color
          commands.Add(new EllipseDrawCommand(PageDrawing.MakeBackgroundBrushFromStyle(plotStyleInfo), pieBorderPen, pieRect));
        }
      }
    }


    /// <summary>
    /// Plots every sample series as markers: x comes from a rotated copy of _scatterValues and y
    /// from the series value times the series value at the same index. This relies on
    /// _scatterValues and _seriesValues having the same length. Bubbles vary in size by category
    /// weight, while scatter points have a fixed size and may be joined by lines.
    /// </summary>
    private void DrawScatterChartArea(List<DrawCommand> commands, Size extents)
    {
      List<double> seriesValues = new List<double>(_scatterValues);

      bool isBubble = (_type == ChartTypeEnum.Bubble);

      // the marker size is relative to the smaller side of the plot area
      double markerSize = (Math.Min(extents.Width, extents.Height) / 20);

      DrawGridLines(commands, _chart.XAxis, extents);
      DrawGridLines(commands, _chart.YAxis, extents);

      Pen markerPen;
      if (isBubble)
      {
        markerPen = CreateChartItemBorderLinePen(_chart.PlotArea.PlotStyle);
        markerPen?.Freeze();
      }
      else
      {
        markerPen = null;
      }

      // render a point marker for each series' items
      for (int ser = 0; ser < _seriesValues.Length; ser++)
      {
        Point prevPt = new Point();

        Brush fillBrush = GetPaletteBrush(ser);
        Pen linePen = new Pen(fillBrush, 1.0);
        linePen.Freeze();

        double yMult = _seriesValues[ser];

        for (int cat = 0; cat < seriesValues.Count; cat++)
        {
          double catValue = seriesValues[cat];
          double serValue = _seriesValues[cat];

          // y is measured from the top as (1 - yMult × serValue) × H. For series 0, point 0: x =
          // 0.9W and y = (1 - 0.5 × 0.5)H = 0.75H.
          Point pt = new Point(catValue * extents.Width, -(yMult * serValue - 1) * extents.Height);

          if (isBubble)
          {
            // Bubble radius scales with the category weight, up to 1.0 × markerSize × 0.5. Plain
            // scatter points use a fixed radius of a quarter of the marker size.
            double size = _categoryValues[cat % _categoryValues.Length] * markerSize * 0.5;
            Rect rect = new Rect(pt.X - size, pt.Y - size, size * 2, size * 2);

            commands.Add(new EllipseDrawCommand(fillBrush, markerPen, rect));
          }
          else
          {
            double size = 0.5 * markerSize * 0.5;
            Rect rect = new Rect(pt.X - size, pt.Y - size, size * 2, size * 2);

            commands.Add(new EllipseDrawCommand(fillBrush, null, rect));

            // The Line and SmoothLine subtypes join consecutive points with 1-unit lines. Bubbles
            // are never joined, and FixChartSubType always gives Bubble the Plain subtype.
            if (_subtype != ChartSubTypeEnum.Plain && cat > 0)
              commands.Add(new LineDrawCommand(linePen, prevPt, pt));
          }

          prevPt = pt;
        }

        // Rotating the x positions gives each series a different horizontal layout.
        double first = seriesValues[0];
        seriesValues.RemoveAt(0);
        seriesValues.Add(first);
      }
    }


    /// <summary>
    /// Paints the chart's own background, then the embedded preview drawing, then the border.
    /// </summary>
    private void DrawChartArea(List<DrawCommand> commands, Drawing innerChartDrawing)
    {
      StyleInfo style = _chart.ResolvedStyle;
      // When the first attempt reports false and there is a preview to show, the style is switched
      // to solid white and painted again. These changes are made on the style object from
      // ResolvedStyle, which the border commands below also receive.
      if (!DrawingHelper.AppendBackgroundCommands(commands, _chart, style))
      {
        if (innerChartDrawing != null)
        {
          // always need to draw a white background even if not specified, because the "hole" itself is not always white
          style.BackgroundColor = System.Drawing.Color.White;
          style.BackgroundGradientType = BackgroundGradientTypeEnum.None;

          // fill the entire "hole in the page" with a white background
          DrawingHelper.AppendBackgroundCommands(commands, _chart, style);
        }
      }

      if (innerChartDrawing != null)
      {
        double chartWidth = _chart.CanvasWidth;
        double chartHeight = _chart.CanvasHeight;

        // The canvas size is truncated to whole numbers for the image. The image is placed at the
        // origin, with Rect.Empty passed as the last argument.
        PageImage image = new PageImage(LormeNixImageFormats.WpfDrawing, innerChartDrawing, (int)chartWidth, (int)chartHeight, _chart.ReportItem);

        commands.Add(PageDrawing.CreateBackgroundImageDrawCommand(0, 0, image, Rect.Empty));
      }

      DrawingHelper.AppendBorderCommands(commands, _chart, style);
    }

    /// <summary>
    /// Draws major grid lines across the plot at every step from CalculateGridStepSize, starting
    /// one step in and stopping before the axis end. Example: a length of 200 gives lines at 40,
    /// 80, 120 and 160, with none on the axis itself. A vertical axis gets horizontal lines
    /// measured up from the bottom.
    /// </summary>
    private void DrawGridLines(List<DrawCommand> commands, DesignAxis axis, Size extents)
    {
      if (!axis.ShowMajorGridLines)
        return;

      bool vertical = !axis.IsHorizontal;

      double axisLength = vertical ? extents.Height : extents.Width;
      Pen gridLinePen = CreateGridLinePen(axis.MajorGridLines);
      gridLinePen?.Freeze();

      double stepSize = CalculateGridStepSize(axisLength);

      double gridPos = stepSize;
      while (gridPos < axisLength)
      {
        Point ptFrom, ptTo;
        if (vertical)
        {
          ptFrom = new Point(0, extents.Height - gridPos);
          ptTo = new Point(extents.Width, extents.Height - gridPos);
        }
        else
        {
          ptFrom = new Point(gridPos, 0);
          ptTo = new Point(gridPos, extents.Height);
        }

        commands.Add(new LineDrawCommand(gridLinePen, ptFrom, ptTo));

        gridPos += stepSize;
      }
    }

    /// <summary>
    /// Uses five intervals unless that step would be under 20 units, in which case it uses three.
    /// Examples: 200 gives 40, while 60 would give 12, so it gives 20.
    /// </summary>
    private static double CalculateGridStepSize(double axisLength)
    {
      // use 5 intervals
      double gridStepSize = (axisLength / 5);
      if (gridStepSize < 20)
      {
        gridStepSize = (axisLength / 3);
      }
      return gridStepSize;
    }

    /// <summary>
    /// Draws value-axis ticks at the same step as the grid lines. axisLength is first reduced by
    /// offsetToTickArea, and ticks then run from offset + step for as long as they stay below that
    /// reduced length. Example: length 200 and offset 0 give step 40 and ticks at 40, 80, 120 and
    /// 160.
    /// </summary>
    private void DrawTickMarks(List<DrawCommand> commands, DesignAxis axis, double axisLength, double offsetToTickArea, double baseLine)
    {
      if (axis.AxisMajorTickMarks == AxisTickMarksEnum.None)
        return; // nothing to do for no tick marks

      bool vertical = !axis.IsHorizontal;

      Pen gridLinePen = CreateGridLinePen(axis.MajorGridLines);
      gridLinePen?.Freeze();

      // offset along the major axis by the offset amount given
      axisLength -= offsetToTickArea;

      double stepSize = CalculateGridStepSize(axisLength);

      // skip the first step, because the categories have the first tick drawn
      double gridPos = offsetToTickArea + stepSize;
      while (gridPos < axisLength)
      {
        DrawTick(commands, axis.AxisMajorTickMarks, vertical, baseLine, gridPos, gridLinePen);

        gridPos += stepSize;
      }
    }


    /// <summary>
    /// Draws category-boundary ticks: one at the leading edge, one in the middle of each gap
    /// between categories, and one at the trailing edge. It uses the same spacing rules as the
    /// column and pie layouts, so the ticks line up with the drawn items.
    /// </summary>
    private void DrawCategoryTickMarks(List<DrawCommand> commands, DesignAxis axis, double axisLength, double offsetToTickArea, double baseLine)
    {
      if (axis.AxisMajorTickMarks == AxisTickMarksEnum.None)
        return; // nothing to do for no tick marks

      bool vertical = !axis.IsHorizontal;

      int categoryCount = _usesCategories ? _categoryValues.Length : 1;
      DesignPlotStyle plotStyle = _chart.PlotArea.PlotStyle;

      Pen axisLinePen = CreateGridLinePen(axis.MajorGridLines);
      axisLinePen?.Freeze();

      double categorySpaceBefore;
      double categorySpaceAfter;
      double categoryGapBetweenCategories;
      // Line and area points sit on category boundaries rather than in slots, so spacing is zero
      // and the count drops to the number of intervals. Three categories give ticks at 0, W/2 and
      // W; one category gives only the two end ticks.
      if (_type == ChartTypeEnum.Line || _type == ChartTypeEnum.Area)
      {
        categorySpaceBefore = 0;
        categorySpaceAfter = 0;
        categoryGapBetweenCategories = 0;

        categoryCount--;
      }
      else
      {
        double defaultSpacing = (axisLength / categoryCount) * 0.05;
        ResolveChartItemSpacing(plotStyle, defaultSpacing, out categorySpaceBefore, out categorySpaceAfter, out _, out categoryGapBetweenCategories);
      }

      // place the first tick inside the leading space
      double markOffset = Math.Min(categorySpaceBefore / 2, categoryGapBetweenCategories / 2);

      DrawTick(commands, axis.AxisMajorTickMarks, vertical, baseLine, offsetToTickArea + categorySpaceBefore - markOffset, axisLinePen);

      if (categoryCount > 1)
      {
        double categoryWidth = (axisLength - offsetToTickArea - (categorySpaceBefore + categorySpaceAfter) -
                          (categoryGapBetweenCategories * (categoryCount - 1))) / categoryCount;

        // Middle ticks fall at the centre of each gap. With width 3, three categories and default
        // spacing, the category width is 0.9, so the ticks are at 0.05 + 0.9 + 0.05 = 1.0 and then
        // 2.0.
        markOffset = offsetToTickArea + categorySpaceBefore + categoryWidth + (categoryGapBetweenCategories / 2);
        for (int cat = 1; cat < categoryCount; cat++)
        {
          DrawTick(commands, axis.AxisMajorTickMarks, vertical, baseLine, markOffset, axisLinePen);

          markOffset += (categoryWidth + categoryGapBetweenCategories);
        }
      }

      // The last tick mirrors the first, moving from the trailing space toward the end. Example: 3
      // - 0.05 + 0.025 = 2.975.
      markOffset = Math.Min(categorySpaceAfter / 2, categoryGapBetweenCategories / 2);
      DrawTick(commands, axis.AxisMajorTickMarks, vertical, baseLine, axisLength - categorySpaceAfter + markOffset, axisLinePen);
    }


    /// <summary>
    /// Callers pass true for vertical axes, which gives a horizontal tick at y = offset whose x
    /// spans baseLine. False gives a vertical tick at x = offset. Outside reaches left or down,
    /// Inside reaches right or up, and Cross spans both sides. Unknown types draw as Inside.
    /// </summary>
    private static void DrawTick(List<DrawCommand> commands, AxisTickMarksEnum tickMarkType, bool horizontal, double baseLine, double offset, Pen tickPen)
    {
      const double tickSize = 6.0;

      Point c, t;
      switch (tickMarkType)
      {
        case AxisTickMarksEnum.Outside:
          if (horizontal)
          {
            c = new Point(baseLine - tickSize, offset);
            t = new Point(baseLine, offset);
          }
          else
          {
            c = new Point(offset, baseLine);
            t = new Point(offset, baseLine + tickSize);
          }
          break;

        case AxisTickMarksEnum.Cross:
          if (horizontal)
          {
            c = new Point(baseLine - tickSize, offset);
            t = new Point(baseLine + tickSize, offset);
          }
          else
          {
            c = new Point(offset, baseLine - tickSize);
            t = new Point(offset, baseLine + tickSize);
          }
          break;

        case AxisTickMarksEnum.Inside:
        default:
          if (horizontal)
          {
            c = new Point(baseLine, offset);
            t = new Point(baseLine + tickSize, offset);
          }
          else
          {
            c = new Point(offset, baseLine);
            t = new Point(offset, baseLine - tickSize);
          }
          break;
      }

      commands.Add(new LineDrawCommand(tickPen, c, t));
    }


    /// <summary>
    /// True only for an axis under a DesignCategoryAxis on a Bar, Area, Line, Column or Pie chart.
    /// Scatter and Bubble category axes get evenly spaced value ticks.
    /// </summary>
    private bool NeedsCategoryStyleAxis(DesignAxis axis)
    {
      return (axis.DesignParent is DesignCategoryAxis &&
        (_type == ChartTypeEnum.Bar || _type == ChartTypeEnum.Area || _type == ChartTypeEnum.Line ||
        _type == ChartTypeEnum.Column || _type == ChartTypeEnum.Pie));
    }


    /// <summary>
    /// Starts from a black, 1-wide, dotted pen. The colour, width and style are each overridden
    /// only when their expression is a constant that parses; anything that fails to parse keeps its
    /// default.
    /// </summary>
    private static Pen CreateGridLinePen(DesignChartGridLines gridLines)
    {
      Color color = Colors.Black;
      double lineWidth = 1;
      BorderStyleEnum lineStyle = BorderStyleEnum.Dotted;

      if (gridLines.ChartGridLinesColor.IsConstantExpression())
      {
        string colorValue = gridLines.ChartGridLinesColor.GetConstantSymbol();
        if (!string.IsNullOrEmpty(colorValue))
        {
          try
          {
            // ColorTranslator.FromHtml reads HTML colour text such as "#RRGGBB" or a colour name.
            // A value it rejects throws, and the catch keeps black.
            System.Drawing.Color c = ColorTranslator.FromHtml(colorValue);
            color = Color.FromArgb(c.A, c.R, c.G, c.B);
          }
          catch (Exception) { /* not much to do if we can't party on the value */}
        }
      }

      if (gridLines.ChartGridLinesWidth.IsConstantExpression())
      {
        double width;
        string widthValue = gridLines.ChartGridLinesWidth.GetConstantSymbol();
        // The width text is evaluated as a size in inches, and a failed evaluation keeps the
        // default of 1.
        if (!string.IsNullOrEmpty(widthValue) && RSize.TryEvaluate(widthValue, RSizeUnit.Inches, out width))
        {
          lineWidth = width;
        }
      }

      if (gridLines.ChartGridLinesLineStyle.IsConstantExpression())
      {
        string styleValue = gridLines.ChartGridLinesLineStyle.GetConstantSymbol();
        if (!string.IsNullOrEmpty(styleValue))
        {
          try
          {
            // Enum.Parse is case-sensitive here, and an unknown name keeps Dotted.
            lineStyle = (BorderStyleEnum)Enum.Parse(typeof(BorderStyleEnum), styleValue);
          }
          catch (Exception) { /* not much to do if we can't party on the value */}
        }
      }

      return PageDrawingHelper.FindPen(color, lineWidth, lineStyle);
    }


    /// <summary>
    /// Returns null, meaning no border, when there is no plot style or its border style is None.
    /// Otherwise it builds a pen from the plot style's constant border colour and width, with
    /// defaults of black and 0.5.
    /// </summary>
    private static Pen CreateChartItemBorderLinePen(DesignPlotStyle plotStyle)
    {
      if (plotStyle == null)
        return null;

      BorderStyleEnum borderStyle = BorderStyleEnum.Dotted;
      if (plotStyle.ChartItemBorderLineStyle.IsConstantExpression())
      {
        // try to resolve a style name, then determine if it's None, in which case you get NO border
        if (Enum.TryParse(plotStyle.ChartItemBorderLineStyle.GetConstantSymbol(), true, out borderStyle))
        {
          if (borderStyle == BorderStyleEnum.None)
            return null;
        }
      }

      Color color = Colors.Black;
      if (plotStyle.ChartItemBorderColour.IsConstantExpression())
      {
        string colorValue = plotStyle.ChartItemBorderColour.GetConstantSymbol();
        if (!string.IsNullOrEmpty(colorValue))
        {
          try
          {
            System.Drawing.Color c = ColorTranslator.FromHtml(colorValue);
            color = Color.FromArgb(c.A, c.R, c.G, c.B);
          }
          catch (Exception) { /* not much to do if we can't party on the value */}
        }
      }

      double lineWidth = 0.5;
      if (plotStyle.ChartItemBorderWidth.IsConstantExpression())
      {
        double width;
        string widthValue = plotStyle.ChartItemBorderWidth.GetConstantSymbol();
        if (!string.IsNullOrEmpty(widthValue) && RSize.TryEvaluate(widthValue, RSizeUnit.Inches, out width))
        {
          lineWidth = width;
        }
      }

      return PageDrawingHelper.FindPen(color, lineWidth, borderStyle);
    }


    /// <summary>
    /// Each spacing set on the plot style is converted from points to inches. Unset values come
    /// from defaultSpacing: before and after equal it, the inter-series gap is half of it and the
    /// inter-category gap is double it. Example: 0.05 gives 0.05, 0.05, 0.025 and 0.1.
    /// </summary>
    private static void ResolveChartItemSpacing(DesignPlotStyle plotStyle, double defaultSpacing, out double spaceBefore, out double spaceAfter, out double interSeriesGap, out double interCategoryGap)
    {
      if (plotStyle.ChartItemSpaceBefore != null)
      {
        spaceBefore = RSize.ConvertDouble(plotStyle.ChartItemSpaceBefore.Points, RSizeUnit.Points, RSizeUnit.Inches);
      }
      else
      {
        spaceBefore = defaultSpacing;
      }

      if (plotStyle.ChartItemSpaceAfter != null)
      {
        spaceAfter = RSize.ConvertDouble(plotStyle.ChartItemSpaceAfter.Points, RSizeUnit.Points, RSizeUnit.Inches);
      }
      else
      {
        spaceAfter = defaultSpacing;
      }

      if (plotStyle.ChartItemInterSeriesGap != null)
      {
        interSeriesGap = RSize.ConvertDouble(plotStyle.ChartItemInterSeriesGap.Points, RSizeUnit.Points, RSizeUnit.Inches);
      }
      else
      {
        interSeriesGap = defaultSpacing / 2;
      }

      if (plotStyle.ChartItemInterCategoryGap != null)
      {
        interCategoryGap = RSize.ConvertDouble(plotStyle.ChartItemInterCategoryGap.Points, RSizeUnit.Points, RSizeUnit.Inches);
      }
      else
      {
        interCategoryGap = defaultSpacing * 2;
      }
    }


    /// <summary>
    /// Replays commands onto the context, shifted by (dx, dy). An empty list draws nothing, and a
    /// zero offset skips the transform. The Pop runs only when a transform was pushed, which keeps
    /// the push/pop pairs balanced.
    /// </summary>
    private void DrawTranslatedCommands(DrawingContext context, List<DrawCommand> commands, double dx, double dy)
    {
      if (commands.Count > 0)
      {
        bool haveTranslation = (dx != 0) || (dy != 0);
        if (haveTranslation)
        {
          TranslateTransform tx = new TranslateTransform(dx, dy);
          context.PushTransform(tx);
        }

        foreach (DrawCommand cmd in commands)
        {
          cmd?.Draw(context);
        }

        if (haveTranslation)
          context.Pop();
      }
    }


    /// <summary>
    /// Wraps the index round the palette, so a two-brush palette gives index 2 the first brush.
    /// Gray is used when there is no palette.
    /// </summary>
    private Brush GetPaletteBrush(int index)
    {
      if (_palette == null)
        return Brushes.Gray;

      return _palette[index % _palette.Length];
    }
  }
}
