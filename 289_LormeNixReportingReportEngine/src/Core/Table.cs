using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Table: columns, a header, groups each with a header and footer, the detail rows and a
    /// footer, over the rows of a data set.
    /// </summary>
    [Serializable]
    public class Table : DataRegion
    {
        private const string HeaderCacheName = "tableheaderrow";
        private const string RepeatingCacheName = "tableheaderrepeating";

        private TableColumns _tableColumns;
        private Header _header;
        private TableGroups _tableGroups;
        private Details _details;
        private Footer _footer;
        private bool _fillPage;
        private string _detailDataElementName;
        private string _detailDataCollectionName;
        private Expression _detailDataElementOutput;

        internal Table(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "TableColumns":
                        _tableColumns = new TableColumns(reportDefinition, this, xNode);
                        break;
                    case "Header":
                        _header = new Header(reportDefinition, this, xNode);
                        break;
                    case "TableGroups":
                        _tableGroups = new TableGroups(reportDefinition, this, xNode);
                        break;
                    case "Details":
                        _details = new Details(reportDefinition, this, xNode);
                        break;
                    case "Footer":
                        _footer = new Footer(reportDefinition, this, xNode);
                        break;
                    case "FillPage":
                        _fillPage = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "DetailDataElementName":
                        _detailDataElementName = xNode.InnerText;
                        break;
                    case "DetailDataCollectionName":
                        _detailDataCollectionName = xNode.InnerText;
                        break;
                    case "DetailDataElementOutput":
                        _detailDataElementOutput = new Expression(reportDefinition, this, xNode, ExpressionType.Enum);
                        break;
                    case "RepeatCount":
                        RepeatCount = new Expression(reportDefinition, this, xNode, ExpressionType.Integer);
                        break;
                    default:
                        if (!DataRegionElement(xNode))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Table_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_tableColumns == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Table_TableColumnsRequired"));
            DataRegionFinish();
        }

        #region Properties
        internal TableColumns TableColumns { get { return _tableColumns; } set { _tableColumns = value; } }

        /// <summary>
        /// The number of columns of the table.
        /// </summary>
        internal int ColumnCount { get { return _tableColumns == null ? 0 : _tableColumns.Items.Count; } }

        /// <summary>
        /// The width, in points, that the designer gives each star-sized column.
        /// </summary>
        internal double StarSizingWidth { get; set; }

        internal Header Header { get { return _header; } set { _header = value; } }

        internal TableGroups TableGroups { get { return _tableGroups; } set { _tableGroups = value; } }

        internal Details Details { get { return _details; } set { _details = value; } }

        internal Footer Footer { get { return _footer; } set { _footer = value; } }

        internal bool FillPage { get { return _fillPage; } set { _fillPage = value; } }

        internal string DetailDataElementName { get { return _detailDataElementName ?? "Detail"; } }

        /// <summary>
        /// The detail data element name as written, null when the definition leaves it out.
        /// </summary>
        internal string OriginalDetailDataElementName { get { return _detailDataElementName; } set { _detailDataElementName = value; } }

        internal string OriginalDetailDataCollectionName { get { return _detailDataCollectionName; } set { _detailDataCollectionName = value; } }

        /// <summary>
        /// The detail collection's name: as written, else "Details_Collection".
        /// </summary>
        internal string DetailDataCollectionName { get { return _detailDataCollectionName ?? "Details_Collection"; } }

        internal Expression DetailDataElementOutput { get { return _detailDataElementOutput; } set { _detailDataElementOutput = value; } }
        #endregion

        internal override void FinalPass()
        {
            base.FinalPass();
            _tableColumns?.FinalPass();
            _header?.FinalPass();
            _tableGroups?.FinalPass();
            _details?.FinalPass();
            _footer?.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            base.LayoutFinalPass();
            _tableColumns?.LayoutFinalPass();
            _header?.LayoutFinalPass();
            _tableGroups?.LayoutFinalPass();
            _details?.LayoutFinalPass();
            _footer?.LayoutFinalPass();
        }

        internal bool IsColumnHidden(Report report, Row row, int columnIndex)
        {
            return _tableColumns != null && columnIndex < _tableColumns.Items.Count && _tableColumns.Items[columnIndex].IsHidden(report, row);
        }

        /// <summary>
        /// The distance of a column from the table's left, leaving out hidden columns.
        /// </summary>
        internal float GetColumnOffset(Report report, Row row, int columnIndex)
        {
            float offset = 0;
            if (_tableColumns == null)
                return offset;
            for (int i = 0; i < columnIndex && i < _tableColumns.Items.Count; i++)
            {
                if (!_tableColumns.Items[i].IsHidden(report, row))
                    offset += _tableColumns.Items[i].GetWidth(report, row);
            }
            return offset;
        }

        private List<KeyValuePair<Grouping, Sorting>> GroupLevels()
        {
            var levels = new List<KeyValuePair<Grouping, Sorting>>();
            if (_tableGroups != null)
            {
                foreach (TableGroup group in _tableGroups.Items)
                {
                    if (group.Grouping != null)
                        levels.Add(new KeyValuePair<Grouping, Sorting>(group.Grouping, group.Sorting));
                }
            }
            if (_details != null && _details.Grouping != null)
                levels.Add(new KeyValuePair<Grouping, Sorting>(_details.Grouping, null));
            return levels;
        }

        /// <summary>
        /// The rows of the run in group order, with their group instances assigned.
        /// </summary>
        private Rows GetOrderedRows(Report report, Row row)
        {
            Rows rows = GetFilteredData(report, row);
            if (rows.Data.Count > 0)
                OrderRows(report, rows.Data, 0, rows.Data.Count - 1, GroupLevels(), 0, _details == null ? null : _details.Sorting);
            return rows;
        }

        #region Run
        internal override void Run(IPresent ip, Row row)
        {
            Report report = ip.Report();
            Rows rows = GetOrderedRows(report, row);
            if (!ip.TableStart(this, row))
                return;
            BeforeCalculatedValues?.RunEvaluate(report, rows.Data.Count > 0 ? rows.Data[0] : row);
            if (rows.Data.Count == 0)
            {
                RunNoRows(ip, row);
                _header?.Run(ip, null);
                _footer?.Run(ip, null);
                ip.TableEnd(this, row);
                return;
            }

            _header?.Run(ip, rows.Data[0]);
            ip.TableBodyStart(this, row);
            RunGroups(ip, report, rows, 0, 0, rows.Data.Count - 1);
            ip.TableBodyEnd(this, row);
            _footer?.Run(ip, rows.Data[rows.Data.Count - 1]);
            AfterCalculatedValues?.RunEvaluate(report, rows.Data[rows.Data.Count - 1]);
            ip.TableEnd(this, row);
        }

        private void RunGroups(IPresent ip, Report report, Rows rows, int level, int start, int end)
        {
            int groupCount = _tableGroups == null ? 0 : _tableGroups.Items.Count;
            if (level < groupCount)
            {
                TableGroup group = _tableGroups.Items[level];
                if (group.Grouping == null)
                {
                    RunGroups(ip, report, rows, level + 1, start, end);
                    return;
                }
                List<GroupEntry> entries = GroupRows(report, rows, start, end, group.Grouping, group.Sorting);
                if (!ip.GroupingStart(group.Grouping))
                    return;
                foreach (GroupEntry entry in entries)
                {
                    group.Grouping.SetCurrentEntry(report, entry);
                    Row first = rows.Data[entry.StartRow];
                    if (group.Visibility != null && group.Visibility.IsHidden(report, first))
                        continue;
                    ip.GroupingInstanceStart(group.Grouping);
                    group.Header?.Run(ip, first);
                    RunGroups(ip, report, rows, level + 1, entry.StartRow, entry.EndRow);
                    group.Footer?.Run(ip, rows.Data[entry.EndRow]);
                    ip.GroupingInstanceEnd(group.Grouping);
                }
                ip.GroupingEnd(group.Grouping);
                return;
            }
            RunDetails(ip, report, rows, start, end);
        }

        private void RunDetails(IPresent ip, Report report, Rows rows, int start, int end)
        {
            if (_details == null || _details.TableRows == null)
                return;
            if (_details.Grouping != null)
            {
                List<GroupEntry> entries = GroupRows(report, rows, start, end, _details.Grouping, null);
                foreach (GroupEntry entry in entries)
                {
                    _details.Grouping.SetCurrentEntry(report, entry);
                    Row first = rows.Data[entry.StartRow];
                    if (_details.Visibility != null && _details.Visibility.IsHidden(report, first))
                        continue;
                    _details.BeforeCalculatedValues?.RunEvaluate(report, first);
                    _details.TableRows.Run(ip, first);
                }
                return;
            }
            for (int i = start; i <= end; i++)
            {
                Row row = rows.Data[i];
                if (_details.Visibility != null && _details.Visibility.IsHidden(report, row))
                    continue;
                _details.BeforeCalculatedValues?.RunEvaluate(report, row);
                _details.TableRows.Run(ip, row);
            }
        }
        #endregion

        #region RunPage
        /// <summary>
        /// Lays the table out row by row from its position; rows that do not fit go to the next
        /// page, which repeats the header when it asks to.
        /// </summary>
        internal override void RunPage(Pages pages, Row row)
        {
            Report report = pages.Report;
            if (IsHidden(report, row))
                return;
            SetPagePositionBegin(pages);
            EmptyForLayout = false;
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtStart, report, row) && !IsTableOrMatrixCell(report) && !pages.CurrentPage.IsEmpty())
                pages.NextOrNew();

            Rows rows = GetOrderedRows(report, row);
            PageRectangle frame = new PageRectangle(this);
            SetPagePositionAndStyle(report, frame, row, pages);
            if (EnforceMinimumSpaceRequirements(pages, report, row, frame) && YParents != null)
                frame.Y = pages.CurrentPage.YOffset;
            if (rows.Data.Count == 0 && NoRowsMessage != null)
            {
                pages.CurrentPage.YOffset = frame.Y;
                RunPageNoRows(pages, row);
                return;
            }
            if (rows.Data.Count == 0)
                EmptyForLayout = true;

            Page page = pages.CurrentPage;
            float savedOffset = page.YOffset;
            page.YOffset = frame.Y;
            report.Cache.Remove(this, HeaderCacheName);
            BeforeCalculatedValues?.RunEvaluate(report, rows.Data.Count > 0 ? rows.Data[0] : row);
            if (_header != null)
            {
                report.Cache.AddReplace(this, HeaderCacheName, rows.Data.Count > 0 ? rows.Data[0] : row);
                _header.RunPage(pages, rows.Data.Count > 0 ? rows.Data[0] : row);
            }
            if (rows.Data.Count > 0)
                RunPageGroups(pages, report, rows, 0, 0, rows.Data.Count - 1);
            if (_footer != null)
                _footer.RunPage(pages, rows.Data.Count > 0 ? rows.Data[rows.Data.Count - 1] : row);
            if (rows.Data.Count > 0)
                AfterCalculatedValues?.RunEvaluate(report, rows.Data[rows.Data.Count - 1]);

            float bottom = pages.CurrentPage.YOffset;
            if (page == pages.CurrentPage)
                page.YOffset = savedOffset;
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtEnd, report, row) && !IsTableOrMatrixCell(report) && !pages.CurrentPage.IsEmpty())
                pages.NextOrNew();
            SetPagePositionEnd(pages, bottom);
        }

        private void RunPageGroups(Pages pages, Report report, Rows rows, int level, int start, int end)
        {
            int groupCount = _tableGroups == null ? 0 : _tableGroups.Items.Count;
            if (level < groupCount)
            {
                TableGroup group = _tableGroups.Items[level];
                if (group.Grouping == null)
                {
                    RunPageGroups(pages, report, rows, level + 1, start, end);
                    return;
                }
                List<GroupEntry> entries = GroupRows(report, rows, start, end, group.Grouping, group.Sorting);
                bool first = true;
                foreach (GroupEntry entry in entries)
                {
                    group.Grouping.SetCurrentEntry(report, entry);
                    Row firstRow = rows.Data[entry.StartRow];
                    if (group.Visibility != null && group.Visibility.IsHidden(report, firstRow))
                        continue;
                    if (!first && PageBreakVisibility.SafeIsVisible(group.Grouping.PageBreakAtStart, report, firstRow) && !pages.CurrentPage.IsEmpty())
                    {
                        pages.NextOrNew();
                        RepeatHeaderOnNewPage(pages, firstRow);
                    }
                    first = false;
                    group.Header?.RunPage(pages, firstRow);
                    RunPageGroups(pages, report, rows, level + 1, entry.StartRow, entry.EndRow);
                    group.Footer?.RunPage(pages, rows.Data[entry.EndRow]);
                    if (PageBreakVisibility.SafeIsVisible(group.Grouping.PageBreakAtEnd, report, rows.Data[entry.EndRow]) && entry != entries[entries.Count - 1])
                    {
                        pages.NextOrNew();
                        RepeatHeaderOnNewPage(pages, rows.Data[entry.EndRow]);
                    }
                }
                return;
            }
            if (_details == null || _details.TableRows == null)
                return;
            if (_details.Grouping != null)
            {
                foreach (GroupEntry entry in GroupRows(report, rows, start, end, _details.Grouping, null))
                {
                    _details.Grouping.SetCurrentEntry(report, entry);
                    Row firstRow = rows.Data[entry.StartRow];
                    if (_details.Visibility != null && _details.Visibility.IsHidden(report, firstRow))
                        continue;
                    _details.BeforeCalculatedValues?.RunEvaluate(report, firstRow);
                    _details.TableRows.RunPage(pages, firstRow);
                }
                return;
            }
            for (int i = start; i <= end; i++)
            {
                Row detail = rows.Data[i];
                if (_details.Visibility != null && _details.Visibility.IsHidden(report, detail))
                    continue;
                _details.BeforeCalculatedValues?.RunEvaluate(report, detail);
                _details.TableRows.RunPage(pages, detail);
            }
        }

        /// <summary>
        /// Repeats the table header at the top of a new page, when the header asks to.
        /// </summary>
        internal void RepeatHeaderOnNewPage(Pages pages, Row row)
        {
            if (_header == null || !_header.RepeatOnNewPage)
                return;
            Report report = pages.Report;
            // A header that itself does not fit on the new page is not repeated again.
            if (report.Cache.Get(this, RepeatingCacheName) != null)
                return;
            Row headerRow = report.Cache.Get(this, HeaderCacheName) as Row ?? row;
            report.Cache.AddReplace(this, RepeatingCacheName, true);
            try
            {
                _header.RunPage(pages, headerRow);
            }
            finally
            {
                report.Cache.Remove(this, RepeatingCacheName);
            }
        }
        #endregion

        internal Expression RepeatCount { get; set; }
    }
}
