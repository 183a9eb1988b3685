/*
 * Renders a report as delimited text by receiving the engine's callbacks and turning textboxes
 * into cells and rows. Outside any table, list or matrix, text goes straight to the
 * DelimitedTextWriter. Inside one, a tree of Fragment objects buffers the rows so that nested
 * regions can be merged side by side with their parent's cells. The buffered rows are written out
 * whenever a top-level region finishes a row. The Start and End calls of regions and rows must
 * therefore arrive properly nested, since the single _dataRegionFragment field tracks the open
 * region for all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.Constants;

namespace LormeNix.Reporting.ReportEngine.Core
{
    internal class RenderCsv : IPresent
    {
        /// <summary>
        /// Kept so that RectangleStart, Line, Subreport and the region start callbacks can check
        /// visibility against the running report.
        /// </summary>
        private Report _report;
        private DelimitedTextWriter _textWriter;
        private string _delimiter;
        private CsvLineEnding _lineEnding;
        private CsvQuoteMode _quoteMode;
        /// <summary>
        /// Root of the buffered tree for the outermost open table, list or matrix; null whenever
        /// text should go directly to the writer.
        /// </summary>
        private Fragment _dataRegionFragment;

        public RenderCsv(Report report,
            IStreamGen streamGenerator)
        {
            _report = report;
            // The writer starts with a comma delimiter while _delimiter is still null, so
            // assigning any delimiter through the property counts as a change.
            _textWriter = new DelimitedTextWriter(streamGenerator.GetTextWriter(), ",");
            _dataRegionFragment = null;
        }

        public string Delimiter
        {
            get { return _delimiter; }
            set
            {
                // The writer is updated only when the value differs from the stored one.
                if (_delimiter != value)
                {
                    _delimiter = value;

                    if (_delimiter.Length >= 0)
                    {
                        _textWriter.ColumnDelimiter = _delimiter;
                    }
                }
            }
        }

        public CsvQuoteMode QuoteMode
        {
            get { return _quoteMode; }
            set
            {
                if (_quoteMode != value)
                {
                    _quoteMode = value;
                    _textWriter.QuoteMode = _quoteMode;
                }
            }
        }

        public CsvLineEnding LineEnding
        {
            get { return _lineEnding; }
            set
            {
                if (_lineEnding != value)
                {
                    _lineEnding = value;
                    // Only CRLF and LF set a row delimiter; any other value leaves the writer's
                    // current one in place.
                    switch (_lineEnding)
                    {
                        case CsvLineEnding.CRLF:
                            _textWriter.RowDelimiter = "\r\n";
                            break;
                        case CsvLineEnding.LF:
                            _textWriter.RowDelimiter = "\n";
                            break;
                    }
                }
            }
        }

        #region IPresent Members

        public Report Report()
        {
            return _report;
        }

        public bool IsPagingNeeded()
        {
            // CSV output is one continuous stream with no page breaks.
            return false;
        }

        public void Start()
        {
            return;
        }

        public void End()
        {
            return;
        }

        public void RunPages(Pages pages)
        {
            return;
        }

        public void BodyStart(Body body)
        {
            return;
        }

        public void BodyEnd(Body body)
        {
            return;
        }

        public void PageHeaderStart(PageHeader pageHeader)
        {
            return;
        }

        public void PageHeaderEnd(PageHeader pageHeader)
        {
            // Header textboxes are written directly, so this ends the header's row when the header
            // has items and prints on the first or last page.
            if (pageHeader != null && pageHeader.ReportItems != null &&
                pageHeader.ReportItems.Items.Count > 0)
            {
                if (pageHeader.PrintOnFirstPage || pageHeader.PrintOnLastPage)
                {
                    _textWriter.WriteLine();
                }
            }
        }

        public void PageFooterStart(PageFooter pageFooter)
        {
            return;
        }

        public void PageFooterEnd(PageFooter pageFooter)
        {
            if (pageFooter != null && pageFooter.ReportItems != null &&
                pageFooter.ReportItems.Items.Count > 0)
            {
                if (pageFooter.PrintOnLastPage || pageFooter.PrintOnFirstPage)
                {
                    _textWriter.WriteLine();
                }
            }
        }

        public void Textbox(Textbox textbox, string text, object rawValue, Row row, bool isHidden, bool isDuplicate)
        {
            // Inside a table, list or matrix, a hidden or duplicate value becomes an empty cell so
            // the later columns stay aligned, e.g. a suppressed repeated group name still takes
            // its column.
            if (isHidden || isDuplicate)
            {
                DataRegion dataRegion = textbox.DataRegionContainer;
                if (dataRegion is Table || dataRegion is List || dataRegion is Matrix)
                {
                    text = string.Empty;
                }
                else
                {
                    // Hidden or duplicate textboxes outside a table, list, or matrix are skipped.
                    return;
                }
            }

            // _dataRegionFragment decides the target: null means no region is open.
            if (_dataRegionFragment == null)
            {
                // Write directly if not in a table, list, or matrix
                _textWriter.Write(text);
            }
            else
            {
                _dataRegionFragment.AddText(text);
            }
            return;
        }

        public void DataRegionNoRows(DataRegion dataRegion, string noRowsMessage)
        {
            // A null or empty message writes nothing, not even an empty cell.
            if (!string.IsNullOrEmpty(noRowsMessage))
            {
                if (_dataRegionFragment == null)
                {
                    _textWriter.Write(noRowsMessage);
                }
                else
                {
                    _dataRegionFragment.AddText(noRowsMessage);
                }
            }
        }

        public bool ListStart(LormeNix.Reporting.ReportEngine.Core.List list, Row row)
        {
            // The return value tells the caller whether the list is shown; a hidden list opens no
            // fragment.
            bool repeat = !list.IsHidden(_report, row);
            if (repeat)
            {
                StartDataRegion(list);
            }

            return repeat;
        }

        public void ListEnd(LormeNix.Reporting.ReportEngine.Core.List list, Row row)
        {
            // With no open region the list's direct text is ended as a row here; otherwise the
            // region is closed.
            if (_dataRegionFragment == null)
            {
                _textWriter.WriteLine();
            }
            else
            {
                EndDataRegion(list);
            }
            return;
        }

        public void ListEntryBegin(LormeNix.Reporting.ReportEngine.Core.List list, Row row)
        {
            // Each list entry is one buffered row; ListEntryEnd closes it.
            AddRowEntry();
            return;
        }

        public void ListEntryEnd(LormeNix.Reporting.ReportEngine.Core.List list, Row row)
        {
            if (_dataRegionFragment == null)
            {
                _textWriter.WriteLine();
            }
            else
            {
                CloseRowEntry(list);
            }
            return;
        }

        public bool TableStart(Table table, Row row)
        {
            // Same visibility rule as ListStart: the region is opened only when the table is
            // shown.
            bool repeat = !table.IsHidden(_report, row);
            if (repeat)
            {
                StartDataRegion(table);
            }
            return repeat;
        }

        public void TableEnd(Table table, Row row)
        {
            EndDataRegion(table);
            return;
        }

        public void TableBodyStart(Table table, Row row)
        {
            return;
        }

        public void TableBodyEnd(Table table, Row row)
        {
            return;
        }

        public void TableFooterStart(Footer footer, Row row)
        {
            return;
        }

        public void TableFooterEnd(Footer footer, Row row)
        {
            return;
        }

        public void TableHeaderStart(Header header, Row row)
        {
            return;
        }

        public void TableHeaderEnd(Header header, Row row)
        {
            return;
        }

        public bool TableRowStart(TableRow tableRow, Row row)
        {
            // Always true, so every table row is rendered; the row becomes a buffered line.
            AddRowEntry();
            return true;
        }

        public void TableRowEnd(TableRow tableRow, Row row)
        {
            // Passing the row's own data region lets CloseRowEntry flush when that table is
            // top-level.
            CloseRowEntry(tableRow.DataRegionContainer);
        }

        public void TableCellStart(TableCell tableCell, Row row)
        {
            return;
        }

        public void TableCellEnd(TableCell tableCell, Row row)
        {
            return;
        }

        public bool MatrixStart(Matrix matrix, MatrixCellEntry[,] matrixCellEntries, Row row,
                                int headerRows, int maxRows, int maxColumns)
        {
            // The matrix cell entries, sizes and header counts are not needed for flat output;
            // only visibility matters.
            bool repeat = !matrix.IsHidden(_report, row);
            if (repeat)
            {
                StartDataRegion(matrix);
            }
            return repeat;
        }

        public void MatrixColumns(Matrix matrix, MatrixColumns matrixColumns)
        {
            return;
        }

        public void MatrixRowStart(Matrix matrix, int rowIndex, Row row)
        {
            AddRowEntry();
        }

        public void MatrixRowEnd(Matrix matrix, int rowIndex, Row row)
        {
            CloseRowEntry(matrix);
        }

        public void MatrixCellStart(Matrix matrix, ReportItem reportItem,
            int rowIndex, int columnIndex, Row row,
            float height, float width, int columnSpan, int rowSpan)
        {
            return;
        }

        public void MatrixCellEnd(Matrix matrix, ReportItem reportItem, int rowIndex, int columnIndex, Row row)
        {
            return;
        }

        public void MatrixEnd(Matrix matrix, Row row)
        {
            EndDataRegion(matrix);
            return;
        }

        public void Chart(Chart chart, Row row, ChartBase chartBase)
        {
            return;
        }

        public void Image(Image image, Row row, string mimeType, System.IO.Stream ioStream)
        {
            return;
        }

        public void Line(Line line, Row row)
        {
            // A visible line acts as a row break: a blank row on its own, or a new buffered row
            // inside a region.
            if (!line.IsHidden(_report, row))
            {
                if (_dataRegionFragment == null)
                {
                    _textWriter.WriteLineEvenWhenBlank();
                }
                else
                {
                    // Null is passed so this row end never triggers a flush; output still waits
                    // for the region's own row end.
                    CloseRowEntry(null);
                    AddRowEntry();
                }
            }
        }

        public bool RectangleStart(Rectangle rectangle, Row row)
        {
            // Returning the visibility lets the engine skip the contents of a hidden rectangle.
            return !rectangle.IsHidden(_report, row);
        }

        public void RectangleEnd(Rectangle rectangle, Row row)
        {
            return;
        }


        public void Subreport(Subreport subreport, Row row)
        {
            if (!subreport.IsHidden(_report, row))
            {
                // The subreport runs against this same renderer, so its text lands in the current
                // writer or open fragment.
                subreport.ReportDefn.Run(this);
            }
        }

        public bool GroupingStart(Grouping grouping)
        {
            // Always true: groupings never stop rendering here.
            return true;
        }

        public void GroupingInstanceStart(Grouping grouping)
        {
            return;
        }

        public void GroupingInstanceEnd(Grouping grouping)
        {
            return;
        }

        public void GroupingEnd(Grouping grouping)
        {
            return;
        }

        public void CustomReportItem(CustomReportItem cri, Row row, System.Drawing.Bitmap bitmap)
        {
            return;
        }
        #endregion

        /// <summary>
        /// The first region opens a new root; any region opened while one is active becomes a
        /// nested fragment inside the root's current row.
        /// </summary>
        void StartDataRegion(DataRegion dataRegion)
        {
            if (_dataRegionFragment == null)
            {
                // RepeatContentInCsv decides whether this region's text cells repeat on the extra
                // lines produced by nested regions.
                _dataRegionFragment = new Fragment(dataRegion.RepeatContentInCsv);
            }
            else
            {
                _dataRegionFragment.AddNestedRegion(dataRegion.RepeatContentInCsv);
            }
        }

        void EndDataRegion(DataRegion dataRegion)
        {
            if (_dataRegionFragment != null)
            {
                // Ending a top-level region drops the whole tree; its rows were already written by
                // CloseRowEntry, so only an unfinished row is lost.
                if (dataRegion != null && dataRegion.ParentDataRegion == null)
                {
                    _dataRegionFragment = null;
                }
                else
                {
                    // For a nested region this closes the innermost open nested fragment,
                    // returning control to its parent.
                    _dataRegionFragment.EndFragment();
                }
            }
        }

        void AddRowEntry()
        {
            if (_dataRegionFragment != null)
            {
                _dataRegionFragment.StartLine();
            }
        }

        /// <summary>
        /// dataRegion identifies whose row is ending; only a row of a region with no parent region
        /// causes the buffered lines to be written and cleared.
        /// </summary>
        void CloseRowEntry(DataRegion dataRegion)
        {
            if (_dataRegionFragment != null)
            {
                _dataRegionFragment.EndLine();
                if (dataRegion != null && dataRegion.ParentDataRegion == null)
                {
                    _dataRegionFragment.Flush(_textWriter);
                }
            }
        }

        /// <summary>
        /// A node in the buffered tree: either a closed text cell (_text set, _lines null) or a
        /// region holding finished lines, each a list of fragments. _currentFragment points at the
        /// open nested region in the current line, and calls are passed down that chain to the
        /// innermost open region.
        /// </summary>
        private class Fragment
        {
            string _text;
            List<List<Fragment>> _lines;
            List<Fragment> _currentLine;
            Fragment _currentFragment;
            /// <summary>
            /// Set on this fragment and every ancestor when a nested region is added; tells EndLine
            /// and Write to expand the current line.
            /// </summary>
            bool _hasNestedRegions;
            bool _isClosed;
            bool _repeatContent;

            /// <summary>
            /// One shared empty cell used as padding; text fragments are never changed after
            /// creation, so sharing is harmless.
            /// </summary>
            static Fragment _emptyTextFragment = new Fragment(string.Empty);

            internal bool HasNestedRegions
            {
                get { return _hasNestedRegions; }
            }

            internal int NumberOfLines
            {
                get
                {
                    // A text fragment counts as one line; a region with no lines counts as zero.
                    if (_lines == null) return 1;
                    return _lines.Count;
                }
            }

            internal bool IsClosed
            {
                get { return _isClosed; }
            }

            internal bool IsTextFragment
            {
                get { return _text != null; }
            }

            public Fragment(bool repeatContent)
            {
                _repeatContent = repeatContent;
                _text = null;
                _lines = new List<System.Collections.Generic.List<Fragment>>();
                _currentLine = null;
                _currentFragment = null;
                _hasNestedRegions = false;
            }

            public Fragment(string text)
            {
                _text = text;
                _lines = null;
                _currentLine = null;
                _currentFragment = null;
                // Text fragments start closed, so EndFragment never needs to close them.
                _isClosed = true;
                _hasNestedRegions = false;
                _repeatContent = false;
            }

            public void AddText(string text)
            {
                // Text goes to the innermost open region; with no current line it is silently
                // dropped.
                if (_currentFragment != null)
                    _currentFragment.AddText(text);
                else if (_currentLine != null)
                    _currentLine.Add(new Fragment(text));
            }

            public void AddNestedRegion(bool repeatContent)
            {
                _hasNestedRegions = true;
                if (_currentFragment != null)
                    _currentFragment.AddNestedRegion(repeatContent);
                else if (_currentLine != null)
                {
                    // The new region is added as one cell of the current line and becomes the
                    // target of later calls until it is closed.
                    Fragment newFragment = new Fragment(repeatContent);
                    _currentFragment = newFragment;
                    _currentLine.Add(newFragment);
                }
            }

            public void EndFragment()
            {
                // A fragment closes itself only when it has no open child, so each EndFragment
                // closes exactly the innermost open region.
                if (_currentFragment == null)
                    _isClosed = true;
                else
                {
                    _currentFragment.EndFragment();
                    // The parent lets go of the child once the child reports itself closed.
                    if (_currentFragment.IsClosed)
                        _currentFragment = null;
                }
            }

            public void StartLine()
            {
                if (_currentFragment != null)
                    _currentFragment.StartLine();
                else
                    _currentLine = new List<Fragment>();
            }

            public void EndLine()
            {
                if (_currentFragment != null)
                    _currentFragment.EndLine();
                else if (_currentLine != null)
                {
                    // A line containing nested regions is turned into several flat lines; a plain
                    // line is stored as is.
                    if (_hasNestedRegions)
                        ExpandFragments();
                    else
                        _lines.Add(_currentLine);
                    _currentLine = null;
                }
            }

            public void Flush(DelimitedTextWriter textWriter)
            {
                if (textWriter != null)
                {
                    Write(textWriter);
                    // After writing, the tree is reset to an empty region so the next top-level
                    // row starts fresh; _repeatContent and the nested flag are kept.
                    _lines = new List<List<Fragment>>();
                    _text = null;
                    _currentLine = null;
                    _currentFragment = null;
                }
            }

            internal void Write(DelimitedTextWriter textWriter)
            {
                if (_text != null)
                    textWriter.Write(_text);
                else if (_lines != null)
                {
                    // Expands a current line still in progress before writing.
                    if (_hasNestedRegions)
                        ExpandFragments();

                    foreach (List<Fragment> fragmentLine in _lines)
                    {
                        foreach (Fragment fragment in fragmentLine)
                        {
                            // After expansion a line normally holds only text fragments, each
                            // written as one cell.
                            fragment.Write(textWriter);
                        }
                        textWriter.WriteLine();
                    }
                }
            }

            /// <summary>
            /// Merges the current line into as many flat lines as its tallest nested region.
            /// Example: cells [Text A, Region with lines x1, x2, x3] give numberOfLines = max(1, 3)
            /// = 3 and produce [A, x1], [empty, x2], [empty, x3]; if this fragment repeats content,
            /// A appears on all three.
            /// </summary>
            void ExpandFragments()
            {
                if (_currentLine != null)
                {
                    // Find out maximum number of lines in all fragments in a line.
                    int numberOfLines = 1;
                    foreach (Fragment fragment in _currentLine)
                    {
                        // Text fragments report 1, so the result is at least 1 even when every
                        // nested region is empty.
                        numberOfLines = Math.Max(fragment.NumberOfLines, numberOfLines);
                    }

                    // For each of lines/Fragments get fragments by index and merge them into single line
                    for (int lineIndex = 0; lineIndex < numberOfLines; lineIndex++)
                    {
                        List<Fragment> newLine = new List<Fragment>();
                        foreach (Fragment fragment in _currentLine)
                        {
                            if (fragment.IsTextFragment)
                            {
                                // The repeat flag of the region that owns this line decides
                                // whether its text cells are copied or blanked on lines after the
                                // first.
                                if (_repeatContent || lineIndex == 0)
                                {
                                    newLine.Add(fragment);
                                }
                                else
                                {
                                    newLine.Add(_emptyTextFragment);
                                }
                            }
                            else
                            {
                                List<Fragment> fragmentLine = fragment.GetLineByIndex(lineIndex);
                                // A nested region with no lines contributes no cells at all, which
                                // shortens that row.
                                if (fragmentLine != null)
                                    newLine.AddRange(fragmentLine);
                            }
                        }
                        _lines.Add(newLine);
                    }

                    _hasNestedRegions = false;
                    _currentLine = null;
                }
            }

            /// <summary>
            /// Returns the cells a nested region supplies for line index of its parent's expanded
            /// row, padding when the region is shorter than the tallest sibling.
            /// </summary>
            List<Fragment> GetLineByIndex(int index)
            {
                if (_lines != null && _lines.Count > 0)
                {
                    if (index < NumberOfLines)
                        return _lines[index];

                    int lastIndex = NumberOfLines - 1;
                    if (_repeatContent)
                        return _lines[lastIndex];

                    List<Fragment> lastLine = _lines[lastIndex];
                    // Otherwise it returns as many empty cells as its last line has, so the
                    // columns to the right stay aligned.
                    return Enumerable.Repeat<Fragment>(_emptyTextFragment, lastLine.Count).ToList();
                }

                return null;
            }
        }
    }
}
