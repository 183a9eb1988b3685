using System;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The Action of a report item: the hyperlink or the bookmark that clicking the item goes to.
    /// </summary>
    [Serializable]
    internal class Action : ReportLink
    {
        private Expression _hyperlink;
        private Expression _bookmarkLink;
        private Drillthrough _drill;

        internal Action(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Hyperlink":
                        _hyperlink = new Expression(reportDefinition, this, xNode, ExpressionType.URL);
                        break;
                    case "BookmarkLink":
                        _bookmarkLink = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "Drillthrough":
                        // Drill-through opens another report interactively, which no output here
                        // does; it is kept for the designer.
                        _drill = new Drillthrough(reportDefinition, this, xNode);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportItems_UnknownElement"), xNode.Name));
                        break;
                }
            }
        }

        internal Expression Hyperlink
        {
            get { return _hyperlink; }
            set { _hyperlink = value; }
        }

        internal Expression BookmarkLink
        {
            get { return _bookmarkLink; }
            set { _bookmarkLink = value; }
        }

        internal Drillthrough Drill
        {
            get { return _drill; }
            set { _drill = value; }
        }

        internal override void FinalPass()
        {
            _hyperlink?.FinalPass();
            _bookmarkLink?.FinalPass();
        }

        internal string EvaluateHyperlink(Report report, Row row)
        {
            return _hyperlink == null || report.DisabledNavigation ? null : _hyperlink.EvaluateString(report, row);
        }

        internal string EvaluateBookmarkLink(Report report, Row row)
        {
            return _bookmarkLink == null ? null : _bookmarkLink.EvaluateString(report, row);
        }
    }
}
