using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A Matrix (cross tab): column levels across the top and row levels down the side, each
    /// level dynamic (one header for each instance of its grouping, with an optional subtotal)
    /// or static (fixed headers), a corner over the row headers, and the cells at each
    /// intersection. Each header and cell stands for its own copy of the rows it covers, so the
    /// aggregates of its items work out over those rows. A chart lays its data out as a matrix
    /// too.
    /// </summary>
    [Serializable]
    public class Matrix : DataRegion
    {
        private const string CellSizeCacheName = "matrixcellsize";

        private Corner _corner;
        private ColumnGroupings _columnGroupingsDefn;
        private RowGroupings _rowGroupingsDefn;
        private MatrixColumns _matrixColumns;
        private MatrixRows _matrixRowsDefn;
        private MatrixLayoutDirectionEnum _layoutDirection;
        private int _groupsBeforeRowHeaders;
        private string _cellDataElementName;
        private MatrixCellDataElementOutputEnum _cellDataElementOutput = MatrixCellDataElementOutputEnum.Output;

        internal Matrix(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent, node)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Corner":
                        _corner = new Corner(reportDefinition, this, xNode);
                        break;
                    case "ColumnGroupings":
                        _columnGroupingsDefn = new ColumnGroupings(reportDefinition, this, xNode);
                        break;
                    case "RowGroupings":
                        _rowGroupingsDefn = new RowGroupings(reportDefinition, this, xNode);
                        break;
                    case "MatrixColumns":
                        _matrixColumns = new MatrixColumns(reportDefinition, this, xNode);
                        break;
                    case "MatrixRows":
                        _matrixRowsDefn = new MatrixRows(reportDefinition, this, xNode);
                        break;
                    case "LayoutDirection":
                        if (!Enum.TryParse(xNode.InnerText, true, out _layoutDirection))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_MatrixLayoutDirection_UnknownElement"), xNode.InnerText));
                        break;
                    case "GroupsBeforeRowHeaders":
                        _groupsBeforeRowHeaders = XmlUtil.Integer(xNode.InnerText);
                        break;
                    case "CellDataElementName":
                        _cellDataElementName = xNode.InnerText;
                        break;
                    case "CellDataElementOutput":
                        if (!Enum.TryParse(xNode.InnerText, true, out _cellDataElementOutput))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Matrix_UnknownElement"), xNode.InnerText));
                        break;
                    default:
                        if (!DataRegionElement(xNode))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Matrix_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_columnGroupingsDefn == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Matrix_RequiredColumnGroupings"));
            if (_rowGroupingsDefn == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Matrix_RequiredRowGroupings"));
            if (_matrixColumns == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Matrix_RequiredColumns"));
            if (_matrixRowsDefn == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Matrix_RequiredRows"));
            if (_matrixColumns != null && _matrixRows.Any(r => r.Cells.Count != _matrixColumns.Items.Count))
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Matrix_CellsCountError"));
            DataRegionFinish();
        }

        internal override void FinalPass()
        {
            base.FinalPass();
            _corner?.FinalPass();
            foreach (ColumnGrouping grouping in _columnGroupings)
                grouping.FinalPass();
            foreach (RowGrouping grouping in _rowGroupings)
                grouping.FinalPass();
            foreach (MatrixRow row in _matrixRows)
                row.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            base.LayoutFinalPass();
            _corner?.LayoutFinalPass();
            foreach (ColumnGrouping grouping in _columnGroupings)
                grouping.LayoutFinalPass();
            foreach (RowGrouping grouping in _rowGroupings)
                grouping.LayoutFinalPass();
            _matrixColumns?.LayoutFinalPass();
            foreach (MatrixRow row in _matrixRows)
                row.LayoutFinalPass();
        }

        /// <summary>
        /// Makes the rows those of the matrix's current run, which aggregates over the matrix
        /// read: a chart sets the rows of the cell whose value it works out.
        /// </summary>
        internal void SetMyData(Report report, Rows rows)
        {
            SetCurrentRows(report, rows);
        }

        /// <summary>
        /// The rows of the matrix's current run.
        /// </summary>
        internal Rows GetMyData(Report report)
        {
            return GetCurrentRows(report);
        }

        /// <summary>
        /// The column levels as written (ColumnGroupings), which the designer edits in place.
        /// </summary>
        internal ColumnGroupings ColumnGroupings { get { return _columnGroupingsDefn; } set { _columnGroupingsDefn = value; } }

        internal RowGroupings RowGroupings { get { return _rowGroupingsDefn; } set { _rowGroupingsDefn = value; } }

        internal MatrixRows MatrixRows { get { return _matrixRowsDefn; } set { _matrixRowsDefn = value; } }

        internal int GroupsBeforeRowHeaders { get { return _groupsBeforeRowHeaders; } set { _groupsBeforeRowHeaders = value; } }

        internal string CellDataElementName { get { return _cellDataElementName; } set { _cellDataElementName = value; } }

        internal MatrixCellDataElementOutputEnum CellDataElementOutput { get { return _cellDataElementOutput; } set { _cellDataElementOutput = value; } }

        private List<ColumnGrouping> _columnGroupings { get { return _columnGroupingsDefn?.Items ?? new List<ColumnGrouping>(); } }

        private List<RowGrouping> _rowGroupings { get { return _rowGroupingsDefn?.Items ?? new List<RowGrouping>(); } }

        private List<MatrixRow> _matrixRows { get { return _matrixRowsDefn?.Items ?? new List<MatrixRow>(); } }

        #region Building
        /// <summary>
        /// A level of headers: the instances (or static members) laid out along one side.
        /// </summary>
        private sealed class Level
        {
            internal DynamicMembers Dynamic;
            internal List<ReportItems> Static;
            internal float Size;
        }

        /// <summary>
        /// A header of a built side: where it starts among the leaves, how many it spans, the
        /// items it shows and the rows it covers.
        /// </summary>
        private sealed class Header
        {
            internal int Level;
            internal int Start;
            internal int Span;
            internal ReportItems Items;
            internal Rows Rows;
        }

        /// <summary>
        /// A leaf of a built side: the source rows it covers, the static member (cell column or
        /// row) it uses and the groupings along its path.
        /// </summary>
        private sealed class Leaf
        {
            internal List<Row> Source;
            internal int StaticIndex;
            internal List<Grouping> Path;
        }

        private List<Level> ColumnLevels()
        {
            return _columnGroupings.Select(g => new Level
            {
                Dynamic = g.DynamicColumns,
                Static = g.StaticColumns == null ? null : g.StaticColumns.Items.Select(s => s.ReportItems).ToList(),
                Size = g.Height == null ? 0 : g.Height.Points
            }).ToList();
        }

        private List<Level> RowLevels()
        {
            return _rowGroupings.Select(g => new Level
            {
                Dynamic = g.DynamicRows,
                Static = g.StaticRows == null ? null : g.StaticRows.Items.Select(s => s.ReportItems).ToList(),
                Size = g.Width == null ? 0 : g.Width.Points
            }).ToList();
        }

        /// <summary>
        /// A copy of the rows as the rows of one header or cell, each copy belonging to the
        /// groupings of its path as one instance.
        /// </summary>
        private Rows CopyRows(Report report, IEnumerable<Row> source, IEnumerable<Grouping> path)
        {
            Rows rows = new Rows(report, this);
            foreach (Row row in source)
                rows.Data.Add(row.CopyTo(rows));
            foreach (Grouping grouping in path)
            {
                GroupEntry entry = new GroupEntry(grouping, null, 0) { EndRow = rows.Data.Count - 1 };
                foreach (Row row in rows.Data)
                    row.SetGroupEntry(grouping, entry);
                rows.Groupings.Add(grouping);
            }
            return rows;
        }

        /// <summary>
        /// Lays out one side level by level. A dynamic level gives one header for each instance
        /// of its grouping (in the order of its sorting), leaving out hidden instances, and a
        /// subtotal header before or after them; under a subtotal the dynamic levels give one
        /// header-less instance of all the rows. A static level gives one header for each member.
        /// </summary>
        private void Expand(Report report, List<Level> levels, int levelIndex, List<Row> source, int staticIndex, bool collapse,
            List<Grouping> path, List<Leaf> leaves, List<Header> headers)
        {
            if (levelIndex == levels.Count)
            {
                leaves.Add(new Leaf { Source = source, StaticIndex = staticIndex, Path = path });
                return;
            }
            Level level = levels[levelIndex];
            if (level.Dynamic != null && level.Dynamic.Grouping != null)
            {
                DynamicMembers dynamic = level.Dynamic;
                if (collapse)
                {
                    Expand(report, levels, levelIndex + 1, source, staticIndex, true, path, leaves, headers);
                    return;
                }
                if (dynamic.Subtotal != null && dynamic.Subtotal.Position == SubtotalPositionEnum.Before)
                    AddSubtotal(report, levels, levelIndex, source, staticIndex, path, leaves, headers);

                List<Row> ordered = new List<Row>(source);
                if (ordered.Count > 0)
                {
                    var groupLevels = new List<KeyValuePair<Grouping, Sorting>> { new KeyValuePair<Grouping, Sorting>(dynamic.Grouping, dynamic.Sorting) };
                    OrderRows(report, ordered, 0, ordered.Count - 1, groupLevels, 0, null);
                    foreach (GroupEntry entry in dynamic.Grouping.BuildEntries(report, dynamic.Sorting, ordered, 0, ordered.Count - 1))
                    {
                        List<Row> instance = ordered.GetRange(entry.StartRow, entry.EndRow - entry.StartRow + 1);
                        List<Grouping> instancePath = new List<Grouping>(path) { dynamic.Grouping };
                        Rows headerRows = CopyRows(report, instance, instancePath);
                        if (dynamic.Visibility != null && dynamic.Visibility.IsHidden(report, headerRows.Data[0]))
                            continue;
                        int start = leaves.Count;
                        Expand(report, levels, levelIndex + 1, instance, staticIndex, false, instancePath, leaves, headers);
                        headers.Add(new Header { Level = levelIndex, Start = start, Span = leaves.Count - start, Items = dynamic.ReportItems, Rows = headerRows });
                    }
                }

                if (dynamic.Subtotal != null && dynamic.Subtotal.Position == SubtotalPositionEnum.After)
                    AddSubtotal(report, levels, levelIndex, source, staticIndex, path, leaves, headers);
                return;
            }
            if (level.Static != null)
            {
                for (int i = 0; i < level.Static.Count; i++)
                {
                    int start = leaves.Count;
                    Expand(report, levels, levelIndex + 1, source, i, collapse, path, leaves, headers);
                    headers.Add(new Header { Level = levelIndex, Start = start, Span = leaves.Count - start, Items = level.Static[i], Rows = CopyRows(report, source, path) });
                }
                return;
            }
            Expand(report, levels, levelIndex + 1, source, staticIndex, collapse, path, leaves, headers);
        }

        private void AddSubtotal(Report report, List<Level> levels, int levelIndex, List<Row> source, int staticIndex, List<Grouping> path,
            List<Leaf> leaves, List<Header> headers)
        {
            int start = leaves.Count;
            Expand(report, levels, levelIndex + 1, source, staticIndex, true, path, leaves, headers);
            headers.Add(new Header { Level = levelIndex, Start = start, Span = leaves.Count - start, Items = levels[levelIndex].Dynamic.Subtotal.ReportItems, Rows = CopyRows(report, source, path) });
        }

        /// <summary>
        /// Builds the matrix over the rows: the column headers take the first rows of the result
        /// and the row headers its first columns, the corner spans both, and each cell below and
        /// beside them stands for the rows that its row and its column have in common.
        /// </summary>
        internal MatrixCellEntry[,] RunBuild(Report report, Rows rows, out int headerRows, out int headerColumns, out float[] rowHeights, out float[] columnWidths)
        {
            List<Level> columnLevels = ColumnLevels();
            List<Level> rowLevels = RowLevels();
            var columnLeaves = new List<Leaf>();
            var columnHeaders = new List<Header>();
            var rowLeaves = new List<Leaf>();
            var rowHeaders = new List<Header>();
            List<Row> all = rows == null ? new List<Row>() : rows.Data;
            Expand(report, columnLevels, 0, all, 0, false, new List<Grouping>(), columnLeaves, columnHeaders);
            Expand(report, rowLevels, 0, all, 0, false, new List<Grouping>(), rowLeaves, rowHeaders);

            headerRows = columnLevels.Count;
            headerColumns = rowLevels.Count;
            int totalRows = headerRows + rowLeaves.Count;
            int totalColumns = headerColumns + columnLeaves.Count;
            MatrixCellEntry[,] cells = new MatrixCellEntry[totalRows, totalColumns];

            if (headerRows > 0 && headerColumns > 0)
            {
                ReportItem cornerItem = _corner == null || _corner.ReportItems == null ? null : _corner.ReportItems.Items.FirstOrDefault();
                cells[0, 0] = new MatrixCellEntry(CopyRows(report, all, new Grouping[0]), cornerItem) { RowSpan = headerRows, ColumnSpan = headerColumns };
            }
            foreach (Header header in columnHeaders)
            {
                if (header.Span > 0)
                    cells[header.Level, headerColumns + header.Start] = new MatrixCellEntry(header.Rows, FirstItem(header.Items)) { ColumnSpan = header.Span };
            }
            foreach (Header header in rowHeaders)
            {
                if (header.Span > 0)
                    cells[headerRows + header.Start, header.Level] = new MatrixCellEntry(header.Rows, FirstItem(header.Items)) { RowSpan = header.Span };
            }
            for (int r = 0; r < rowLeaves.Count; r++)
            {
                HashSet<Row> inRow = new HashSet<Row>(rowLeaves[r].Source);
                MatrixRow matrixRow = rowLeaves[r].StaticIndex < _matrixRows.Count ? _matrixRows[rowLeaves[r].StaticIndex] : null;
                for (int c = 0; c < columnLeaves.Count; c++)
                {
                    List<Row> common = columnLeaves[c].Source.Where(inRow.Contains).ToList();
                    MatrixCell cell = matrixRow != null && columnLeaves[c].StaticIndex < matrixRow.Cells.Count ? matrixRow.Cells[columnLeaves[c].StaticIndex] : null;
                    Rows cellRows = CopyRows(report, common, rowLeaves[r].Path.Concat(columnLeaves[c].Path));
                    cells[headerRows + r, headerColumns + c] = new MatrixCellEntry(cellRows, cell == null ? null : FirstItem(cell.ReportItems));
                }
            }

            rowHeights = new float[totalRows];
            for (int i = 0; i < headerRows; i++)
                rowHeights[i] = columnLevels[i].Size;
            for (int r = 0; r < rowLeaves.Count; r++)
            {
                MatrixRow matrixRow = rowLeaves[r].StaticIndex < _matrixRows.Count ? _matrixRows[rowLeaves[r].StaticIndex] : null;
                rowHeights[headerRows + r] = matrixRow == null || matrixRow.Height == null ? 0 : matrixRow.Height.Points;
            }
            columnWidths = new float[totalColumns];
            for (int i = 0; i < headerColumns; i++)
                columnWidths[i] = rowLevels[i].Size;
            for (int c = 0; c < columnLeaves.Count; c++)
            {
                MatrixColumn column = _matrixColumns != null && columnLeaves[c].StaticIndex < _matrixColumns.Items.Count ? _matrixColumns.Items[columnLeaves[c].StaticIndex] : null;
                columnWidths[headerColumns + c] = column == null || column.Width == null ? 0 : column.Width.Points;
            }
            return cells;
        }

        private static ReportItem FirstItem(ReportItems items)
        {
            return items == null ? null : items.Items.FirstOrDefault();
        }

        private static Row FirstRow(MatrixCellEntry entry)
        {
            return entry.Data != null && entry.Data.Data.Count > 0 ? entry.Data.Data[0] : null;
        }
        #endregion

        #region Run
        internal override void Run(IPresent ip, Row row)
        {
            Report report = ip.Report();
            Rows rows = GetFilteredData(report, row);
            MatrixCellEntry[,] cells = RunBuild(report, rows, out int headerRows, out int _, out float[] heights, out float[] widths);
            int maxRows = cells.GetLength(0);
            int maxColumns = cells.GetLength(1);
            if (!ip.MatrixStart(this, cells, row, headerRows, maxRows, maxColumns))
                return;
            if (rows.Data.Count == 0)
            {
                RunNoRows(ip, row);
                ip.MatrixEnd(this, row);
                return;
            }
            BeforeCalculatedValues?.RunEvaluate(report, rows.Data[0]);
            ip.MatrixColumns(this, _matrixColumns);
            for (int r = 0; r < maxRows; r++)
            {
                ip.MatrixRowStart(this, r, row);
                for (int c = 0; c < maxColumns; c++)
                {
                    MatrixCellEntry entry = cells[r, c];
                    if (entry == null)
                        continue;
                    Row cellRow = FirstRow(entry);
                    float height = Sum(heights, r, entry.RowSpan);
                    float width = Sum(widths, c, entry.ColumnSpan);
                    ip.MatrixCellStart(this, entry.DisplayItem, r, c, cellRow, height, width, entry.ColumnSpan, entry.RowSpan);
                    entry.DisplayItem?.Run(ip, cellRow);
                    ip.MatrixCellEnd(this, entry.DisplayItem, r, c, cellRow);
                }
                ip.MatrixRowEnd(this, r, row);
            }
            AfterCalculatedValues?.RunEvaluate(report, rows.Data[rows.Data.Count - 1]);
            ip.MatrixEnd(this, row);
        }

        private static float Sum(float[] sizes, int start, int count)
        {
            float total = 0;
            for (int i = start; i < start + count && i < sizes.Length; i++)
                total += sizes[i];
            return total;
        }
        #endregion

        #region RunPage
        /// <summary>
        /// The size of the cell whose items are being laid out, which items without a size of
        /// their own take; false outside a cell.
        /// </summary>
        internal bool TryGetCellSize(Report report, out float width, out float height)
        {
            float[] size = report == null ? null : report.Cache.Get(this, CellSizeCacheName) as float[];
            width = size == null ? 0 : size[0];
            height = size == null ? 0 : size[1];
            return size != null;
        }

        /// <summary>
        /// Lays the built matrix out as a grid from the matrix's position, row by row; a row of
        /// cells that does not fit goes to the next page.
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

            Rows rows = GetFilteredData(report, row);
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

            MatrixCellEntry[,] cells = RunBuild(report, rows, out int headerRows, out int _, out float[] heights, out float[] widths);
            if (rows.Data.Count > 0)
                BeforeCalculatedValues?.RunEvaluate(report, rows.Data[0]);
            Page page = pages.CurrentPage;
            Page startPage = page;
            float savedOffset = page.YOffset;
            float left = GetOffsetCalc(report) + LeftCalc(report);
            float y = frame.Y;
            for (int r = 0; r < cells.GetLength(0); r++)
            {
                if (r >= headerRows && y + heights[r] > page.BottomOfPage && !page.IsEmpty() && !IsTableOrMatrixCell(report))
                {
                    pages.NextOrNew();
                    page = pages.CurrentPage;
                    y = page.YOffset;
                }
                float bottom = y + heights[r];
                float x = 0;
                for (int c = 0; c < cells.GetLength(1); c++)
                {
                    MatrixCellEntry entry = cells[r, c];
                    if (entry != null && entry.DisplayItem != null && entry.DisplayItem.Parent is ReportItems items)
                    {
                        report.Cache.AddReplace(this, CellSizeCacheName, new[] { Sum(widths, c, entry.ColumnSpan), Sum(heights, r, entry.RowSpan) });
                        page.YOffset = y;
                        items.RunPage(pages, FirstRow(entry), left + x);
                        foreach (ReportItem item in items.Items)
                            bottom = Math.Max(bottom, Math.Min(item.GetLayoutBottom(report, y), y + Sum(heights, r, entry.RowSpan)));
                        page = pages.CurrentPage;
                    }
                    x += widths[c];
                }
                y = bottom;
            }
            report.Cache.Remove(this, CellSizeCacheName);
            if (rows.Data.Count > 0)
                AfterCalculatedValues?.RunEvaluate(report, rows.Data[rows.Data.Count - 1]);
            if (startPage == pages.CurrentPage)
                startPage.YOffset = savedOffset;
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtEnd, report, row) && !IsTableOrMatrixCell(report) && !pages.CurrentPage.IsEmpty())
                pages.NextOrNew();
            SetPagePositionEnd(pages, y);
        }
        #endregion

        internal Corner Corner { get { return _corner; } set { _corner = value; } }

        internal MatrixLayoutDirectionEnum LayoutDirection { get { return _layoutDirection; } set { _layoutDirection = value; } }

        internal MatrixColumns MatrixColumns { get { return _matrixColumns; } set { _matrixColumns = value; } }
    }
}
