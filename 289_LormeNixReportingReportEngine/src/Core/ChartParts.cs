using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Reads an enum value of a chart part by name (case ignored), logging an unknown one under
    /// the part's message and keeping the default.
    /// </summary>
    internal static class ChartEnum
    {
        internal static T Parse<T>(ReportLink part, XmlNode node, T defaultValue, string unknownKey) where T : struct
        {
            if (Enum.TryParse(node.InnerText, true, out T value) && Enum.IsDefined(typeof(T), value))
                return value;
            part.OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString(unknownKey), node.InnerText));
            return defaultValue;
        }
    }

    /// <summary>
    /// The legend of a chart: whether it shows, where, how its entries are laid out, and its
    /// style.
    /// </summary>
    [Serializable]
    public class Legend : ReportLink
    {
        private bool _visible;
        private Style _style;
        private LegendPositionEnum _position = LegendPositionEnum.RightTop;
        private LegendLayoutEnum _layout = LegendLayoutEnum.Column;
        private bool _insidePlotArea;

        internal Legend(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_Chart_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "Visible":
                        _visible = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "Style":
                        _style = Style.GetOutputStyle(reportDefinition, this, xNode);
                        return true;
                    case "Position":
                        _position = ChartEnum.Parse(this, xNode, LegendPositionEnum.RightTop, "RDLEngine_LegendPosition_UnknownElement");
                        return true;
                    case "Layout":
                        _layout = ChartEnum.Parse(this, xNode, LegendLayoutEnum.Column, "RDLEngine_LegendLayout_UnknownElement");
                        return true;
                    case "InsidePlotArea":
                        _insidePlotArea = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    default:
                        return false;
                }
            });
        }

        internal bool Visible { get { return _visible; } set { _visible = value; } }

        internal Style Style { get { return _style; } set { _style = value; } }

        internal LegendPositionEnum Position { get { return _position; } set { _position = value; } }

        internal LegendLayoutEnum Layout { get { return _layout; } set { _layout = value; } }

        internal bool InsidePlotArea { get { return _insidePlotArea; } set { _insidePlotArea = value; } }

        internal override void FinalPass()
        {
            _style?.FinalPass();
        }
    }

    /// <summary>
    /// A title of a chart or an axis: its caption, style and where it goes.
    /// </summary>
    [Serializable]
    public class Title : ReportLink
    {
        private Expression _caption;
        private Style _style;
        private TitlePositionEnum _position = TitlePositionEnum.Center;
        private int _textRotation;

        internal Title(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_Title_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "Caption":
                        _caption = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        return true;
                    case "Style":
                        _style = Style.GetOutputStyle(reportDefinition, this, xNode);
                        return true;
                    case "Position":
                        _position = ChartEnum.Parse(this, xNode, TitlePositionEnum.Center, "RDLEngine_TitlePosition_UnknownElement");
                        return true;
                    case "TextRotation":
                        _textRotation = XmlUtil.Integer(xNode.InnerText);
                        return true;
                    default:
                        return false;
                }
            });
        }

        internal int TextRotation { get { return _textRotation; } set { _textRotation = value; } }

        internal Expression Caption { get { return _caption; } set { _caption = value; } }

        internal Style Style { get { return _style; } set { _style = value; } }

        internal TitlePositionEnum Position { get { return _position; } set { _position = value; } }

        internal override void FinalPass()
        {
            _caption?.FinalPass();
            _style?.FinalPass();
        }
    }

    /// <summary>
    /// The grid lines drawn across a chart at an axis's intervals, and their line style.
    /// </summary>
    [Serializable]
    public class ChartGridLines : ReportLink
    {
        private bool _showGridLines;
        private Style _style;

        internal ChartGridLines(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_ChartGridLines_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "ShowGridLines":
                        _showGridLines = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "Style":
                        _style = Style.GetOutputStyle(reportDefinition, this, xNode);
                        return true;
                    default:
                        return false;
                }
            });
        }

        internal bool ShowGridLines { get { return _showGridLines; } set { _showGridLines = value; } }

        internal Style Style { get { return _style; } set { _style = value; } }

        internal override void FinalPass()
        {
            _style?.FinalPass();
        }
    }

    /// <summary>
    /// An axis of a chart: whether it shows, its style, title, tick marks, grid lines, interval,
    /// bounds and the rotation of its labels.
    /// </summary>
    [Serializable]
    public class Axis : ReportLink
    {
        /// <summary>
        /// The bound returned when an axis has no Min or Max of its own.
        /// </summary>
        internal const double NotSet = -2147483648;

        private bool _visible;
        private Style _style;
        private Title _title;
        private AxisTickMarksEnum _majorTickMarks;
        private AxisTickMarksEnum _minorTickMarks;
        private ChartGridLines _majorGridLines;
        private ChartGridLines _minorGridLines;
        private Expression _majorInterval;
        private Expression _min;
        private Expression _max;
        private bool _reverse;
        private int _textRotation;
        private Title _title2;
        private Expression _minorInterval;
        private bool _margin;
        private int _crossAt;
        private bool _interlaced;
        private bool _scalar;
        private bool _logScale;
        private bool _month;
        private bool _canOmit;

        internal Axis(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_Axis_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "Visible":
                        _visible = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "Style":
                        _style = Style.GetOutputStyle(reportDefinition, this, xNode);
                        return true;
                    case "Title":
                        _title = new Title(reportDefinition, this, xNode);
                        return true;
                    case "MajorTickMarks":
                        _majorTickMarks = ChartEnum.Parse(this, xNode, AxisTickMarksEnum.None, "RDLEngine_AxisTickMarks_UnknownElement");
                        return true;
                    case "MinorTickMarks":
                        _minorTickMarks = ChartEnum.Parse(this, xNode, AxisTickMarksEnum.None, "RDLEngine_AxisTickMarks_UnknownElement");
                        return true;
                    case "MajorGridLines":
                        _majorGridLines = new ChartGridLines(reportDefinition, this, xNode);
                        return true;
                    case "MinorGridLines":
                        _minorGridLines = new ChartGridLines(reportDefinition, this, xNode);
                        return true;
                    case "MajorInterval":
                        _majorInterval = new Expression(reportDefinition, this, xNode, ExpressionType.Integer);
                        return true;
                    case "MinorInterval":
                        OwnerReport.Log.LogError(0, EngineResourceHelper.GetResourceString("RDLEngine_Axis_MinorIntervalIgnored"));
                        _minorInterval = new Expression(reportDefinition, this, xNode, ExpressionType.Integer);
                        return true;
                    case "Title2":
                        _title2 = new Title(reportDefinition, this, xNode);
                        return true;
                    case "Min":
                        _min = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        return true;
                    case "Max":
                        _max = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        return true;
                    case "Reverse":
                        _reverse = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "TextRotation":
                        _textRotation = XmlUtil.Integer(xNode.InnerText);
                        return true;
                    case "Margin":
                        _margin = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "CrossAt":
                        _crossAt = XmlUtil.Integer(xNode.InnerText);
                        return true;
                    case "Interlaced":
                        _interlaced = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "Scalar":
                        _scalar = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "LogScale":
                        _logScale = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "Month":
                        _month = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "CanOmit":
                        _canOmit = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    default:
                        return false;
                }
            });
        }

        internal bool Visible { get { return _visible; } set { _visible = value; } }

        internal Style Style { get { return _style; } set { _style = value; } }

        internal Title Title { get { return _title; } set { _title = value; } }

        internal AxisTickMarksEnum MajorTickMarks { get { return _majorTickMarks; } set { _majorTickMarks = value; } }

        internal AxisTickMarksEnum MinorTickMarks { get { return _minorTickMarks; } set { _minorTickMarks = value; } }

        internal ChartGridLines MajorGridLines { get { return _majorGridLines; } set { _majorGridLines = value; } }

        internal ChartGridLines MinorGridLines { get { return _minorGridLines; } set { _minorGridLines = value; } }

        internal Expression MajorInterval { get { return _majorInterval; } set { _majorInterval = value; } }

        internal bool Reverse { get { return _reverse; } set { _reverse = value; } }

        internal int TextRotation { get { return _textRotation; } set { _textRotation = value; } }

        internal Title Title2 { get { return _title2; } set { _title2 = value; } }

        internal Expression MinorInterval { get { return _minorInterval; } set { _minorInterval = value; } }

        internal bool Margin { get { return _margin; } set { _margin = value; } }

        internal int CrossAt { get { return _crossAt; } set { _crossAt = value; } }

        internal bool Interlaced { get { return _interlaced; } set { _interlaced = value; } }

        internal bool Scalar { get { return _scalar; } set { _scalar = value; } }

        internal bool LogScale { get { return _logScale; } set { _logScale = value; } }

        internal bool Month { get { return _month; } set { _month = value; } }

        internal bool CanOmit { get { return _canOmit; } set { _canOmit = value; } }

        internal double MaxEval(Report report, Row row)
        {
            return Bound(_max, report, row);
        }

        internal double MinEval(Report report, Row row)
        {
            return Bound(_min, report, row);
        }

        private static double Bound(Expression bound, Report report, Row row)
        {
            if (bound == null || string.IsNullOrWhiteSpace(bound.Source))
                return NotSet;
            double value = bound.EvaluateDouble(report, row);
            return double.IsNaN(value) || value == double.MinValue ? NotSet : value;
        }

        internal override void FinalPass()
        {
            _style?.FinalPass();
            _title?.FinalPass();
            _title2?.FinalPass();
            _minorInterval?.FinalPass();
            _majorGridLines?.FinalPass();
            _minorGridLines?.FinalPass();
            _majorInterval?.FinalPass();
            _min?.FinalPass();
            _max?.FinalPass();
        }

        internal Expression Max { get { return _max; } set { _max = value; } }

        internal Expression Min { get { return _min; } set { _min = value; } }
    }

    /// <summary>
    /// The element (CategoryAxis or ValueAxis) that holds the Axis of one direction.
    /// </summary>
    [Serializable]
    internal class ChartAxis : ReportLink
    {
        private Axis _axis;

        internal ChartAxis(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_CategoryAxis_UnknownElement", xNode =>
            {
                if (xNode.Name != "Axis")
                    return false;
                _axis = new Axis(reportDefinition, this, xNode);
                return true;
            });
        }

        internal Axis Axis { get { return _axis; } set { _axis = value; } }

        internal override void FinalPass()
        {
            _axis?.FinalPass();
        }
    }

    /// <summary>
    /// The area of a chart and the margins around its plot area, in points from the chart's top
    /// left.
    /// </summary>
    internal class ChartLayout
    {
        internal ChartLayout(float width, float height)
        {
            Width = width;
            Height = height;
        }

        internal float Width { get; }

        internal float Height { get; }

        internal float LeftMargin { get; set; }

        internal float RightMargin { get; set; }

        internal float TopMargin { get; set; }

        internal float BottomMargin { get; set; }

        /// <summary>
        /// What the margins leave of the chart; never less than nothing.
        /// </summary>
        internal RectangleF PlotArea
        {
            get
            {
                return new RectangleF(LeftMargin, TopMargin, Math.Max(0, Width - LeftMargin - RightMargin), Math.Max(0, Height - TopMargin - BottomMargin));
            }
        }
    }

    /// <summary>
    /// A data point of a chart series, whose style fills the series.
    /// </summary>
    [Serializable]
    internal class DataPoint : ReportLink
    {
        private Style _style;

        internal DataPoint(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Style":
                        _style = Style.GetOutputStyle(reportDefinition, this, xNode);
                        break;
                    case "DataValues":
                        DataValues = new DataValues(reportDefinition, this, xNode);
                        break;
                    case "DataLabel":
                        DataLabel = new DataLabel(reportDefinition, this, xNode);
                        break;
                    case "Action":
                        Action = new Action(reportDefinition, this, xNode);
                        break;
                    case "Marker":
                        Marker = new Marker(reportDefinition, this, xNode);
                        break;
                    case "DataElementName":
                        DataElementName = xNode.InnerText;
                        break;
                    case "DataElementOutput":
                        DataElementOutput = Enum.TryParse(xNode.InnerText, true, out DataElementOutputEnum output) ? output : DataElementOutputEnum.Auto;
                        break;
                }
            }
        }

        internal Style Style { get { return _style; } set { _style = value; } }

        internal DataValues DataValues { get; set; }

        internal DataLabel DataLabel { get; set; }

        internal Action Action { get; set; }

        internal Marker Marker { get; set; }

        internal string DataElementName { get; set; }

        internal DataElementOutputEnum DataElementOutput { get; set; } = DataElementOutputEnum.Auto;

        internal override void FinalPass()
        {
            _style?.FinalPass();
        }
    }

    /// <summary>
    /// The item a chart puts in each cell of the matrix it lays its data out in: the values of a
    /// data point (or the label of a category or series header), the series' plot type, axis,
    /// marker, line size and colour, and the data point whose style fills the series.
    /// </summary>
    [Serializable]
    public class ChartExpression : ReportItem
    {
        private Expression _value;
        private Expression _value2;
        private Expression _value3;
        private Expression _chartLabel;
        private Expression _plotType;
        private Expression _yAxis;
        private Expression _noMarker;
        private Expression _lineSize;
        private Expression _colour;
        private DataPoint _dataPoint;

        internal ChartExpression(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Value":
                        _value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "Value2":
                        _value2 = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "Value3":
                        _value3 = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "ChartLabel":
                        _chartLabel = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        break;
                    case "PlotType":
                        _plotType = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "YAxis":
                        _yAxis = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "NoMarker":
                        _noMarker = new Expression(reportDefinition, this, xNode, ExpressionType.Boolean);
                        break;
                    case "LineSize":
                        _lineSize = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "Colour":
                        _colour = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "DataPoint":
                        _dataPoint = new DataPoint(reportDefinition, this, xNode);
                        break;
                    case "DataValues":
                        Values = new DataValues(reportDefinition, this, xNode);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ChartExpression_UnknownElement"), xNode.Name));
                        break;
                }
            }
            _value = _value ?? new Expression(reportDefinition, this, string.Empty, ExpressionType.Variant);
            _plotType = _plotType ?? new Expression(reportDefinition, this, "Auto", ExpressionType.String);
            _yAxis = _yAxis ?? new Expression(reportDefinition, this, "Left", ExpressionType.String);
            _lineSize = _lineSize ?? new Expression(reportDefinition, this, "Regular", ExpressionType.String);
        }

        internal Expression Value { get { return _value; } }

        internal Expression Value2 { get { return _value2; } }

        internal Expression Value3 { get { return _value3; } }

        internal Expression ChartLabel { get { return _chartLabel; } set { _chartLabel = value; } }

        internal Expression PlotType { get { return _plotType; } set { _plotType = value; } }

        internal Expression YAxis { get { return _yAxis; } set { _yAxis = value; } }

        internal Expression NoMarker { get { return _noMarker; } set { _noMarker = value; } }

        internal Expression LineSize { get { return _lineSize; } set { _lineSize = value; } }

        internal Expression Colour { get { return _colour; } set { _colour = value; } }

        internal DataPoint DP { get { return _dataPoint; } set { _dataPoint = value; } }

        /// <summary>
        /// The data values the designer keeps beside the value expressions.
        /// </summary>
        internal DataValues Values { get; set; }

        internal override void FinalPass()
        {
            base.FinalPass();
            _value.FinalPass();
            _value2?.FinalPass();
            _value3?.FinalPass();
            _chartLabel?.FinalPass();
            _plotType.FinalPass();
            _yAxis.FinalPass();
            _noMarker?.FinalPass();
            _lineSize.FinalPass();
            _colour?.FinalPass();
            _dataPoint?.FinalPass();
        }
    }

    /// <summary>
    /// The colours of a chart's custom palette, each an expression.
    /// </summary>
    [Serializable]
    internal class CustomColours : ReportLink
    {
        private readonly List<CustomColour> _items = new List<CustomColour>();

        internal CustomColours(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_CustomColours_UnknownElementFormat", xNode =>
            {
                if (xNode.Name != "CustomColour")
                    return false;
                _items.Add(new CustomColour(reportDefinition, this, xNode));
                return true;
            });
            if (!_items.Exists(item => item.ColourExpression != null))
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_CustomColours_RequiredElement"));
        }

        /// <summary>
        /// The colours of the palette in the order written, which the designer edits in place.
        /// </summary>
        internal List<CustomColour> Items { get { return _items; } }

        /// <summary>
        /// The colours the expressions give; one that is not a colour is left out.
        /// </summary>
        internal Color[] GetColours(Report report, Row row)
        {
            List<Color> colours = new List<Color>();
            foreach (CustomColour item in _items)
            {
                if (item.ColourExpression == null)
                    continue;
                Color colour = XmlUtil.ColorFromHtml(item.ColourExpression.EvaluateString(report, row), Color.Empty, report);
                if (!colour.IsEmpty)
                    colours.Add(colour);
            }
            return colours.ToArray();
        }

        internal override void FinalPass()
        {
            foreach (CustomColour item in _items)
                item.FinalPass();
        }
    }
}
