using System;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The Body of a report page: its items, height, style and the columns the body is laid out
    /// in. The column being filled during a layout is kept in the report's cache.
    /// </summary>
    [Serializable]
    public class Body : ReportLink
    {
        private const string ColumnCacheName = "bodycolumn";

        private ReportItems _reportItems;
        private RSize _height;
        private int _columns = 1;
        private RSize _columnWidth;
        private RSize _columnSpacing;
        private RSize _columnFirstPageTopOffset;
        private Style _style;

        internal Body(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "ReportItems":
                        _reportItems = new ReportItems(reportDefinition, this, xNode);
                        break;
                    case "Height":
                        _height = new RSize(reportDefinition, this, xNode, RelativeTo.Height);
                        break;
                    case "Columns":
                        _columns = Math.Max(1, XmlUtil.Integer(xNode.InnerText));
                        break;
                    case "ColumnWidth":
                        _columnWidth = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
                        break;
                    case "ColumnSpacing":
                        _columnSpacing = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
                        break;
                    case "ColumnFirstPageTopOffset":
                        _columnFirstPageTopOffset = new RSize(reportDefinition, this, xNode, RelativeTo.Height);
                        break;
                    case "Style":
                        _style = Style.GetOutputStyle(reportDefinition, this, xNode);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Body_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_height == null)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_Body_HeightNotSpecified"));
            if (_columnWidth == null)
                _columnWidth = RSize.CreateEmpty(reportDefinition, this, RelativeTo.Width);
            if (_columnSpacing == null)
                _columnSpacing = RSize.CreateEmpty(reportDefinition, this, RelativeTo.Width);
            if (_columnFirstPageTopOffset == null)
                _columnFirstPageTopOffset = RSize.CreateEmpty(reportDefinition, this, RelativeTo.Height);
        }

        internal ReportItems ReportItems { get { return _reportItems; } set { _reportItems = value; } }

        internal RSize Height { get { return _height; } set { _height = value; } }

        internal int Columns { get { return _columns; } set { _columns = value; } }

        internal RSize ColumnWidth
        {
            get { return _columnWidth; }
            set { _columnWidth = value; }
        }

        internal RSize ColumnSpacing { get { return _columnSpacing; } set { _columnSpacing = value; } }

        internal RSize ColumnFirstPageTopOffset { get { return _columnFirstPageTopOffset; } set { _columnFirstPageTopOffset = value; } }

        internal Style Style { get { return _style; } set { _style = value; } }

        internal override void FinalPass()
        {
            if (_reportItems != null)
                _reportItems.FinalPass();
            if (_style != null)
                _style.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _height?.LayoutFinalPass();
            _columnWidth.LayoutFinalPass();
            _columnSpacing.LayoutFinalPass();
            _columnFirstPageTopOffset.LayoutFinalPass();
            if (_reportItems != null)
                _reportItems.LayoutFinalPass();
        }

        internal void Run(IPresent ip, Row row)
        {
            ip.BodyStart(this);
            if (_reportItems != null)
                _reportItems.Run(ip, row);
            ip.BodyEnd(this);
        }

        /// <summary>
        /// Lays the items out from the top of the current page, inside the left margin.
        /// </summary>
        internal void RunPage(Pages pages)
        {
            if (_reportItems == null)
                return;
            ReportPage page = Parent as ReportPage;
            float left = page == null ? 0 : page.LeftMargin.Points;
            _reportItems.RunPage(pages, null, left);
        }

        internal int GetCurrentColumn(Report report)
        {
            object column = report.Cache.Get(this, ColumnCacheName);
            return column == null ? 0 : (int)column;
        }

        internal void SetCurrentColumn(Report report, int column)
        {
            report.Cache.AddReplace(this, ColumnCacheName, column);
        }

        /// <summary>
        /// Moves on to the next column and gives its index.
        /// </summary>
        internal int IncrCurrentColumn(Report report)
        {
            int column = GetCurrentColumn(report) + 1;
            SetCurrentColumn(report, column);
            return column;
        }
    }
}
