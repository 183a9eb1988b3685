using System;
using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Draws charts whose categories run along the bottom and whose values go up: a column for
    /// each series in each category (side by side, stacked, or stacked to 100 percent), or a
    /// line (Line charts, and series whose PlotType is Line), or a filled area (Area charts).
    /// Series bound to the right axis are scaled to a value axis of their own on the right.
    /// </summary>
    internal class ChartColumn : ChartBase
    {
        private const float MarkerSize = 6;
        private const float AxisGap = 4;

        internal ChartColumn(Report report, Row row, Chart chartItem, MatrixCellEntry[,] matrixData, Expression showTooltips, Expression showTooltipsX, Expression toolTipYFormat, Expression toolTipXFormat)
            : base(report, row, chartItem, matrixData, showTooltips, showTooltipsX, toolTipYFormat, toolTipXFormat)
        {
        }

        protected override ResolvedSpacing GetResolvedSpacing()
        {
            return SafeResolveSpacing(5, 0, 10);
        }

        internal override void Draw(Report report)
        {
            CalculateValues(report);
            DrawChartStyle(report);

            Axis valueAxis = ChartDefn.ValueAxis == null ? null : ChartDefn.ValueAxis.Axis;
            Axis categoryAxis = ChartDefn.CategoryAxis == null ? null : ChartDefn.CategoryAxis.Axis;

            // Title across the top.
            ResolvedText title = ResolveTitleText(report, ChartDefn.Title, _layout.Width);
            if (title.HasText)
            {
                DrawResolvedText(title, new RectangleF(0, 0, _layout.Width, title.TextExtents.Height), 0);
                _topTextOverflowHeight = title.TextExtents.Height;
            }
            RectangleF legend = DrawLegend(report, false, true);

            // Value ranges of the left and (when used) the right axis.
            bool rightAxis = ShowRightYAxis(report);
            Range(report, 1, valueAxis, out double max, out double min);
            double rightMax = 0, rightMin = 0;
            if (rightAxis)
                Range(report, 2, valueAxis, out rightMax, out rightMin);

            SizeF valueText = valueAxis == null ? SizeF.Empty : GetValueAxisTextSize(report, ChartRow, valueAxis, min, max);
            SizeF rightText = rightAxis && valueAxis != null ? GetValueAxisTextSize(report, ChartRow, valueAxis, rightMin, rightMax) : SizeF.Empty;
            float categoryTextHeight = 0;
            for (int r = 1; r <= CategoryCount; r++)
                categoryTextHeight = Math.Max(categoryTextHeight, DrawCategoryTitleMeasure(report, CategoryText(report, r), categoryAxis == null ? null : categoryAxis.Style).Height);
            if (categoryAxis != null && !categoryAxis.Visible)
                categoryTextHeight = 0;

            _leftTextOverflowWidth = valueText.Width + GetTickLength(valueAxis) + AxisGap;
            _rightTextOverflowWidth = rightText.Width + (rightAxis ? GetTickLength(valueAxis) + AxisGap : AxisGap);
            _bottomTextOverflowHeight = categoryTextHeight + GetTickLength(categoryAxis) + AxisGap;
            _topTextOverflowHeight = Math.Max(_topTextOverflowHeight, valueText.Height / 2);
            AdjustMargins(legend, report);

            RectangleF plot = _layout.PlotArea;
            DrawPlotAreaStyle(report, plot);
            DrawValueAxis(report, valueAxis, plot, min, max, plot.Left, true);
            if (rightAxis)
                DrawValueAxis(report, valueAxis, plot, rightMin, rightMax, plot.Right, false);
            DrawCategoryAxis(report, categoryAxis, plot, categoryTextHeight);
            DrawSeries(report, plot, min, max, rightMin, rightMax);
            DrawLegend(report, ChartDefn.Type == ChartTypeEnum.Line, false);
        }

        /// <summary>
        /// The range of the values on one axis (1 left, 2 right), from the axis's own bounds
        /// where it has them, widened to include 0 and never empty.
        /// </summary>
        private void Range(Report report, int whichAxis, Axis axis, out double max, out double min)
        {
            if (whichAxis == 1)
            {
                max = 0;
                min = 0;
                GetValueMaxMin(report, ref max, ref min, 0);
            }
            else
            {
                GetMaxMinDataValue(report, out max, out min, 0, 2);
                if (max == double.MinValue)
                {
                    max = 1;
                    min = 0;
                }
            }
            if (_chartSubType == ChartSubTypeEnum.PercentStacked)
            {
                max = 100;
                min = 0;
            }
            min = Math.Min(min, 0);
            max = Math.Max(max, 0);
            if (axis != null)
            {
                double axisMax = axis.MaxEval(report, ChartRow);
                double axisMin = axis.MinEval(report, ChartRow);
                if (axisMax != Axis.NotSet)
                    max = axisMax;
                if (axisMin != Axis.NotSet)
                    min = axisMin;
            }
            if (max <= min)
                max = min + 1;
        }

        private string CategoryText(Report report, int row)
        {
            object value = GetCategoryValue(report, row, out TypeCode type);
            return Style.GetFormatedString(report, ChartDefn.CategoryAxis == null || ChartDefn.CategoryAxis.Axis == null ? null : ChartDefn.CategoryAxis.Axis.Style, ChartRow, value, type);
        }

        private static float ValueToY(RectangleF plot, double value, double min, double max)
        {
            double clamped = Math.Max(min, Math.Min(max, value));
            return (float)(plot.Bottom - (clamped - min) / (max - min) * plot.Height);
        }

        /// <summary>
        /// The value axis along one side of the plot: its line, tick marks, labels and, for the
        /// left axis, the major grid lines across the plot.
        /// </summary>
        private void DrawValueAxis(Report report, Axis axis, RectangleF plot, double min, double max, float x, bool left)
        {
            if (axis == null)
                return;
            SetIncrementAndInterval(report, axis, min, max, out double increment, out int interval);
            if (interval <= 0 || increment <= 0)
            {
                interval = 1;
                increment = max - min;
            }
            StyleInfo gridStyle = ResolveGridLineStyle(report, axis.MajorGridLines);
            StyleInfo axisStyle = ResolveLineStyle(axis.Style, report, ChartRow, false);
            SizeF textSize = GetValueAxisTextSize(report, ChartRow, axis, min, max);
            float tick = GetTickLength(axis);
            for (int i = 0; i <= interval; i++)
            {
                double value = min + i * increment;
                float y = ValueToY(plot, value, min, max);
                if (left && axis.MajorGridLines != null && axis.MajorGridLines.ShowGridLines && i > 0)
                    AddLine(new PointF(plot.Left, y), new PointF(plot.Right, y), gridStyle);
                if (!axis.Visible)
                    continue;
                if (axis.MajorTickMarks != AxisTickMarksEnum.None)
                {
                    float outward = axis.MajorTickMarks == AxisTickMarksEnum.Inside ? 0 : tick;
                    float inward = axis.MajorTickMarks == AxisTickMarksEnum.Outside ? 0 : AxisTickMarkMajorLen;
                    AddLine(new PointF(left ? x - outward : x - inward, y), new PointF(left ? x + inward : x + outward, y), axisStyle);
                }
                RectangleF labelBox = left
                    ? new RectangleF(x - tick - AxisGap - textSize.Width, y - textSize.Height / 2, textSize.Width, textSize.Height)
                    : new RectangleF(x + tick + AxisGap, y - textSize.Height / 2, textSize.Width, textSize.Height);
                AddText(labelBox, axis.Style, report, ChartRow, value, TypeCode.Double, axis.TextRotation);
            }
            if (axis.Visible)
                AddLine(new PointF(x, plot.Top), new PointF(x, plot.Bottom), axisStyle);
        }

        /// <summary>
        /// The category axis along the bottom of the plot: its line and a label under each
        /// category's slot.
        /// </summary>
        private void DrawCategoryAxis(Report report, Axis axis, RectangleF plot, float textHeight)
        {
            StyleInfo axisStyle = ResolveLineStyle(axis == null ? null : axis.Style, report, ChartRow, false);
            AddLine(new PointF(plot.Left, plot.Bottom), new PointF(plot.Right, plot.Bottom), axisStyle);
            if (axis == null || !axis.Visible || CategoryCount == 0)
                return;
            float slot = plot.Width / CategoryCount;
            float tick = GetTickLength(axis);
            for (int r = 1; r <= CategoryCount; r++)
            {
                float left = plot.Left + (r - 1) * slot;
                if (axis.MajorGridLines != null && axis.MajorGridLines.ShowGridLines && r > 1)
                    AddLine(new PointF(left, plot.Top), new PointF(left, plot.Bottom), ResolveGridLineStyle(report, axis.MajorGridLines));
                DrawCategoryLabel(report, CategoryText(report, r), axis.Style, new RectangleF(left, plot.Bottom + tick + AxisGap / 2, slot, textHeight));
            }
        }

        private bool IsLineSeries(Report report, int series)
        {
            return ChartDefn.Type == ChartTypeEnum.Line || string.Equals(GetPlotType(report, series, 1), "Line", StringComparison.OrdinalIgnoreCase);
        }

        private bool IsRightSeries(Report report, int series)
        {
            return string.Equals(GetYAxis(report, series, 1), "Right", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The series: columns first (side by side within the category slot, or stacked), then
        /// the lines and areas over them, each point with its data label.
        /// </summary>
        private void DrawSeries(Report report, RectangleF plot, double min, double max, double rightMin, double rightMax)
        {
            int categories = CategoryCount;
            int series = SeriesCount;
            if (categories == 0 || series == 0)
                return;
            ResolvedSpacing spacing = GetResolvedSpacing();
            float slot = plot.Width / categories;
            bool stacked = _chartSubType == ChartSubTypeEnum.Stacked || _chartSubType == ChartSubTypeEnum.PercentStacked;
            bool percent = _chartSubType == ChartSubTypeEnum.PercentStacked;
            List<int> columnSeries = new List<int>();
            for (int c = 1; c <= series; c++)
            {
                if (ChartDefn.Type == ChartTypeEnum.Column && !IsLineSeries(report, c))
                    columnSeries.Add(c);
            }

            int rotation = SafeDataLabelRotation();
            float labelOffset = SafeDataLabelOffset();
            DataLabelPositionEnum labelPosition = SafeDataLabelPosition();
            for (int r = 1; r <= categories; r++)
            {
                float slotLeft = plot.Left + (r - 1) * slot + Math.Min(spacing.InterCategoryGap / 2, slot / 4);
                float slotWidth = Math.Max(1, slot - Math.Min(spacing.InterCategoryGap, slot / 2));
                double total = 0;
                for (int c = 1; c <= series; c++)
                    total += Math.Abs(Value(report, r, c));
                double stackBase = 0;
                int bars = stacked ? 1 : Math.Max(1, columnSeries.Count);
                float barWidth = (slotWidth - spacing.InterSeriesGap * (bars - 1)) / bars;
                for (int i = 0; i < columnSeries.Count; i++)
                {
                    int c = columnSeries[i];
                    double value = Value(report, r, c);
                    if (percent)
                        value = total == 0 ? 0 : value / total * 100;
                    bool right = IsRightSeries(report, c);
                    double axisMin = right ? rightMin : min;
                    double axisMax = right ? rightMax : max;
                    double from = stacked ? stackBase : 0;
                    double to = from + value;
                    if (stacked)
                        stackBase = to;
                    float x = stacked ? slotLeft : slotLeft + i * (barWidth + spacing.InterSeriesGap);
                    float y1 = ValueToY(plot, Math.Max(from, to), axisMin, axisMax);
                    float y2 = ValueToY(plot, Math.Min(from, to), axisMin, axisMax);
                    RectangleF bar = new RectangleF(x, y1, stacked ? slotWidth : barWidth, Math.Max(0, y2 - y1));
                    AddRectangle(bar, GetSeriesFillStyle(report, r, c));
                    DrawDataLabelAtPoint(report, r, c, new PointF(bar.Left + bar.Width / 2, value >= 0 ? bar.Top : bar.Bottom), labelOffset, rotation, labelPosition, DataLabelPositionEnum.Top);
                }
            }

            for (int c = 1; c <= series; c++)
            {
                if (columnSeries.Contains(c))
                    continue;
                bool right = IsRightSeries(report, c);
                double axisMin = right ? rightMin : min;
                double axisMax = right ? rightMax : max;
                PointF[] points = new PointF[categories];
                for (int r = 1; r <= categories; r++)
                {
                    double value = Value(report, r, c);
                    points[r - 1] = new PointF(plot.Left + (r - 0.5f) * slot, ValueToY(plot, value, axisMin, axisMax));
                }
                StyleInfo fill = GetSeriesFillStyle(report, 1, c);
                if (ChartDefn.Type == ChartTypeEnum.Area)
                {
                    PointF[] area = new PointF[categories + 2];
                    Array.Copy(points, area, categories);
                    area[categories] = new PointF(points[categories - 1].X, ValueToY(plot, Math.Max(axisMin, 0), axisMin, axisMax));
                    area[categories + 1] = new PointF(points[0].X, area[categories].Y);
                    AddPolygon(area, fill);
                }
                StyleInfo line = CreateDefaultLineStyle();
                SetStyleBorder(line, BorderStyleEnum.Solid, LineWidth(report, c), fill.BackgroundColor.IsEmpty ? Color.Black : fill.BackgroundColor);
                if (_chartSubType == ChartSubTypeEnum.Smooth && points.Length > 2)
                    AddCurve(points, line);
                else
                {
                    for (int i = 1; i < points.Length; i++)
                        AddLine(points[i - 1], points[i], line);
                }
                bool markers = ShowMarkers(report, ChartRow, c, 1);
                for (int r = 1; r <= categories; r++)
                {
                    PointF point = points[r - 1];
                    if (markers)
                        DrawLegendMarker(fill, SeriesMarkers[c - 1], point.X - MarkerSize / 2, point.Y - MarkerSize / 2, MarkerSize);
                    DrawDataLabelAtPoint(report, r, c, point, labelOffset + MarkerSize / 2, rotation, labelPosition, DataLabelPositionEnum.Top);
                }
            }
        }

        private double Value(Report report, int row, int column)
        {
            double value = GetDataValue(report, row, column);
            return double.IsNaN(value) || value == double.MinValue ? 0 : value;
        }

        /// <summary>
        /// The width of a series line from its LineSize: Small 1, Regular 2, Large 3, Extra
        /// Large 4 points.
        /// </summary>
        private float LineWidth(Report report, int series)
        {
            switch (GetLineSize(report, series, 1).Replace(" ", string.Empty).ToUpperInvariant())
            {
                case "SMALL": return 1;
                case "LARGE": return 3;
                case "EXTRALARGE": return 4;
                default: return 2;
            }
        }
    }
}
