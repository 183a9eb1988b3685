using System;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Line from its top left by its width and height; LineType says which way it runs
    /// across that box. Its style's border gives its look.
    /// </summary>
    [Serializable]
    public class Line : ReportItem
    {
        private LineTypeEnum _lineType = LineTypeEnum.Unknown;

        internal Line(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == "LineType")
                {
                    _lineType = Style.ParseEnum(xNode.InnerText, LineTypeEnum.Unknown);
                    if (_lineType == LineTypeEnum.Unknown)
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RDLMLineType_UnknownElement"), xNode.InnerText));
                    continue;
                }
                if (!ReportItemElement(xNode))
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Line_UnknownElement"), xNode.Name));
            }
        }

        internal LineTypeEnum LineType { get { return _lineType; } set { _lineType = value; } }

        internal override void Run(IPresent ip, Row row)
        {
            ip.Line(this, row);
        }

        internal override void RunPage(Pages pages, Row row)
        {
            Report report = pages.Report;
            if (IsHidden(report, row))
                return;
            SetPagePositionBegin(pages);
            PageLine pageLine = new PageLine(this);
            SetPagePositionAndStyle(report, pageLine, row, pages);
            Style style = Style;
            if (style != null)
            {
                pageLine.SI = style.GetRecursiveStyleInfo(report, row, true);
                pageLine.SI.InitDefaultValueForInheritedValue(false);
            }

            // SetPagePositionAndStyle gave the box; the end point takes W and H.
            float x = pageLine.X;
            float y = pageLine.Y;
            float width = Width == null ? 0 : Width.Points;
            float height = Height == null ? 0 : Height.Points;
            switch (_lineType)
            {
                case LineTypeEnum.BottomToTop:
                    pageLine.Y = y + height;
                    pageLine.X2 = x + width;
                    pageLine.Y2 = y;
                    break;
                case LineTypeEnum.Horizontal:
                    pageLine.X2 = x + width;
                    pageLine.Y2 = y;
                    break;
                case LineTypeEnum.Vertical:
                    pageLine.X2 = x;
                    pageLine.Y2 = y + height;
                    break;
                default:
                    pageLine.X2 = x + width;
                    pageLine.Y2 = y + height;
                    break;
            }
            pages.CurrentPage.AddObject(pageLine);
            SetPagePositionEnd(pages, pageLine.Bottom);
        }
    }
}
