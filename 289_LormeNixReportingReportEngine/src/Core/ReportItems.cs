using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The ReportItems of a body, section, cell or container item. Items run from top to bottom
    /// (then left to right); each learns the siblings above it, which it is placed below.
    /// </summary>
    [Serializable]
    internal class ReportItems : ReportLink
    {
        private readonly List<ReportItem> _items = new List<ReportItem>();

        internal ReportItems(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                ReportItem item = CreateItem(reportDefinition, xNode);
                if (item != null)
                    _items.Add(item);
                else
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportItems_UnknownElement"), xNode.Name));
            }
            if (_items.Count == 0)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_ReportItems_RequiredElement"));
        }

        private ReportItem CreateItem(ReportDefn reportDefinition, XmlNode xNode)
        {
            switch (xNode.Name)
            {
                case "Textbox": return new Textbox(reportDefinition, this, xNode);
                case "Table": return new Table(reportDefinition, this, xNode);
                case "Matrix": return new Matrix(reportDefinition, this, xNode);
                case "List": return new List(reportDefinition, this, xNode);
                case "FlowList": return new FlowList(reportDefinition, this, xNode);
                case "Chart": return new Chart(reportDefinition, this, xNode);
                case "ChartExpression": return new ChartExpression(reportDefinition, this, xNode);
                case "Image": return new Image(reportDefinition, this, xNode);
                case "Line": return new Line(reportDefinition, this, xNode);
                case "Rectangle": return new Rectangle(reportDefinition, this, xNode);
                case "Subreport": return new Subreport(reportDefinition, this, xNode);
                case "CustomReportItem": return new CustomReportItem(reportDefinition, this, xNode);
                case "FlowPanel": return new StackPanel(reportDefinition, this, xNode);
                case "LormeNixExPanel": return new ScalingPanel(reportDefinition, this, xNode);
                case "MultiColumnPanel": return new MultiColumnPanel(reportDefinition, this, xNode);
                default: return null;
            }
        }

        internal List<ReportItem> Items { get { return _items; } }

        /// <summary>
        /// Finishes each item and works out the YParents: the siblings that end above an item's
        /// top and overlap it horizontally, or, failing those, the lowest sibling above it.
        /// </summary>
        internal override void FinalPass()
        {
            foreach (ReportItem item in _items)
                item.FinalPass();

            foreach (ReportItem item in _items)
            {
                float top = item.Top == null ? 0 : item.Top.Points;
                List<ReportItem> parents = null;
                foreach (ReportItem other in _items)
                {
                    if (other == item || other.Top == null)
                        continue;
                    float otherBottom = other.Top.Points + (other.Height == null ? 0 : other.Height.Points);
                    if (otherBottom <= top && other.Top.Points < top)
                    {
                        if (parents == null)
                            parents = new List<ReportItem>();
                        parents.Add(other);
                    }
                }
                item.YParents = parents;
            }
        }

        internal override void LayoutFinalPass()
        {
            foreach (ReportItem item in _items)
                item.LayoutFinalPass();
        }

        /// <summary>
        /// The items in the order they are placed: top to bottom, then left to right.
        /// </summary>
        internal IEnumerable<ReportItem> InLayoutOrder
        {
            get
            {
                return _items.OrderBy(i => i.Top == null ? 0 : i.Top.Points).ThenBy(i => i.Left == null ? 0 : i.Left.Points);
            }
        }

        internal void Run(IPresent ip, Row row)
        {
            foreach (ReportItem item in InLayoutOrder)
                item.Run(ip, row);
        }

        /// <summary>
        /// Lays the items out, each at the given horizontal offset from the page's XOffset.
        /// </summary>
        internal void RunPage(Pages pages, Row row, float xOffset)
        {
            SetXOffset(pages.Report, xOffset);
            foreach (ReportItem item in InLayoutOrder)
                item.RunPage(pages, row);
        }

        internal void SetXOffset(Report report, float xOffset)
        {
            foreach (ReportItem item in _items)
                item.SetXOffset(report, xOffset);
        }
    }
}
