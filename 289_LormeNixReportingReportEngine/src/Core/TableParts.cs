using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The TableColumns of a table: one width per column.
    /// </summary>
    [Serializable]
    internal class TableColumns : ReportLinkList<TableColumn>
    {
        internal TableColumns(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "TableColumn", "RDLEngine_TableColumns", (r, p, n) => new TableColumn(r, p, n))
        {
        }

        /// <summary>
        /// The width, in points, of what holds the table: the item it stands in, else the page's
        /// content width.
        /// </summary>
        internal double GetParentWidth()
        {
            for (ReportLink link = Parent == null ? null : Parent.Parent; link != null; link = link.Parent)
            {
                if (link is ReportItem item && item.Width != null)
                    return item.Width.Points;
            }
            ReportPage page = OwnerReportPage;
            return page == null ? 0 : page.GetContentWidth();
        }
    }

    /// <summary>
    /// A column of a table: its width, and whether it shows.
    /// </summary>
    [Serializable]
    internal class TableColumn : ReportLink
    {
        private RSize _width;
        private Visibility _visibility;
        private Expression _dynamicWidth;

        internal TableColumn(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Width":
                        _width = new RSize(reportDefinition, this, xNode, RelativeTo.Width);
                        break;
                    case "Visibility":
                        _visibility = new Visibility(reportDefinition, this, xNode);
                        break;
                    case "DynamicWidth":
                        _dynamicWidth = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
                        break;
                    case "FixedHeader":
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_TableColumn_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_width == null)
            {
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_TableColumn_RequiredElement"));
                _width = RSize.CreateEmpty(reportDefinition, this, RelativeTo.Width);
            }
        }

        internal RSize Width { get { return _width; } }

        /// <summary>
        /// The column's width as written, which the designer sets.
        /// </summary>
        internal RSize FixedWidth { get { return _width; } set { _width = value; } }

        internal Visibility Visibility { get { return _visibility; } set { _visibility = value; } }

        internal override void FinalPass()
        {
            _visibility?.FinalPass();
            _dynamicWidth?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _width.LayoutFinalPass();
        }

        internal bool IsHidden(Report report, Row row)
        {
            return _visibility != null && _visibility.IsHidden(report, row);
        }

        /// <summary>
        /// The width in points, or the one its DynamicWidth expression gives for the run.
        /// </summary>
        internal float GetWidth(Report report, Row row)
        {
            if (_dynamicWidth != null && !string.IsNullOrWhiteSpace(_dynamicWidth.Source))
                return (float)RSize.Evaluate(report, row, _dynamicWidth, RSizeUnit.Points, "RDLEngine_TableColumn_UnknownElement", null);
            return _width.Points;
        }

        internal Expression DynamicWidth { get { return _dynamicWidth; } set { _dynamicWidth = value; } }
    }

    /// <summary>
    /// The TableRows of a header, footer, group or details part of a table.
    /// </summary>
    [Serializable]
    internal class TableRows : ReportLinkList<TableRow>
    {
        internal TableRows(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "TableRow", "RDLEngine_TableRows", (r, p, n) => new TableRow(r, p, n))
        {
        }

        internal void Run(IPresent ip, Row row)
        {
            foreach (TableRow tableRow in Items)
                tableRow.Run(ip, row);
        }

        internal void RunPage(Pages pages, Row row)
        {
            foreach (TableRow tableRow in Items)
                tableRow.RunPage(pages, row);
        }
    }

    /// <summary>
    /// A row of a table: its cells, its height and the values worked out around it.
    /// </summary>
    [Serializable]
    public class TableRow : ReportLink
    {
        private TableCells _tableCells;
        private RSize _height;
        private Visibility _visibility;
        private Expression _minimumSpaceOnPage;
        private Expression _minimumSpaceInColumn;
        private PrecalculatedValues _beforeCalculatedValues;
        private PrecalculatedValues _afterCalculatedValues;

        internal TableRow(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Height":
                        _height = new RSize(reportDefinition, this, xNode, RelativeTo.Height);
                        break;
                    case "Visibility":
                        _visibility = new Visibility(reportDefinition, this, xNode);
                        break;
                    case "MinimumSpaceOnPage":
                        _minimumSpaceOnPage = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
                        break;
                    case "MinimumSpaceInColumn":
                        _minimumSpaceInColumn = new Expression(reportDefinition, this, xNode, ExpressionType.ReportUnit);
                        break;
                    case "BeforeRowPrecalculatedValues":
                        _beforeCalculatedValues = new PrecalculatedValues(reportDefinition, this, xNode);
                        break;
                    case "AfterRowPrecalculatedValues":
                        _afterCalculatedValues = new PrecalculatedValues(reportDefinition, this, xNode);
                        break;
                    case "TableCells":
                        _tableCells = new TableCells(reportDefinition, this, xNode);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_TableRow_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_height == null)
            {
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_TableRow_HeightRequired"));
                _height = RSize.CreateEmpty(reportDefinition, this, RelativeTo.Height);
            }
            if (_tableCells == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_TableRow_TableCellsRequired"));
        }

        /// <summary>
        /// The row's cells as written (TableCells), which the designer edits in place.
        /// </summary>
        internal TableCells TableCells { get { return _tableCells; } set { _tableCells = value; } }

        private List<TableCell> _cells { get { return _tableCells?.Items ?? new List<TableCell>(); } }

        internal Expression MinimumSpaceOnPage { get { return _minimumSpaceOnPage; } set { _minimumSpaceOnPage = value; } }

        internal Expression MinimumSpaceInColumn { get { return _minimumSpaceInColumn; } set { _minimumSpaceInColumn = value; } }

        internal RSize Height { get { return _height; } set { _height = value; } }

        internal Visibility Visibility { get { return _visibility; } set { _visibility = value; } }

        internal PrecalculatedValues BeforePrecalcValues { get { return _beforeCalculatedValues; } set { _beforeCalculatedValues = value; } }

        internal PrecalculatedValues AfterPrecalcValues { get { return _afterCalculatedValues; } set { _afterCalculatedValues = value; } }

        internal Table Table
        {
            get
            {
                TryGetAncestor(out Table table);
                return table;
            }
        }

        internal override void FinalPass()
        {
            _visibility?.FinalPass();
            _minimumSpaceOnPage?.FinalPass();
            _minimumSpaceInColumn?.FinalPass();
            _beforeCalculatedValues?.FinalPass();
            _afterCalculatedValues?.FinalPass();
            int column = 0;
            foreach (TableCell cell in _cells)
            {
                cell.ColumnIndex = column;
                column += cell.ColSpan;
                cell.FinalPass();
            }
            Table table = Table;
            if (table != null && table.TableColumns != null && column != table.TableColumns.Items.Count)
                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Table_ColumnsNumberError"), table.Name == null ? null : table.Name.Nm));
        }

        internal override void LayoutFinalPass()
        {
            _height.LayoutFinalPass();
            foreach (TableCell cell in _cells)
                cell.LayoutFinalPass();
        }

        internal override RelativeTo GetRelativeDimension(Expression expression, out bool isCustomProperty)
        {
            isCustomProperty = false;
            if (ReferenceEquals(expression, _minimumSpaceOnPage) || ReferenceEquals(expression, _minimumSpaceInColumn))
                return RelativeTo.Height;
            return base.GetRelativeDimension(expression, out isCustomProperty);
        }

        internal void Run(IPresent ip, Row row)
        {
            Report report = ip.Report();
            if (_visibility != null && _visibility.IsHidden(report, row))
                return;
            _beforeCalculatedValues?.RunEvaluate(report, row);
            if (ip.TableRowStart(this, row))
            {
                Table table = Table;
                foreach (TableCell cell in _cells)
                {
                    if (table != null && table.IsColumnHidden(report, row, cell.ColumnIndex))
                        continue;
                    ip.TableCellStart(cell, row);
                    cell.ReportItems?.Run(ip, row);
                    ip.TableCellEnd(cell, row);
                }
                ip.TableRowEnd(this, row);
            }
            _afterCalculatedValues?.RunEvaluate(report, row);
        }

        /// <summary>
        /// Places the row below the last one: a row that does not fit (or leaves less room than
        /// its minimum spaces ask for) starts a new page, with the table's repeated header; the
        /// row is as high as its tallest cell.
        /// </summary>
        internal void RunPage(Pages pages, Row row)
        {
            Report report = pages.Report;
            if (_visibility != null && _visibility.IsHidden(report, row))
                return;
            _beforeCalculatedValues?.RunEvaluate(report, row);
            Table table = Table;
            Page page = pages.CurrentPage;
            float height = _height.Points;
            float onPage = EvaluateSpace(report, row, _minimumSpaceOnPage, "RDLEngine_TableRow_MinimumSpaceOnPageParseErrorFormat");
            float inColumn = EvaluateSpace(report, row, _minimumSpaceInColumn, "RDLEngine_TableRow_MinimumSpaceInColumnParseErrorFormat");
            float needed = Math.Max(height, Math.Max(onPage, inColumn));
            if (page.YOffset + needed > page.BottomOfPage && !page.IsEmpty() && table != null && !table.IsTableOrMatrixCell(report))
            {
                if (inColumn > onPage)
                    pages.NextOrNewColumn(page);
                else
                    pages.NextOrNew();
                table.RepeatHeaderOnNewPage(pages, row);
                page = pages.CurrentPage;
            }

            float top = page.YOffset;
            float bottom = top + height;
            foreach (TableCell cell in _cells)
            {
                if (table != null && table.IsColumnHidden(report, row, cell.ColumnIndex))
                    continue;
                page.YOffset = top;
                float x = table == null ? 0 : table.GetColumnOffset(report, row, cell.ColumnIndex);
                if (cell.ReportItems != null)
                {
                    cell.ReportItems.RunPage(pages, row, (table == null ? 0 : table.GetOffsetCalc(report) + table.LeftCalc(report)) + x);
                    foreach (ReportItem item in cell.ReportItems.Items)
                        bottom = Math.Max(bottom, item.GetLayoutBottom(report, top + height));
                }
                if (pages.CurrentPage != page)
                    page = pages.CurrentPage;
            }
            page.YOffset = bottom;
            _afterCalculatedValues?.RunEvaluate(report, row);
        }

        private float EvaluateSpace(Report report, Row row, Expression space, string errorKey)
        {
            if (space == null || string.IsNullOrWhiteSpace(space.Source))
                return 0;
            return (float)RSize.Evaluate(report, row, space, RSizeUnit.Points, errorKey, null);
        }
    }

    /// <summary>
    /// A cell of a table row: one report item, across ColSpan columns.
    /// </summary>
    [Serializable]
    public class TableCell : ReportLink
    {
        private ReportItems _reportItems;
        private int _colSpan = 1;

        /// <summary>
        /// A cell that starts at the column given (a cell the designer inserts).
        /// </summary>
        internal TableCell(ReportDefn reportDefinition, ReportLink parent, XmlNode node, int columnIndex)
            : this(reportDefinition, parent, node)
        {
            ColumnIndex = columnIndex;
        }

        internal TableCell(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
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
                    case "ColSpan":
                        _colSpan = Math.Max(1, XmlUtil.Integer(xNode.InnerText));
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_TableCell_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_reportItems == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_TableCell_RequiredElement"));
            else if (_reportItems.Items.Count > 1)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_TableCell_OneElementAllowed"));
        }

        internal ReportItems ReportItems { get { return _reportItems; } set { _reportItems = value; } }

        internal int ColSpan { get { return _colSpan; } set { _colSpan = value; } }

        /// <summary>
        /// The index of the first column the cell covers.
        /// </summary>
        internal int ColumnIndex { get; set; }

        internal override void FinalPass()
        {
            _reportItems?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _reportItems?.LayoutFinalPass();
        }

        /// <summary>
        /// The width of the columns the cell covers, in points.
        /// </summary>
        internal float GetWidth(Report report)
        {
            TryGetAncestor(out Table table);
            if (table == null || table.TableColumns == null)
                return 0;
            float width = 0;
            for (int i = ColumnIndex; i < ColumnIndex + _colSpan && i < table.TableColumns.Items.Count; i++)
                width += table.TableColumns.Items[i].Width.Points;
            return width;
        }
    }

    /// <summary>
    /// A Header or Footer of a table or table group: rows, which may repeat on each page.
    /// </summary>
    [Serializable]
    public abstract class TableSection : ReportLink
    {
        private TableRows _tableRows;
        private bool _repeatOnNewPage;

        protected TableSection(ReportDefn reportDefinition, ReportLink parent, XmlNode node, string unknownElementKey, string requiredElementKey)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "TableRows":
                        _tableRows = new TableRows(reportDefinition, this, xNode);
                        break;
                    case "RepeatOnNewPage":
                        _repeatOnNewPage = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "FixedHeader":
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString(unknownElementKey), xNode.Name));
                        break;
                }
            }
            if (_tableRows == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString(requiredElementKey));
        }

        internal TableRows TableRows { get { return _tableRows; } set { _tableRows = value; } }

        internal bool RepeatOnNewPage { get { return _repeatOnNewPage; } set { _repeatOnNewPage = value; } }

        internal override void FinalPass()
        {
            _tableRows?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _tableRows?.LayoutFinalPass();
        }

        internal void RunPage(Pages pages, Row row)
        {
            _tableRows?.RunPage(pages, row);
        }
    }

    [Serializable]
    public class Header : TableSection
    {
        internal Header(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "RDLEngine_Header_RequiredElement", "RDLEngine_Header_RequiredElement")
        {
        }

        internal void Run(IPresent ip, Row row)
        {
            ip.TableHeaderStart(this, row);
            TableRows?.Run(ip, row);
            ip.TableHeaderEnd(this, row);
        }
    }

    [Serializable]
    public class Footer : TableSection
    {
        internal Footer(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "RDLEngine_Footer_UnknownElement", "RDLEngine_Footer_RequiredElement")
        {
        }

        internal void Run(IPresent ip, Row row)
        {
            ip.TableFooterStart(this, row);
            TableRows?.Run(ip, row);
            ip.TableFooterEnd(this, row);
        }
    }

    /// <summary>
    /// The TableGroups of a table, outermost first.
    /// </summary>
    [Serializable]
    internal class TableGroups : ReportLinkList<TableGroup>
    {
        internal TableGroups(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node, "TableGroup", "RDLEngine_TableGroups", (r, p, n) => new TableGroup(r, p, n))
        {
        }
    }

    /// <summary>
    /// A group of a table: its grouping and sorting, and the header and footer rows around each
    /// of its instances.
    /// </summary>
    [Serializable]
    internal class TableGroup : ReportLink
    {
        private Grouping _grouping;
        private Sorting _sorting;
        private Header _header;
        private Footer _footer;
        private Visibility _visibility;

        internal TableGroup(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Grouping":
                        _grouping = new Grouping(reportDefinition, this, xNode);
                        break;
                    case "Sorting":
                        _sorting = new Sorting(reportDefinition, this, xNode);
                        break;
                    case "Header":
                        _header = new Header(reportDefinition, this, xNode);
                        break;
                    case "Footer":
                        _footer = new Footer(reportDefinition, this, xNode);
                        break;
                    case "Visibility":
                        _visibility = new Visibility(reportDefinition, this, xNode);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_TableGroup_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_grouping == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_TableGroup_RequiredElement"));
        }

        internal Grouping Grouping { get { return _grouping; } set { _grouping = value; } }

        internal Sorting Sorting { get { return _sorting; } set { _sorting = value; } }

        internal Header Header { get { return _header; } set { _header = value; } }

        internal Footer Footer { get { return _footer; } set { _footer = value; } }

        internal Visibility Visibility { get { return _visibility; } set { _visibility = value; } }

        internal override void FinalPass()
        {
            _grouping?.FinalPass();
            _sorting?.FinalPass();
            _header?.FinalPass();
            _footer?.FinalPass();
            _visibility?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _header?.LayoutFinalPass();
            _footer?.LayoutFinalPass();
        }
    }

    /// <summary>
    /// The Details of a table: the rows that repeat for each data row, or for each instance of
    /// its own grouping.
    /// </summary>
    [Serializable]
    internal class Details : ReportLink
    {
        private TableRows _tableRows;
        private Grouping _grouping;
        private Sorting _sorting;
        private Visibility _visibility;
        private PrecalculatedValues _beforeCalculatedValues;

        internal Details(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "TableRows":
                        _tableRows = new TableRows(reportDefinition, this, xNode);
                        break;
                    case "Grouping":
                        _grouping = new Grouping(reportDefinition, this, xNode);
                        break;
                    case "Sorting":
                        _sorting = new Sorting(reportDefinition, this, xNode);
                        break;
                    case "Visibility":
                        _visibility = new Visibility(reportDefinition, this, xNode);
                        break;
                    case "BeforeDetailsPrecalculatedValues":
                    case "BeforePrecalculatedValues":
                        _beforeCalculatedValues = new PrecalculatedValues(reportDefinition, this, xNode);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Details_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_tableRows == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Details_RequiredElement"));
        }

        internal TableRows TableRows { get { return _tableRows; } set { _tableRows = value; } }

        /// <summary>
        /// The grouping of the details, when they repeat per group rather than per row.
        /// </summary>
        internal Grouping Grouping { get { return _grouping != null && _grouping.IsPopulated ? _grouping : null; } set { _grouping = value; } }

        internal Sorting Sorting { get { return _sorting; } set { _sorting = value; } }

        internal Visibility Visibility { get { return _visibility; } set { _visibility = value; } }

        internal PrecalculatedValues BeforeCalculatedValues { get { return _beforeCalculatedValues; } }

        internal PrecalculatedValues BeforeDetailsPrecalcValues { get { return _beforeCalculatedValues; } set { _beforeCalculatedValues = value; } }

        internal override void FinalPass()
        {
            _tableRows?.FinalPass();
            _grouping?.FinalPass();
            _sorting?.FinalPass();
            _visibility?.FinalPass();
            _beforeCalculatedValues?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            _tableRows?.LayoutFinalPass();
        }
    }
}
