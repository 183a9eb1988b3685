using System;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Rectangle: a frame, with corners of a given style, that holds report items. The
    /// panels derive from it and read their own elements.
    /// </summary>
    [Serializable]
    public class Rectangle : ReportItem
    {
        private ReportItems _reportItems;
        private CornerStyle _cornerStyle = CornerStyle.Regular;
        private RSize _cornerOffset;

        internal Rectangle(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : this(reportDefinition, parent, node, true)
        {
        }

        /// <summary>
        /// With readElements false only the name is taken, and the derived item reads the
        /// elements itself.
        /// </summary>
        internal Rectangle(ReportDefn reportDefinition, ReportLink parent, XmlNode node, bool readElements)
            : base(reportDefinition, parent, node)
        {
            if (!readElements)
                return;
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (!RectangleElement(xNode) && !ReportItemElement(xNode))
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Rectangle_UnknownElement"), xNode.Name));
            }
        }

        /// <summary>
        /// Reads an element of a rectangle; false for any other.
        /// </summary>
        internal bool RectangleElement(XmlNode xNode)
        {
            switch (xNode.Name)
            {
                case "ReportItems":
                    _reportItems = new ReportItems(OwnerReport, this, xNode);
                    return true;
                case "PageBreakAtStart":
                    PageBreakAtStart = new PageBreakVisibility(OwnerReport, this, xNode);
                    return true;
                case "PageBreakAtEnd":
                    PageBreakAtEnd = new PageBreakVisibility(OwnerReport, this, xNode);
                    return true;
                case "CornerStyle":
                    _cornerStyle = Style.ParseEnum(xNode.InnerText, CornerStyle.Regular);
                    return true;
                case "CornerOffset":
                    _cornerOffset = new RSize(OwnerReport, this, xNode, RelativeTo.Width);
                    return true;
                default:
                    return false;
            }
        }

        internal ReportItems ReportItems
        {
            get { return _reportItems; }
            set { _reportItems = value; }
        }

        internal CornerStyle CornerStyle
        {
            get { return _cornerStyle; }
            set { _cornerStyle = value; }
        }

        internal RSize CornerOffset
        {
            get { return _cornerOffset; }
            set { _cornerOffset = value; }
        }

        internal override void FinalPass()
        {
            base.FinalPass();
            if (_reportItems != null)
                _reportItems.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            base.LayoutFinalPass();
            _cornerOffset?.LayoutFinalPass();
            ReportItemsLayoutFinalPass();
        }

        internal void ReportItemsLayoutFinalPass()
        {
            if (_reportItems != null)
                _reportItems.LayoutFinalPass();
        }

        internal override void Run(IPresent ip, Row row)
        {
            if (ip.RectangleStart(this, row))
            {
                if (_reportItems != null)
                    _reportItems.Run(ip, row);
            }
            ip.RectangleEnd(this, row);
        }

        /// <summary>
        /// Places the frame, then its items inside it; the frame grows to hold them.
        /// </summary>
        internal override void RunPage(Pages pages, Row row)
        {
            Report report = pages.Report;
            if (IsHidden(report, row))
                return;
            SetPagePositionBegin(pages);
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtStart, report, row) && !IsTableOrMatrixCell(report) && !pages.CurrentPage.IsEmpty())
                pages.NextOrNew();

            PageRectangle pageRectangle = new PageRectangle(this);
            SetPagePositionAndStyle(report, pageRectangle, row, pages);
            if (EnforceMinimumSpaceRequirements(pages, report, row, pageRectangle) && YParents != null)
                pageRectangle.Y = pages.CurrentPage.YOffset;
            SizeFinalPass(report, pageRectangle, pages, row);
            if (pageRectangle.Excluded)
                return;

            Page page = pages.CurrentPage;
            page.AddObject(pageRectangle);
            PageItem last = pageRectangle;
            if (_reportItems != null)
            {
                pages.PanelResizeManager.PushPanel(pageRectangle, pages);
                SetContainerTop(pages, pageRectangle.Y);
                float savedOffset = page.YOffset;
                page.YOffset = pageRectangle.Y;
                _reportItems.RunPage(pages, row, GetOffsetCalc(report) + LeftCalc(report));
                if (page == pages.CurrentPage)
                    page.YOffset = savedOffset;
                last = pages.PanelResizeManager.PopPanel(out bool _, out Page _, out int _) ?? pageRectangle;
            }

            if (PageBreakVisibility.SafeIsVisible(PageBreakAtEnd, report, row) && !IsTableOrMatrixCell(report) && !pages.CurrentPage.IsEmpty())
                pages.NextOrNew();
            SetPagePositionEnd(pages, last.Y + last.H);
        }

        public override bool CanSize(ReportLink link)
        {
            return !ReferenceEquals(link, Left) && !ReferenceEquals(link, Top) && !ReferenceEquals(link, Width) && !ReferenceEquals(link, Height);
        }
    }
}
