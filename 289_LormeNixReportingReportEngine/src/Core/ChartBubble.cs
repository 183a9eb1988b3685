using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Draws scatter and bubble charts: each data row of a series is a point at its first value
    /// across and its second value up; a bubble's size follows its third value, the largest
    /// bubble being a tenth of the plot's smaller side. The Line and SmoothLine subtypes join
    /// the points of a series in the order of their first value.
    /// </summary>
    internal class ChartBubble : ChartBase
    {
        private const float MarkerSize = 6;
        private const float AxisGap = 4;

        internal ChartBubble(Report report, Row row, Chart chartItem, MatrixCellEntry[,] matrixData, Expression showTooltips, Expression showTooltipsX, Expression toolTipYFormat, Expression toolTipXFormat)
            : base(report, row, chartItem, matrixData, showTooltips, showTooltipsX, toolTipYFormat, toolTipXFormat)
        {
        }

        internal override void Draw(Report report)
        {
            DrawChartStyle(report);
            Axis xAxis = ChartDefn.CategoryAxis == null ? null : ChartDefn.CategoryAxis.Axis;
            Axis yAxis = ChartDefn.ValueAxis == null ? null : ChartDefn.ValueAxis.Axis;

            ResolvedText title = ResolveTitleText(report, ChartDefn.Title, _layout.Width);
            if (title.HasText)
            {
                DrawResolvedText(title, new RectangleF(0, 0, _layout.Width, title.TextExtents.Height), 0);
                _topTextOverflowHeight = title.TextExtents.Height;
            }
            RectangleF legend = DrawLegend(report, true, true);

            Range(report, 0, xAxis, out double xMax, out double xMin);
            Range(report, 1, yAxis, out double yMax, out double yMin);
            SizeF yText = yAxis == null ? SizeF.Empty : GetValueAxisTextSize(report, ChartRow, yAxis, yMin, yMax);
            SizeF xText = xAxis == null ? SizeF.Empty : GetValueAxisTextSize(report, ChartRow, xAxis, xMin, xMax);
            _leftTextOverflowWidth = Math.Max(yText.Width + GetTickLength(yAxis) + AxisGap, xText.Width / 2);
            _rightTextOverflowWidth = xText.Width / 2 + AxisGap;
            _bottomTextOverflowHeight = xText.Height + GetTickLength(xAxis) + AxisGap;
            _topTextOverflowHeight = Math.Max(_topTextOverflowHeight, yText.Height / 2);
            AdjustMargins(legend, report);

            RectangleF plot = _layout.PlotArea;
            DrawPlotAreaStyle(report, plot);
            DrawAxis(report, yAxis, plot, yMin, yMax, true);
            DrawAxis(report, xAxis, plot, xMin, xMax, false);
            DrawPoints(report, plot, xMin, xMax, yMin, yMax);
            DrawLegend(report, true, false);
        }

        /// <summary>
        /// The range of one of the values (0 across, 1 up) over every data row, from the axis's
        /// own bounds where it has them, and never empty.
        /// </summary>
        private void Range(Report report, int xyb, Axis axis, out double max, out double min)
        {
            GetMaxMinDataValue(report, out max, out min, xyb, 1);
            if (max == double.MinValue || min == double.MaxValue)
            {
                max = 1;
                min = 0;
            }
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
            {
                max = min + 1;
                min -= 1;
            }
        }

        private static float Scale(double value, double min, double max, float from, float length)
        {
            double clamped = Math.Max(min, Math.Min(max, value));
            return (float)(from + (clamped - min) / (max - min) * length);
        }

        /// <summary>
        /// A value axis, up the left (vertical) or along the bottom: its line, ticks, labels and
        /// grid lines.
        /// </summary>
        private void DrawAxis(Report report, Axis axis, RectangleF plot, double min, double max, bool vertical)
        {
            StyleInfo axisStyle = ResolveLineStyle(axis == null ? null : axis.Style, report, ChartRow, false);
            if (vertical)
                AddLine(new PointF(plot.Left, plot.Top), new PointF(plot.Left, plot.Bottom), axisStyle);
            else
                AddLine(new PointF(plot.Left, plot.Bottom), new PointF(plot.Right, plot.Bottom), axisStyle);
            if (axis == null)
                return;
            SetIncrementAndInterval(report, axis, min, max, out double increment, out int interval);
            if (interval <= 0 || increment <= 0)
            {
                interval = 1;
                increment = max - min;
            }
            SizeF textSize = GetValueAxisTextSize(report, ChartRow, axis, min, max);
            float tick = GetTickLength(axis);
            StyleInfo gridStyle = ResolveGridLineStyle(report, axis.MajorGridLines);
            for (int i = 0; i <= interval; i++)
            {
                double value = min + i * increment;
                if (vertical)
                {
                    float y = plot.Bottom - Scale(value, min, max, 0, plot.Height);
                    if (axis.MajorGridLines != null && axis.MajorGridLines.ShowGridLines && i > 0)
                        AddLine(new PointF(plot.Left, y), new PointF(plot.Right, y), gridStyle);
                    if (!axis.Visible)
                        continue;
                    if (axis.MajorTickMarks != AxisTickMarksEnum.None)
                        AddLine(new PointF(plot.Left - tick, y), new PointF(plot.Left, y), axisStyle);
                    AddText(new RectangleF(plot.Left - tick - AxisGap - textSize.Width, y - textSize.Height / 2, textSize.Width, textSize.Height), axis.Style, report, ChartRow, value, TypeCode.Double, axis.TextRotation);
                }
                else
                {
                    float x = Scale(value, min, max, plot.Left, plot.Width);
                    if (axis.MajorGridLines != null && axis.MajorGridLines.ShowGridLines && i > 0)
                        AddLine(new PointF(x, plot.Top), new PointF(x, plot.Bottom), gridStyle);
                    if (!axis.Visible)
                        continue;
                    if (axis.MajorTickMarks != AxisTickMarksEnum.None)
                        AddLine(new PointF(x, plot.Bottom), new PointF(x, plot.Bottom + tick), axisStyle);
                    AddText(new RectangleF(x - textSize.Width / 2, plot.Bottom + tick + AxisGap / 2, textSize.Width, textSize.Height), axis.Style, report, ChartRow, value, TypeCode.Double, axis.TextRotation);
                }
            }
        }

        /// <summary>
        /// The points of every series: a marker (or bubble) at each data row of its cells, joined
        /// by a line for the Line and SmoothLine subtypes.
        /// </summary>
        private void DrawPoints(Report report, RectangleF plot, double xMin, double xMax, double yMin, double yMax)
        {
            bool bubble = ChartDefn.Type == ChartTypeEnum.Bubble;
            double sizeMax = 0;
            if (bubble)
            {
                GetMaxMinDataValue(report, out double maxSize, out double _, 2, 1);
                sizeMax = maxSize == double.MinValue ? 0 : Math.Abs(maxSize);
            }
            float largest = Math.Min(plot.Width, plot.Height) / 10;
            for (int c = 1; c <= SeriesCount; c++)
            {
                StyleInfo fill = GetSeriesFillStyle(report, 1, c);
                var points = new List<KeyValuePair<double, PointF>>();
                bool markers = ShowMarkers(report, ChartRow, c, 1);
                for (int r = 1; r <= CategoryCount; r++)
                {
                    double[] xs = GetDataValues(report, r, c, 0);
                    double[] ys = GetDataValues(report, r, c, 1);
                    double[] sizes = bubble ? GetDataValues(report, r, c, 2) : null;
                    if (xs == null || ys == null)
                        continue;
                    int before = points.Count;
                    for (int i = 0; i < xs.Length && i < ys.Length; i++)
                    {
                        if (double.IsNaN(xs[i]) || double.IsNaN(ys[i]))
                            continue;
                        PointF point = new PointF(Scale(xs[i], xMin, xMax, plot.Left, plot.Width), plot.Bottom - Scale(ys[i], yMin, yMax, 0, plot.Height));
                        points.Add(new KeyValuePair<double, PointF>(xs[i], point));
                        if (bubble)
                        {
                            double size = sizes == null || i >= sizes.Length || double.IsNaN(sizes[i]) ? 0 : Math.Abs(sizes[i]);
                            float diameter = sizeMax == 0 ? MarkerSize : Math.Max(2, (float)(Math.Sqrt(size / sizeMax) * largest));
                            AddEllipse(new RectangleF(point.X - diameter / 2, point.Y - diameter / 2, diameter, diameter), fill);
                        }
                        else if (markers)
                        {
                            DrawLegendMarker(fill, SeriesMarkers[c - 1], point.X - MarkerSize / 2, point.Y - MarkerSize / 2, MarkerSize);
                        }
                    }
                    if (points.Count > before)
                        DrawDataLabelAtPoint(report, r, c, points[points.Count - 1].Value, SafeDataLabelOffset() + MarkerSize / 2, SafeDataLabelRotation(), SafeDataLabelPosition(), DataLabelPositionEnum.Top);
                }
                if (points.Count > 1 && (_chartSubType == ChartSubTypeEnum.Line || _chartSubType == ChartSubTypeEnum.SmoothLine))
                {
                    PointF[] line = points.OrderBy(p => p.Key).Select(p => p.Value).ToArray();
                    StyleInfo lineStyle = CreateDefaultLineStyle();
                    SetStyleBorder(lineStyle, BorderStyleEnum.Solid, 1, fill.BackgroundColor.IsEmpty ? Color.Black : fill.BackgroundColor);
                    if (_chartSubType == ChartSubTypeEnum.SmoothLine && line.Length > 2)
                        AddCurve(line, lineStyle);
                    else
                    {
                        for (int i = 1; i < line.Length; i++)
                            AddLine(line[i - 1], line[i], lineStyle);
                    }
                }
            }
        }
    }
}
