using System;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The series groupings of a chart, each a dynamic or static series level.
    /// </summary>
    [Serializable]
    internal class SeriesGroupings : ReportLinkList<SeriesGrouping>
    {
        internal SeriesGroupings(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "SeriesGrouping", "RDLEngine_SeriesGroupings", (r, p, n) => new SeriesGrouping(r, p, n))
        {
        }
    }

    /// <summary>
    /// A series level of a chart: its series come from the data (DynamicSeries) or are fixed (StaticSeries).
    /// </summary>
    [Serializable]
    internal class SeriesGrouping : ReportLink
    {
        internal SeriesGrouping(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_SeriesGrouping_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "DynamicSeries":
                        DynamicSeries = new DynamicSeries(reportDefinition, this, xNode);
                        return true;
                    case "StaticSeries":
                        StaticSeries = new StaticSeries(reportDefinition, this, xNode);
                        return true;
                    case "Style":
                        return true;
                    default:
                        return false;
                }
            });
        }

        internal DynamicSeries DynamicSeries { get; set; }

        internal StaticSeries StaticSeries { get; set; }

        internal override void FinalPass()
        {
            DynamicSeries?.FinalPass();
            StaticSeries?.FinalPass();
        }
    }

    /// <summary>
    /// The category groupings of a chart, each a dynamic or static category level.
    /// </summary>
    [Serializable]
    internal class CategoryGroupings : ReportLinkList<CategoryGrouping>
    {
        internal CategoryGroupings(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "CategoryGrouping", "RDLEngine_CategoryGroupings", (r, p, n) => new CategoryGrouping(r, p, n))
        {
        }
    }

    /// <summary>
    /// A category level of a chart: its categories come from the data (DynamicCategories) or are fixed (StaticCategories).
    /// </summary>
    [Serializable]
    internal class CategoryGrouping : ReportLink
    {
        internal CategoryGrouping(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_CategoryGrouping_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "DynamicCategories":
                        DynamicCategories = new DynamicCategories(reportDefinition, this, xNode);
                        return true;
                    case "StaticCategories":
                        StaticCategories = new StaticCategories(reportDefinition, this, xNode);
                        return true;
                    default:
                        return false;
                }
            });
            if (DynamicCategories == null && StaticCategories == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_CategoryGrouping_ElementRequired"));
        }

        internal DynamicCategories DynamicCategories { get; set; }

        internal StaticCategories StaticCategories { get; set; }

        internal override void FinalPass()
        {
            DynamicCategories?.FinalPass();
            StaticCategories?.FinalPass();
        }
    }

    /// <summary>
    /// A chart level whose members come from the data: its grouping, sorting and label
    /// (and, for a series, its colour).
    /// </summary>
    [Serializable]
    internal abstract class DynamicChartMembers : ReportLink
    {
        protected DynamicChartMembers(ReportDefn reportDefinition, ReportLink parent, XmlNode node, string prefix)
            : base(reportDefinition, parent)
        {
            MatrixPartReader.Read(this, node, "RDLEngine_" + prefix + "_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "Grouping":
                        Grouping = new Grouping(reportDefinition, this, xNode);
                        return true;
                    case "Sorting":
                        Sorting = new Sorting(reportDefinition, this, xNode);
                        return true;
                    case "Label":
                        Label = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                        return true;
                    case "Color":
                        Colour = new Expression(reportDefinition, this, xNode, ExpressionType.Color);
                        return true;
                    default:
                        return false;
                }
            });
            if (Grouping == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_" + prefix + "_RequiredGrouping"));
        }

        internal Grouping Grouping { get; set; }

        internal Sorting Sorting { get; set; }

        internal Expression Label { get; set; }

        internal Expression Colour { get; set; }

        internal override void FinalPass()
        {
            Grouping?.FinalPass();
            Sorting?.FinalPass();
            Label?.FinalPass();
            Colour?.FinalPass();
        }
    }

    [Serializable]
    internal class DynamicCategories : DynamicChartMembers
    {
        internal DynamicCategories(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "DynamicCategories")
        {
        }
    }

    [Serializable]
    internal class DynamicSeries : DynamicChartMembers
    {
        internal DynamicSeries(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "DynamicSeries")
        {
        }
    }

    /// <summary>
    /// The fixed categories of a category level, each a static member with its label.
    /// </summary>
    [Serializable]
    internal class StaticCategories : ReportLinkList<StaticMember>
    {
        internal StaticCategories(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "StaticMember", "RDLEngine_StaticCategories", (r, p, n) => new StaticMember(r, p, n))
        {
        }
    }

    /// <summary>
    /// The fixed series of a series level, each a static member with its label.
    /// </summary>
    [Serializable]
    internal class StaticSeries : ReportLinkList<StaticMember>
    {
        internal StaticSeries(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "StaticMember", "RDLEngine_StaticSeries", (r, p, n) => new StaticMember(r, p, n))
        {
        }
    }

    /// <summary>
    /// The data of a chart: one ChartSeries for each series.
    /// </summary>
    [Serializable]
    internal class ChartData : ReportLinkList<ChartSeries>
    {
        internal ChartData(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "ChartSeries", "RDLEngine_ChartData", (r, p, n) => new ChartSeries(r, p, n))
        {
        }
    }

    /// <summary>
    /// A series of a chart: its data points, plot type, axis, marker, line size and colour.
    /// </summary>
    [Serializable]
    internal class ChartSeries : ReportLink
    {
        internal ChartSeries(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            YAxis = "Left";
            LineSize = "Regular";
            Colour = string.Empty;
            MatrixPartReader.Read(this, node, "RDLEngine_ChartSeries_UnknownElement", xNode =>
            {
                switch (xNode.Name)
                {
                    case "DataPoints":
                        Datapoints = new DataPoints(reportDefinition, this, xNode);
                        return true;
                    case "PlotType":
                        PlotType = Enum.TryParse(xNode.InnerText, true, out PlotTypeEnum plotType) ? plotType : PlotTypeEnum.Auto;
                        return true;
                    case "YAxis":
                        YAxis = xNode.InnerText;
                        return true;
                    case "NoMarker":
                        NoMarker = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        return true;
                    case "LineSize":
                        LineSize = xNode.InnerText;
                        return true;
                    case "Color":
                        Colour = xNode.InnerText;
                        return true;
                    default:
                        return false;
                }
            });
            if (Datapoints == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_ChartSeries_RequiredElement"));
        }

        internal DataPoints Datapoints { get; set; }

        internal PlotTypeEnum PlotType { get; set; }

        internal string YAxis { get; set; }

        internal bool NoMarker { get; set; }

        internal string LineSize { get; set; }

        internal string Colour { get; set; }

        internal override void FinalPass()
        {
            Datapoints?.FinalPass();
        }
    }

    /// <summary>
    /// The data points of a chart series.
    /// </summary>
    [Serializable]
    internal class DataPoints : ReportLinkList<DataPoint>
    {
        internal DataPoints(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "DataPoint", "RDLEngine_DataPoints", (r, p, n) => new DataPoint(r, p, n))
        {
        }
    }

    /// <summary>
    /// The values of a data point.
    /// </summary>
    [Serializable]
    internal class DataValues : ReportLinkList<DataValue>
    {
        internal DataValues(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "DataValue", "RDLEngine_DataValues", (r, p, n) => new DataValue(r, p, n))
        {
        }
    }

    /// <summary>
    /// One value of a data point.
    /// </summary>
    [Serializable]
    internal class DataValue : ReportLink
    {
        internal DataValue(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType == XmlNodeType.Element && xNode.Name == "Value")
                    Value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
            }
            if (Value == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_DataValue_RequiredElement"));
        }

        internal Expression Value { get; set; }

        internal override void FinalPass()
        {
            Value?.FinalPass();
        }
    }

    /// <summary>
    /// The marker drawn at a data point: its type, size and style.
    /// </summary>
    [Serializable]
    internal class Marker : ReportLink
    {
        internal Marker(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Type":
                        Type = Enum.TryParse(xNode.InnerText, true, out MarkerTypeEnum type) ? type : MarkerTypeEnum.NotSet;
                        break;
                    case "Size":
                        Size = new RSize(reportDefinition, this, xNode, RelativeTo.NotSet);
                        break;
                    case "Style":
                        Style = Style.GetOutputStyle(reportDefinition, this, xNode);
                        break;
                }
            }
        }

        internal MarkerTypeEnum Type { get; set; }

        internal RSize Size { get; set; }

        internal Style Style { get; set; }

        internal override void FinalPass()
        {
            Style?.FinalPass();
        }
    }

    /// <summary>
    /// The CategoryAxis element of a chart.
    /// </summary>
    [Serializable]
    internal class CategoryAxis : ChartAxis
    {
        internal CategoryAxis(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
        }
    }

    /// <summary>
    /// The ValueAxis element of a chart.
    /// </summary>
    [Serializable]
    internal class ValueAxis : ChartAxis
    {
        internal ValueAxis(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
        }
    }

    /// <summary>
    /// Custom data of a report item, kept as the XML it was given.
    /// </summary>
    [Serializable]
    internal class Custom : ReportLink
    {
        internal Custom(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            XML = node.OuterXml;
        }

        internal string XML { get; set; }
    }

    /// <summary>
    /// One colour of a chart's custom palette.
    /// </summary>
    [Serializable]
    public class CustomColour : ReportLink
    {
        internal CustomColour(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType == XmlNodeType.Element && xNode.Name == "Expression")
                    ColourExpression = new Expression(reportDefinition, this, xNode, ExpressionType.Color);
            }
        }

        internal Expression ColourExpression { get; set; }

        internal override void FinalPass()
        {
            ColourExpression?.FinalPass();
        }
    }
}
