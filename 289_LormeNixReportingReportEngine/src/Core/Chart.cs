using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Chart. Its data is laid out as a matrix (the ChartMatrix) built from its definition:
    /// the categories go down the rows and the series across the columns, with a ChartExpression
    /// in every cell holding the data point's values (and in the headers the labels). Column,
    /// line and area charts are drawn by ChartColumn, scatter and bubble charts by ChartBubble.
    /// </summary>
    [Serializable]
    public class Chart : DataRegion
    {
        private const string CellsCacheName = "chartcells";
        private const string EntryCacheName = "chartentry";

        private ChartTypeEnum _type = ChartTypeEnum.Column;
        private Expression _subtype;
        private Expression _palette;
        private Legend _legend;
        private Title _title;
        private CategoryAxis _categoryAxis;
        private ValueAxis _valueAxis;
        private PlotArea _plotArea;
        private CustomColours _customColours;
        internal Expression _showTooltips;
        internal Expression _showTooltipsX;
        private Expression _tooltipXFormat;
        private Expression _tooltipYFormat;
        private Matrix _chartMatrix;
        private int _dataValueCount;
        private SeriesGroupings _seriesGroupings;
        private CategoryGroupings _categoryGroupings;
        private ChartData _chartData;
        private int _pointWidth;
        private ChartElementOutputEnum _chartElementOutput = ChartElementOutputEnum.Output;

        internal Chart(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
            XmlNode seriesGroupings = null;
            XmlNode categoryGroupings = null;
            XmlNode chartData = null;
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.LocalName)
                {
                    case "Type":
                        _type = ChartEnum.Parse(this, xNode, ChartTypeEnum.Column, "RDLEngine_Chart_TypeNotSupported");
                        break;
                    case "Subtype":
                        _subtype = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "Palette":
                        _palette = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "SeriesGroupings":
                        seriesGroupings = xNode;
                        _seriesGroupings = new SeriesGroupings(reportDefinition, this, xNode);
                        break;
                    case "CategoryGroupings":
                        categoryGroupings = xNode;
                        _categoryGroupings = new CategoryGroupings(reportDefinition, this, xNode);
                        break;
                    case "ChartData":
                        chartData = xNode;
                        _chartData = new ChartData(reportDefinition, this, xNode);
                        break;
                    case "Legend":
                        _legend = new Legend(reportDefinition, this, xNode);
                        break;
                    case "Title":
                        _title = new Title(reportDefinition, this, xNode);
                        break;
                    case "CategoryAxis":
                        _categoryAxis = new CategoryAxis(reportDefinition, this, xNode);
                        break;
                    case "ValueAxis":
                        _valueAxis = new ValueAxis(reportDefinition, this, xNode);
                        break;
                    case "PlotArea":
                        _plotArea = new PlotArea(reportDefinition, this, xNode);
                        break;
                    case "CustomColours":
                        _customColours = new CustomColours(reportDefinition, this, xNode);
                        break;
                    case "Tooltip":
                        _showTooltips = new Expression(reportDefinition, this, xNode, ExpressionType.Boolean);
                        break;
                    case "TooltipX":
                        _showTooltipsX = new Expression(reportDefinition, this, xNode, ExpressionType.Boolean);
                        break;
                    case "TooltipXFormat":
                        _tooltipXFormat = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "TooltipYFormat":
                        _tooltipYFormat = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "PointWidth":
                        _pointWidth = XmlUtil.Integer(xNode.InnerText);
                        break;
                    case "ChartElementOutput":
                        _chartElementOutput = ChartEnum.Parse(this, xNode, ChartElementOutputEnum.Output, "RDLEngine_Chart_UnknownElement");
                        break;
                    case "ThreeDProperties":
                        break;
                    default:
                        if (!DataRegionElement(xNode))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Chart_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (chartData == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_ChartData_RequiredElement"));

            _subtype = _subtype ?? new Expression(reportDefinition, this, "Plain", ExpressionType.String);
            _palette = _palette ?? new Expression(reportDefinition, this, "Default", ExpressionType.String);
            _showTooltips = _showTooltips ?? new Expression(reportDefinition, this, "False", ExpressionType.Boolean);
            _showTooltipsX = _showTooltipsX ?? new Expression(reportDefinition, this, "False", ExpressionType.Boolean);
            _tooltipXFormat = _tooltipXFormat ?? new Expression(reportDefinition, this, string.Empty, ExpressionType.String);
            _tooltipYFormat = _tooltipYFormat ?? new Expression(reportDefinition, this, string.Empty, ExpressionType.String);

            _chartMatrix = new Matrix(reportDefinition, this, BuildMatrixNode(seriesGroupings, categoryGroupings, chartData));
            if (_type == ChartTypeEnum.Scatter && _dataValueCount < 2)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Chart_ScatterChartRequirement"));
            if (_type == ChartTypeEnum.Bubble && _dataValueCount < 3)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Chart_BubbleChartRequirement"));
            DataRegionFinish();
        }

        #region Building the chart matrix
        private static IEnumerable<XmlNode> Elements(XmlNode node, string name)
        {
            if (node == null)
                return Enumerable.Empty<XmlNode>();
            return node.ChildNodes.Cast<XmlNode>().Where(n => n.NodeType == XmlNodeType.Element && n.Name == name);
        }

        private static XmlNode Element(XmlNode node, string name)
        {
            return Elements(node, name).FirstOrDefault();
        }

        private static XmlElement AddElement(XmlNode parent, string name, string innerXml = null)
        {
            XmlElement element = parent.OwnerDocument.CreateElement(name);
            if (innerXml != null)
                element.InnerXml = innerXml;
            parent.AppendChild(element);
            return element;
        }

        private static void CopyElement(XmlNode target, XmlNode source)
        {
            if (source != null)
                target.AppendChild(target.OwnerDocument.ImportNode(source, true));
        }

        /// <summary>
        /// A header ChartExpression holding a label, and a colour when there is one.
        /// </summary>
        private static void AddHeader(XmlNode parent, XmlNode label, XmlNode colour)
        {
            XmlElement items = AddElement(parent, "ReportItems");
            XmlElement expression = AddElement(items, "ChartExpression");
            AddElement(expression, "Value", label == null ? string.Empty : label.InnerXml);
            if (colour != null)
                AddElement(expression, "Colour", colour.InnerXml);
        }

        /// <summary>
        /// The Color of the chart series at the index, when there is one (the series of the
        /// column side only).
        /// </summary>
        private static XmlNode SeriesColour(List<XmlNode> series, int index)
        {
            return series == null || index >= series.Count ? null : Element(series[index], "Color");
        }

        /// <summary>
        /// The levels of one side: a dynamic level (series or categories) becomes a dynamic
        /// column or row level, a static one a static level; without any, one static member
        /// with an empty label.
        /// </summary>
        private static void AddLevels(XmlElement groupings, XmlNode chartGroupings, bool columns, List<XmlNode> series)
        {
            string grouping = columns ? "SeriesGrouping" : "CategoryGrouping";
            string dynamicName = columns ? "DynamicSeries" : "DynamicCategories";
            string staticName = columns ? "StaticSeries" : "StaticCategories";
            List<XmlNode> levels = Elements(chartGroupings, grouping).ToList();
            if (levels.Count == 0)
            {
                XmlElement level = AddElement(groupings, columns ? "ColumnGrouping" : "RowGrouping");
                AddElement(level, columns ? "Height" : "Width", "0pt");
                XmlElement members = AddElement(level, columns ? "StaticColumns" : "StaticRows");
                AddHeader(AddElement(members, columns ? "StaticColumn" : "StaticRow"), null, SeriesColour(series, 0));
                return;
            }
            foreach (XmlNode chartLevel in levels)
            {
                XmlElement level = AddElement(groupings, columns ? "ColumnGrouping" : "RowGrouping");
                AddElement(level, columns ? "Height" : "Width", "0pt");
                XmlNode dynamic = Element(chartLevel, dynamicName);
                if (dynamic != null)
                {
                    XmlElement members = AddElement(level, columns ? "DynamicColumns" : "DynamicRows");
                    CopyElement(members, Element(dynamic, "Grouping"));
                    CopyElement(members, Element(dynamic, "Sorting"));
                    XmlNode colour = Element(dynamic, "Colour") ?? SeriesColour(series, 0);
                    AddHeader(members, Element(dynamic, "Label"), colour);
                    continue;
                }
                XmlElement staticMembers = AddElement(level, columns ? "StaticColumns" : "StaticRows");
                int index = 0;
                foreach (XmlNode member in Elements(Element(chartLevel, staticName), "StaticMember"))
                {
                    AddHeader(AddElement(staticMembers, columns ? "StaticColumn" : "StaticRow"), Element(member, "Label"), SeriesColour(series, index));
                    index++;
                }
            }
        }

        /// <summary>
        /// The definition of the chart matrix: the series groupings as its column levels, the
        /// category groupings as its row levels, one matrix column for each chart series and one
        /// matrix row for each data point of a series; each cell holds the data point's values
        /// and the series' settings.
        /// </summary>
        private XmlNode BuildMatrixNode(XmlNode seriesGroupings, XmlNode categoryGroupings, XmlNode chartData)
        {
            XmlDocument document = new XmlDocument();
            XmlElement matrix = document.CreateElement("Matrix");
            document.AppendChild(matrix);
            if (DataSetName != null)
                AddElement(matrix, "DataSetName").InnerText = DataSetName;

            List<XmlNode> series = Elements(chartData, "ChartSeries").ToList();
            AddLevels(AddElement(matrix, "ColumnGroupings"), seriesGroupings, true, series);
            AddLevels(AddElement(matrix, "RowGroupings"), categoryGroupings, false, null);

            XmlElement columns = AddElement(matrix, "MatrixColumns");
            int seriesCount = Math.Max(1, series.Count);
            for (int i = 0; i < seriesCount; i++)
                AddElement(AddElement(columns, "MatrixColumn"), "Width", "0pt");

            List<List<XmlNode>> points = series.Select(s => Elements(Element(s, "DataPoints"), "DataPoint").ToList()).ToList();
            int pointCount = Math.Max(1, points.Count == 0 ? 0 : points.Max(p => p.Count));
            XmlElement rows = AddElement(matrix, "MatrixRows");
            for (int r = 0; r < pointCount; r++)
            {
                XmlElement row = AddElement(rows, "MatrixRow");
                AddElement(row, "Height", "0pt");
                XmlElement cells = AddElement(row, "MatrixCells");
                for (int c = 0; c < seriesCount; c++)
                {
                    XmlElement items = AddElement(AddElement(cells, "MatrixCell"), "ReportItems");
                    XmlElement expression = AddElement(items, "ChartExpression");
                    XmlNode seriesNode = c < series.Count ? series[c] : null;
                    XmlNode point = seriesNode != null && r < points[c].Count ? points[c][r] : null;
                    List<XmlNode> values = Elements(Element(point, "DataValues"), "DataValue").Select(v => Element(v, "Value")).Where(v => v != null).ToList();
                    _dataValueCount = Math.Max(_dataValueCount, values.Count);
                    string[] valueNames = { "Value", "Value2", "Value3" };
                    for (int v = 0; v < values.Count && v < valueNames.Length; v++)
                        AddElement(expression, valueNames[v], values[v].InnerXml);
                    foreach (string setting in new[] { "PlotType", "YAxis", "NoMarker", "LineSize" })
                    {
                        XmlNode value = Element(seriesNode, setting);
                        if (value != null)
                            AddElement(expression, setting, value.InnerXml);
                    }
                    CopyElement(expression, point);
                }
            }
            return matrix;
        }
        #endregion

        #region Properties
        internal ChartTypeEnum Type { get { return _type; } set { _type = value; } }

        internal Expression Subtype { get { return _subtype; } set { _subtype = value; } }

        internal Expression Palette { get { return _palette; } set { _palette = value; } }

        internal Legend Legend { get { return _legend; } set { _legend = value; } }

        internal Title Title { get { return _title; } set { _title = value; } }

        internal CategoryAxis CategoryAxis { get { return _categoryAxis; } set { _categoryAxis = value; } }

        internal ValueAxis ValueAxis { get { return _valueAxis; } set { _valueAxis = value; } }

        internal PlotArea PlotArea { get { return _plotArea; } set { _plotArea = value; } }

        /// <summary>
        /// The matrix the chart's data is laid out in.
        /// </summary>
        internal Matrix ChartMatrix { get { return _chartMatrix; } }

        /// <summary>
        /// The series levels of the chart as written, or null when it has no SeriesGroupings.
        /// </summary>
        internal SeriesGroupings SeriesGroupings { get { return _seriesGroupings; } set { _seriesGroupings = value; } }

        /// <summary>
        /// The category levels of the chart as written, or null when it has no CategoryGroupings.
        /// </summary>
        internal CategoryGroupings CategoryGroupings { get { return _categoryGroupings; } set { _categoryGroupings = value; } }

        /// <summary>
        /// The chart's series and their data points as written.
        /// </summary>
        internal ChartData ChartData { get { return _chartData; } set { _chartData = value; } }

        internal int PointWidth { get { return _pointWidth; } set { _pointWidth = value; } }

        internal ChartElementOutputEnum ChartElementOutput { get { return _chartElementOutput; } set { _chartElementOutput = value; } }

        internal Expression _ToolTipXFormat { get { return _tooltipXFormat; } set { _tooltipXFormat = value; } }

        internal Expression _ToolTipYFormat { get { return _tooltipYFormat; } set { _tooltipYFormat = value; } }
        #endregion

        internal override void FinalPass()
        {
            base.FinalPass();
            _subtype.FinalPass();
            _palette.FinalPass();
            _legend?.FinalPass();
            _title?.FinalPass();
            _categoryAxis?.FinalPass();
            _valueAxis?.FinalPass();
            _plotArea?.FinalPass();
            _customColours?.FinalPass();
            _showTooltips.FinalPass();
            _showTooltipsX.FinalPass();
            _tooltipXFormat.FinalPass();
            _tooltipYFormat.FinalPass();
            _chartMatrix.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            base.LayoutFinalPass();
            _plotArea?.LayoutFinalPass();
            _chartMatrix.LayoutFinalPass();
        }

        /// <summary>
        /// The colours of the custom palette; the default palette's when the chart has none.
        /// </summary>
        internal Color[] GetCustomPaletteColours(Report report, Row row)
        {
            Color[] colours = _customColours == null ? null : _customColours.GetColours(report, row);
            return colours == null || colours.Length == 0 ? ChartPalette.LookupPaletteColours(ChartPaletteEnum.Default) : colours;
        }

        #region Matrix entries and tokens
        /// <summary>
        /// Notes the cell being drawn, which ChartToken reads.
        /// </summary>
        internal void SetCurrentMatrixEntry(Report report, int row, int column)
        {
            report.Cache.AddReplace(this, EntryCacheName, new[] { row, column });
        }

        /// <summary>
        /// A value of the cell being drawn: its value, the label of its category or series, the
        /// total of its category over the series, or its share of that total in percent. Scatter
        /// and bubble charts have no such values.
        /// </summary>
        internal object GetTokenValue(Report report, FunctionChartToken.Token token)
        {
            if (_type == ChartTypeEnum.Scatter)
                throw new InvalidOperationException(EngineResourceHelper.GetResourceString("FunctionChartToken_Scatter_UnsuportedException"));
            if (_type == ChartTypeEnum.Bubble)
                throw new InvalidOperationException(EngineResourceHelper.GetResourceString("FunctionChartToken_Bubble_UnsuportedException"));
            MatrixCellEntry[,] cells = report.Cache.Get(this, CellsCacheName) as MatrixCellEntry[,];
            int[] entry = report.Cache.Get(this, EntryCacheName) as int[];
            if (cells == null || entry == null)
                return null;
            int row = entry[0];
            int column = entry[1];
            Rows current = _chartMatrix.GetMyData(report);
            try
            {
                switch (token)
                {
                    case FunctionChartToken.Token.Value:
                        return CellValue(report, cells, row, column);
                    case FunctionChartToken.Token.Category:
                        return HeaderLabel(report, cells, row, 0);
                    case FunctionChartToken.Token.Series:
                        return HeaderLabel(report, cells, 0, column);
                    case FunctionChartToken.Token.Total:
                        return CategoryTotal(report, cells, row);
                    default:
                        double total = CategoryTotal(report, cells, row);
                        return total == 0 ? 0 : CellValue(report, cells, row, column) / total * 100;
                }
            }
            finally
            {
                _chartMatrix.SetMyData(report, current);
            }
        }

        private double CellValue(Report report, MatrixCellEntry[,] cells, int row, int column)
        {
            if (row < 1 || column < 1 || row >= cells.GetLength(0) || column >= cells.GetLength(1) || !(cells[row, column]?.DisplayItem is ChartExpression expression))
                return 0;
            MatrixCellEntry cell = cells[row, column];
            if (cell.Value == double.MinValue)
            {
                _chartMatrix.SetMyData(report, cell.Data);
                cell.Value = expression.Value.EvaluateDouble(report, cell.Data.Data.Count > 0 ? cell.Data.Data[0] : null);
            }
            return double.IsNaN(cell.Value) ? 0 : cell.Value;
        }

        private double CategoryTotal(Report report, MatrixCellEntry[,] cells, int row)
        {
            double total = 0;
            for (int column = 1; column < cells.GetLength(1); column++)
                total += CellValue(report, cells, row, column);
            return total;
        }

        private string HeaderLabel(Report report, MatrixCellEntry[,] cells, int row, int column)
        {
            if (row >= cells.GetLength(0) || column >= cells.GetLength(1) || !(cells[row, column]?.DisplayItem is ChartExpression expression))
                return string.Empty;
            Row first = cells[row, column].Data.Data.Count > 0 ? cells[row, column].Data.Data[0] : null;
            return (expression.ChartLabel ?? expression.Value).EvaluateString(report, first);
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Builds the chart's matrix over the run's rows and the drawer for its type, which
        /// draws it at the chart's size from (0, 0); null (with a logged error) for a type no
        /// drawer takes.
        /// </summary>
        private ChartBase DrawChart(Report report, Row row)
        {
            Rows rows = GetFilteredData(report, row);
            MatrixCellEntry[,] cells = _chartMatrix.RunBuild(report, rows, out int _, out int _, out float[] _, out float[] _);
            report.Cache.AddReplace(this, CellsCacheName, cells);
            _chartMatrix.SetMyData(report, rows);
            Row first = rows.Data.Count > 0 ? rows.Data[0] : row;
            ChartBase chart;
            switch (_type)
            {
                case ChartTypeEnum.Column:
                case ChartTypeEnum.Line:
                case ChartTypeEnum.Area:
                    chart = new ChartColumn(report, first, this, cells, _showTooltips, _showTooltipsX, _tooltipYFormat, _tooltipXFormat);
                    break;
                case ChartTypeEnum.Scatter:
                case ChartTypeEnum.Bubble:
                    chart = new ChartBubble(report, first, this, cells, _showTooltips, _showTooltipsX, _tooltipYFormat, _tooltipXFormat);
                    break;
                default:
                    report.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Chart_TypeNotSupported"), _type));
                    return null;
            }
            chart.Draw(report);
            return chart;
        }

        internal override void Run(IPresent ip, Row row)
        {
            Report report = ip.Report();
            if (IsHidden(report, row))
                return;
            ip.Chart(this, row, DrawChart(report, row));
        }

        /// <summary>
        /// Draws the chart and places what it drew at the chart's position on the page.
        /// </summary>
        internal override void RunPage(Pages pages, Row row)
        {
            Report report = pages.Report;
            if (IsHidden(report, row))
                return;
            SetPagePositionBegin(pages);
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtStart, report, row) && !IsTableOrMatrixCell(report) && !pages.CurrentPage.IsEmpty())
                pages.NextOrNew();

            PageRectangle frame = new PageRectangle(this);
            SetPagePositionAndStyle(report, frame, row, pages);
            if (EnforceMinimumSpaceRequirements(pages, report, row, frame) && YParents != null)
                frame.Y = pages.CurrentPage.YOffset;
            SizeFinalPass(report, frame, pages, row);
            if (frame.Excluded)
                return;

            ChartBase chart = DrawChart(report, row);
            if (chart != null)
            {
                foreach (PageItem item in chart.PageItems)
                {
                    Offset(item, frame.X, frame.Y);
                    item.ZIndex = frame.ZIndex;
                    item.BodyColumn = frame.BodyColumn;
                    item.FlowColumn = frame.FlowColumn;
                    pages.CurrentPage.AddObject(item);
                }
            }
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtEnd, report, row) && !IsTableOrMatrixCell(report) && !pages.CurrentPage.IsEmpty())
                pages.NextOrNew();
            SetPagePositionEnd(pages, frame.Y + frame.H);
        }

        /// <summary>
        /// Moves an item the chart drew from the chart's origin to the page: a line's end point,
        /// and the points of a curve or polygon, move with it.
        /// </summary>
        private static void Offset(PageItem item, float dx, float dy)
        {
            item.X += dx;
            item.Y += dy;
            switch (item)
            {
                case PageLine line:
                    line.X2 += dx;
                    line.Y2 += dy;
                    break;
                case PageCurve curve:
                    curve.Points = curve.Points.Select(p => new PointF(p.X + dx, p.Y + dy)).ToArray();
                    break;
                case PagePolygon polygon:
                    polygon.Points = polygon.Points.Select(p => new PointF(p.X + dx, p.Y + dy)).ToArray();
                    break;
            }
        }
        #endregion

        internal CustomColours CustomColours { get { return _customColours; } set { _customColours = value; } }
    }
}
