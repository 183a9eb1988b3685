using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Base of the items of a report: name, position and size, style, visibility and the common
    /// RDL elements, and the placing of an item on the pages of a paged layout.
    /// </summary>
    /// <remarks>
    /// Within a ReportItems container an item's YParents are the siblings above it. On a page the
    /// item keeps the designed gap below the lowest of them, whatever height they grew or shrank
    /// to; an item without YParents keeps its designed distance from the container's top.
    /// </remarks>
    [Serializable]
    public abstract class ReportItem : ReportLink, ISizeScope
    {
        private const string WorkClassCacheName = "reportitemwc";

        private Name _name;
        private Style _style;
        private Action _action;
        private RSize _top;
        private RSize _left;
        private RSize _height;
        private RSize _width;
        private int _zIndex;
        private Visibility _visibility;
        private Expression _toolTip;
        private Expression _label;
        private Expression _bookmark;
        private string _repeatWith;
        private Expression _minimumSpaceOnPage;
        private Expression _minimumSpaceInColumn;
        private List<CustomProperty> _customProperties;
        private string _dataElementName;
        private DataElementOutputEnum _dataElementOutput = DataElementOutputEnum.Auto;
        private Expression _originalDataElementOutput;
        private PageBreakVisibility _pageBreakAtStart;
        private PageBreakVisibility _pageBreakAtEnd;
        private List<ReportItem> _yParents;

        protected ReportItem(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            XmlAttribute nameAttribute = node == null || node.Attributes == null ? null : node.Attributes["Name"];
            if (nameAttribute != null && !string.IsNullOrEmpty(nameAttribute.Value))
                _name = new Name(nameAttribute.Value);
        }

        #region Properties
        internal Name Name
        {
            get { return _name; }
            set { _name = value; }
        }

        internal Style Style
        {
            get { return _style; }
            set { _style = value; }
        }

        internal Action Action { get { return _action; } set { _action = value; } }

        internal RSize Top
        {
            get { return _top; }
            set { _top = value; }
        }

        internal RSize Left
        {
            get { return _left; }
            set { _left = value; }
        }

        internal RSize Height
        {
            get { return _height; }
            set { _height = value; }
        }

        internal RSize Width
        {
            get { return _width; }
            set { _width = value; }
        }

        internal int ZIndex
        {
            get { return _zIndex; }
            set { _zIndex = value; }
        }

        internal Visibility Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }

        internal Expression ToolTip { get { return _toolTip; } set { _toolTip = value; } }

        internal Expression Label { get { return _label; } }

        internal Expression Bookmark { get { return _bookmark; } set { _bookmark = value; } }

        internal string RepeatWith { get { return _repeatWith; } }

        internal Expression MinimumSpaceOnPage { get { return _minimumSpaceOnPage; } set { _minimumSpaceOnPage = value; } }

        internal Expression MinimumSpaceInColumn { get { return _minimumSpaceInColumn; } set { _minimumSpaceInColumn = value; } }

        internal List<CustomProperty> CustomProperties { get { return _customProperties; } set { _customProperties = value; } }

        internal string DataElementName { get { return _dataElementName ?? (_name == null ? null : _name.Nm); } }

        internal DataElementOutputEnum DataElementOutput { get { return _dataElementOutput; } }

        /// <summary>
        /// The data element name as written, null when the definition leaves it out.
        /// </summary>
        internal string OriginalDataElementName { get { return _dataElementName; } set { _dataElementName = value; } }

        /// <summary>
        /// The data element output as written, null when the definition leaves it out.
        /// </summary>
        internal Expression OriginalDataElementOutput { get { return _originalDataElementOutput; } set { _originalDataElementOutput = value; } }

        internal PageBreakVisibility PageBreakAtStart
        {
            get { return _pageBreakAtStart; }
            set { _pageBreakAtStart = value; }
        }

        internal PageBreakVisibility PageBreakAtEnd
        {
            get { return _pageBreakAtEnd; }
            set { _pageBreakAtEnd = value; }
        }

        /// <summary>
        /// The siblings above this item that it is placed below; null when there are none.
        /// </summary>
        internal List<ReportItem> YParents
        {
            get { return _yParents; }
            set { _yParents = value; }
        }

        /// <summary>
        /// The height, or for an item with none the height of the item or row that holds it.
        /// </summary>
        internal float HeightOrOwnerHeight
        {
            get
            {
                if (_height != null)
                    return _height.Points;
                for (ReportLink link = Parent; link != null; link = link.Parent)
                {
                    if (link is TableRow row && row.Height != null)
                        return row.Height.Points;
                    if (link is ReportItem item && item.Height != null)
                        return item.Height.Points;
                }
                return 0;
            }
        }

        /// <summary>
        /// The height in points; an item without one inside a matrix cell takes the cell's
        /// height less its own top, and otherwise the height of what holds it.
        /// </summary>
        internal float HeightCalcPoints(Report report)
        {
            if (_height != null)
                return _height.Points;
            for (ReportLink link = Parent; link != null; link = link.Parent)
            {
                if (link is Matrix matrix && matrix.TryGetCellSize(report, out float _, out float cellHeight))
                    return Math.Max(0, cellHeight - (_top == null ? 0 : _top.Points));
                if (link is ReportItem)
                    break;
            }
            return HeightOrOwnerHeight;
        }

        /// <summary>
        /// The named style given through the LormeNixStyle custom property, if any.
        /// </summary>
        internal string NamedStyle
        {
            get
            {
                if (_customProperties == null)
                    return null;
                foreach (CustomProperty property in _customProperties)
                {
                    if (property.Name != null && property.Name.Source == "LormeNixStyle")
                        return property.Value == null ? null : property.Value.Source;
                }
                return null;
            }
        }
        #endregion

        #region Reading the definition
        /// <summary>
        /// Reads an element that every report item may have; false when the element is not one
        /// of them, so that the derived item reports it.
        /// </summary>
        internal bool ReportItemElement(XmlNode xNode)
        {
            switch (xNode.Name)
            {
                case "Style":
                    _style = Style.GetOutputStyle(OwnerReport, this, xNode);
                    break;
                case "Action":
                    _action = new Action(OwnerReport, this, xNode);
                    break;
                case "Top":
                    _top = new RSize(OwnerReport, this, xNode, RelativeTo.Height);
                    break;
                case "Left":
                    _left = new RSize(OwnerReport, this, xNode, RelativeTo.Width);
                    break;
                case "Height":
                    _height = new RSize(OwnerReport, this, xNode, RelativeTo.Height);
                    break;
                case "Width":
                    _width = new RSize(OwnerReport, this, xNode, RelativeTo.Width);
                    break;
                case "ZIndex":
                    _zIndex = XmlUtil.Integer(xNode.InnerText);
                    break;
                case "Visibility":
                    _visibility = new Visibility(OwnerReport, this, xNode);
                    break;
                case "ToolTip":
                    _toolTip = new Expression(OwnerReport, this, xNode, ExpressionType.String);
                    break;
                case "Label":
                    _label = new Expression(OwnerReport, this, xNode, ExpressionType.Variant);
                    break;
                case "Bookmark":
                    _bookmark = new Expression(OwnerReport, this, xNode, ExpressionType.String);
                    break;
                case "RepeatWith":
                    _repeatWith = xNode.InnerText;
                    break;
                case "MinimumSpaceOnPage":
                    _minimumSpaceOnPage = new Expression(OwnerReport, this, xNode, ExpressionType.ReportUnit);
                    break;
                case "MinimumSpaceInColumn":
                    _minimumSpaceInColumn = new Expression(OwnerReport, this, xNode, ExpressionType.ReportUnit);
                    break;
                case "CustomProperties":
                    _customProperties = ReadCustomProperties(xNode);
                    break;
                case "DataElementName":
                    _dataElementName = xNode.InnerText;
                    break;
                case "DataElementOutput":
                    if (!Enum.TryParse(xNode.InnerText, out _dataElementOutput))
                        _dataElementOutput = DataElementOutputEnum.Auto;
                    _originalDataElementOutput = new Expression(OwnerReport, this, xNode, ExpressionType.Enum);
                    break;
                case "Custom":
                    break;
                default:
                    return false;
            }
            return true;
        }

        private List<CustomProperty> ReadCustomProperties(XmlNode node)
        {
            List<CustomProperty> properties = new List<CustomProperty>();
            foreach (XmlNode propertyNode in node.ChildNodes)
            {
                if (propertyNode.NodeType != XmlNodeType.Element)
                    continue;
                if (propertyNode.Name != "CustomProperty")
                {
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportItem_UnknownCustomProperties"), propertyNode.Name));
                    continue;
                }
                Expression name = null;
                Expression value = null;
                foreach (XmlNode child in propertyNode.ChildNodes)
                {
                    if (child.NodeType != XmlNodeType.Element)
                        continue;
                    if (child.Name == "Name")
                        name = new Expression(OwnerReport, this, child, ExpressionType.String);
                    else if (child.Name == "Value")
                        value = new Expression(OwnerReport, this, child, ExpressionType.Variant);
                    else
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportItem_UnknownCustomProperty"), child.Name));
                }
                if (name == null || value == null)
                    OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_ReportItem_RequiredElement"));
                else
                    properties.Add(new CustomProperty(name, value));
            }
            return properties;
        }

        internal override void FinalPass()
        {
            OwnerReport.AddReportItem(this);
            if (_style != null)
                _style.FinalPass();
            if (_action != null)
                _action.FinalPass();
            if (_visibility != null)
                _visibility.FinalPass();
            if (_toolTip != null)
                _toolTip.FinalPass();
            if (_label != null)
                _label.FinalPass();
            if (_bookmark != null)
                _bookmark.FinalPass();
            if (_minimumSpaceOnPage != null)
                _minimumSpaceOnPage.FinalPass();
            if (_minimumSpaceInColumn != null)
                _minimumSpaceInColumn.FinalPass();
            if (_pageBreakAtStart != null)
                _pageBreakAtStart.FinalPass();
            if (_pageBreakAtEnd != null)
                _pageBreakAtEnd.FinalPass();
            if (_customProperties != null)
            {
                foreach (CustomProperty property in _customProperties)
                {
                    property.Name.FinalPass();
                    property.Value.FinalPass();
                }
            }
        }

        internal override void LayoutFinalPass()
        {
            if (_top != null)
                _top.LayoutFinalPass();
            if (_left != null)
                _left.LayoutFinalPass();
            if (_height != null)
                _height.LayoutFinalPass();
            if (_width != null)
                _width.LayoutFinalPass();
        }

        internal override RelativeTo GetRelativeDimension(Expression expression, out bool isCustomProperty)
        {
            isCustomProperty = false;
            if (_customProperties != null)
            {
                foreach (CustomProperty property in _customProperties)
                {
                    if (ReferenceEquals(property.Value, expression) || ReferenceEquals(property.Name, expression))
                    {
                        isCustomProperty = true;
                        return RelativeTo.Width;
                    }
                }
            }
            if (ReferenceEquals(expression, _minimumSpaceOnPage) || ReferenceEquals(expression, _minimumSpaceInColumn))
                return RelativeTo.Height;
            return base.GetRelativeDimension(expression, out isCustomProperty);
        }
        #endregion

        #region Names
        /// <summary>
        /// The path of the item in the definition, such as Body->Table1->Textbox3.
        /// </summary>
        internal string SourcePath()
        {
            List<string> parts = new List<string>();
            for (ReportLink link = this; link != null && !(link is ReportDefn); link = link.Parent)
            {
                switch (link)
                {
                    case ReportItem item:
                        parts.Add(item.Name == null ? item.GetType().Name : item.Name.Nm);
                        break;
                    case Body _:
                        parts.Add("Body");
                        break;
                    case PageHeader _:
                        parts.Add("PageHeader");
                        break;
                    case PageFooter _:
                        parts.Add("PageFooter");
                        break;
                }
            }
            parts.Reverse();
            return string.Join("->", parts);
        }

        public override string ToString()
        {
            return _name == null ? GetType().Name : _name.Nm;
        }
        #endregion

        #region Running
        internal bool IsHidden(Report report, Row row)
        {
            return _visibility != null && _visibility.IsHidden(report, row);
        }

        /// <summary>
        /// Runs the item for a renderer that is not paged; a derived item adds its content.
        /// </summary>
        internal virtual void Run(IPresent ip, Row row)
        {
        }

        /// <summary>
        /// Lays the item out on the pages; a derived item adds its page items.
        /// </summary>
        internal virtual void RunPage(Pages pages, Row row)
        {
        }

        /// <summary>
        /// The table cell that holds the item, as the designer records it.
        /// </summary>
        internal TableCell TC { get; set; }

        /// <summary>
        /// Whether the item stands in a matrix, as the designer records it.
        /// </summary>
        internal bool IsInMatrix { get; set; }

        /// <summary>
        /// True when the item is (inside) a cell of a table or matrix, where page breaks are not
        /// taken.
        /// </summary>
        internal bool IsTableOrMatrixCell(Report report)
        {
            for (ReportLink link = Parent; link != null; link = link.Parent)
            {
                if (link is TableCell || link is Matrix)
                    return true;
                if (link is Body || link is PageHeader || link is PageFooter)
                    return false;
            }
            return false;
        }

        /// <summary>
        /// The bounds of the item in the definition, in points.
        /// </summary>
        internal RectangleF CalculateActualItemBounds()
        {
            return new RectangleF(_left == null ? 0 : _left.Points, _top == null ? 0 : _top.Points,
                _width == null ? 0 : _width.Points, _height == null ? 0 : _height.Points);
        }

        internal float LeftCalc(Report report)
        {
            return _left == null ? 0 : _left.Points;
        }

        /// <summary>
        /// The width in points; an item without one takes the width of the item that holds it
        /// less its own left.
        /// </summary>
        internal float WidthCalcPoints(Report report)
        {
            if (_width != null)
                return _width.Points;
            for (ReportLink link = Parent; link != null; link = link.Parent)
            {
                if (link is Matrix matrix && matrix.TryGetCellSize(report, out float cellWidth, out float _))
                    return Math.Max(0, cellWidth - LeftCalc(report));
                if (link is ReportItem item && item.Width != null)
                    return Math.Max(0, item.Width.Points - LeftCalc(report));
                if (link is TableCell cell)
                    return cell.GetWidth(report);
            }
            ReportPage page = OwnerReportPage;
            return page == null ? 0 : (float)Math.Max(0, page.GetContentWidth() - LeftCalc(report));
        }

        /// <summary>
        /// The horizontal offset the item's container gives it.
        /// </summary>
        internal float GetOffsetCalc(Report report)
        {
            return GetWorkClass(report).XOffset;
        }

        internal void SetXOffset(Report report, float xOffset)
        {
            GetWorkClass(report).XOffset = xOffset;
        }

        /// <summary>
        /// Notes where on the pages the item starts, before any page break it takes.
        /// </summary>
        internal void SetPagePositionBegin(Pages pages)
        {
            WorkClass wc = GetWorkClass(pages.Report);
            wc.BeginPage = pages.CurrentPage;
            wc.BeginYOffset = pages.CurrentPage == null ? 0 : pages.CurrentPage.YOffset;
            wc.EndPage = null;
        }

        /// <summary>
        /// Where the item ended in its last placing, or the fallback when it placed nothing.
        /// </summary>
        internal float GetLayoutBottom(Report report, float fallback)
        {
            WorkClass wc = GetWorkClass(report);
            return wc.EndPage == null ? fallback : wc.Bottom;
        }

        /// <summary>
        /// Notes where the item ended, which the items below it are placed from.
        /// </summary>
        internal void SetPagePositionEnd(Pages pages, float bottom)
        {
            WorkClass wc = GetWorkClass(pages.Report);
            wc.EndPage = pages.CurrentPage;
            wc.Bottom = bottom;
        }

        /// <summary>
        /// Notes the top that the items inside this container are placed from.
        /// </summary>
        internal void SetContainerTop(Pages pages, float top)
        {
            GetWorkClass(pages.Report).ContainerTop = top;
        }

        /// <summary>
        /// Places a page item for this report item: its position below its YParents, its size,
        /// its resolved style and the texts of its bookmark, tooltip and action.
        /// </summary>
        internal void SetPagePositionAndStyle(Report report, PageItem pageItem, Row row, Pages pages)
        {
            Page page = pages.CurrentPage;
            pageItem.X = page.XOffset + GetOffsetCalc(report) + LeftCalc(report);
            pageItem.Y = CalculateTop(pages);
            pageItem.W = WidthCalcPoints(report);
            pageItem.H = _height == null ? HeightCalcPoints(report) : _height.Points;
            pageItem.ZIndex = _zIndex;
            pageItem.BodyColumn = pages.CurrentBodyColumn();
            pageItem.FlowColumn = pages.CurrentFlowColumn();

            Style style = _style ?? Style.GetOutputStyle(OwnerReport, this, null);
            StyleInfo styleInfo = style == null ? new StyleInfo() : style.GetRecursiveStyleInfo(report, row, false);
            styleInfo.InitDefaultValueForInheritedValue(false);
            if (styleInfo.BackgroundImage != null)
            {
                styleInfo.BackgroundImage.X = pageItem.X;
                styleInfo.BackgroundImage.Y = pageItem.Y;
                styleInfo.BackgroundImage.W = pageItem.W;
                styleInfo.BackgroundImage.H = pageItem.H;
            }
            pageItem.SI = styleInfo;

            if (_bookmark != null)
                pageItem.Bookmark = _bookmark.EvaluateString(report, row);
            if (_toolTip != null)
                pageItem.Tooltip = _toolTip.EvaluateString(report, row);
            if (_action != null)
            {
                pageItem.Hyperlink = _action.EvaluateHyperlink(report, row);
                pageItem.BookmarkLink = _action.EvaluateBookmarkLink(report, row);
            }
        }

        /// <summary>
        /// The top of the item on the current page: the designed gap below the lowest of its
        /// YParents that ended on this page, else its designed distance below the container top.
        /// </summary>
        private float CalculateTop(Pages pages)
        {
            Report report = pages.Report;
            Page page = pages.CurrentPage;
            float top = _top == null ? 0 : _top.Points;
            float containerTop = page.YOffset;
            float result = containerTop + top;
            if (_yParents != null)
            {
                foreach (ReportItem parent in _yParents)
                {
                    WorkClass parentWork = parent.GetWorkClass(report);
                    if (parentWork.EndPage != page)
                        continue;
                    float designedBottom = (parent.Top == null ? 0 : parent.Top.Points) + (parent.Height == null ? 0 : parent.Height.Points);
                    float gap = Math.Max(0, top - designedBottom);
                    result = Math.Max(result, parentWork.Bottom + gap);
                }
                if (result > containerTop + top)
                    return result;
            }
            return result;
        }

        /// <summary>
        /// Moves the item to a new page (or column) when less room is left than its
        /// MinimumSpaceOnPage (MinimumSpaceInColumn) asks for, or when it does not fit at all on
        /// a page that holds other items; true when it moved.
        /// </summary>
        internal bool EnforceMinimumSpaceRequirements(Pages pages, Report report, Row row, PageItem pageItem)
        {
            if (PagebreakForMinimumSpace(pages, report, row, pageItem.Y))
            {
                pageItem.Y = pages.CurrentPage.YOffset;
                return true;
            }
            return false;
        }

        internal bool PagebreakForMinimumSpace(Pages pages, Report report, Row row, float y)
        {
            if (IsTableOrMatrixCell(report))
                return false;
            Page page = pages.CurrentPage;
            float room = page.BottomOfPage - y;
            float column = EvaluateSpace(report, row, _minimumSpaceInColumn);
            if (column > 0 && room < column && !page.IsEmpty())
            {
                pages.NextOrNewColumn(page);
                return true;
            }
            float onPage = EvaluateSpace(report, row, _minimumSpaceOnPage);
            if (onPage > 0 && room < onPage && !page.IsEmpty())
            {
                pages.NextOrNew();
                return true;
            }
            return false;
        }

        private float EvaluateSpace(Report report, Row row, Expression space)
        {
            if (space == null || string.IsNullOrWhiteSpace(space.Source))
                return 0;
            string key = ReferenceEquals(space, _minimumSpaceOnPage) ? "RDLEngine_TableRow_MinimumSpaceOnPageParseErrorFormat" : "RDLEngine_TableRow_MinimumSpaceInColumnParseErrorFormat";
            return (float)RSize.Evaluate(report, row, space, RSizeUnit.Points, key, _name == null ? null : _name.Nm);
        }

        /// <summary>
        /// The final check of a placed item: one that runs past the bottom of a page that holds
        /// other items goes to the next page. Inside a scaling panel that keeps only the items of
        /// its first page, the item is marked Excluded instead.
        /// </summary>
        internal void SizeFinalPass(Report report, PageItem pageItem, Pages pages, Row row)
        {
            Page page = pages.CurrentPage;
            if (pageItem.Y + pageItem.H <= page.BottomOfPage || IsTableOrMatrixCell(report))
                return;
            if (TryGetAncestor(out ScalingPanel scalingPanel) && scalingPanel.ExcludeItemsNotOnFirstPage)
            {
                pageItem.Excluded = true;
                return;
            }
            if (page.IsEmpty() || pageItem.Y <= page.TopOfPage)
                return;
            pages.NextOrNew();
            pageItem.Y = pages.CurrentPage.YOffset;
            pageItem.BodyColumn = pages.CurrentBodyColumn();
        }

        internal void SetCurrentFlowColumn(Report report, int flowColumn)
        {
            GetWorkClass(report).FlowColumn = flowColumn;
        }

        internal int GetCurrentFlowColumn(Report report)
        {
            return GetWorkClass(report).FlowColumn;
        }

        /// <summary>
        /// The page item of the nearest dynamic panel of type TItem that holds the page item's
        /// source, searched on the page item's own page; null when there is none.
        /// </summary>
        internal static TPageItem GetParentDynamicPanel<TItem, TPageItem>(Pages pages, PageItem pageItem)
            where TItem : ReportItem
            where TPageItem : PageItem
        {
            if (pageItem == null || pageItem.SourceItem == null || pageItem.Page == null)
                return null;
            for (ReportLink link = pageItem.SourceItem.Parent; link != null; link = link.Parent)
            {
                if (link is Body && pages.SubreportMap.TryGetValue(link.ObjectNumber, out Subreport subreport))
                    link = subreport;
                if (link is TItem panel)
                {
                    Page page = pageItem.Page;
                    for (int index = page.Count - 1; index >= 0; index--)
                    {
                        if (page[index] is TPageItem candidate && candidate != pageItem && ReferenceEquals(candidate.SourceItem, panel))
                            return candidate;
                    }
                    return null;
                }
            }
            return null;
        }
        #endregion

        #region ISizeScope
        public virtual bool CanSize(ReportLink link)
        {
            return link.Parent != this;
        }

        public virtual double GetScopeWidth(ReportLink link)
        {
            return _width == null || ReferenceEquals(link, _width) ? 0 : _width.PointsDouble;
        }

        public virtual double GetScopeHeight(ReportLink link)
        {
            return _height == null || ReferenceEquals(link, _height) ? 0 : _height.PointsDouble;
        }

        public virtual double GetPageWidth(ReportLink link)
        {
            ReportPage page = OwnerReportPage;
            return page == null ? 0 : page.GetPageWidth(link);
        }

        public virtual double GetPageHeight(ReportLink link)
        {
            ReportPage page = OwnerReportPage;
            return page == null ? 0 : page.GetPageHeight(link);
        }
        #endregion

        private WorkClass GetWorkClass(Report report)
        {
            WorkClass wc = report.Cache.Get(this, WorkClassCacheName) as WorkClass;
            if (wc == null)
            {
                wc = new WorkClass();
                report.Cache.Add(this, WorkClassCacheName, wc);
            }
            return wc;
        }

        /// <summary>
        /// Where the item stands in the layout of one run.
        /// </summary>
        private sealed class WorkClass
        {
            internal float XOffset;
            internal Page BeginPage;
            internal float BeginYOffset;
            internal Page EndPage;
            internal float Bottom;
            internal float ContainerTop;
            internal int FlowColumn;
        }
    }
}
