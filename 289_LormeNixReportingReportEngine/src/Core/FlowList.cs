/*
 * Lays out a List's repeated blocks in side-by-side columns: LeftRight fills a row of columns
 * before moving down, TopDown spreads the rows evenly over the columns, and TopDownFill fills each
 * column until the page bottom or RepeatHeight is reached. The constructor reads the three
 * FlowList elements, LayoutFinalPass fixes the column count, and RunPage registers the list as
 * flow controller so the repeat hooks and IFlowController methods can move blocks and page breaks
 * into the next column. Per-run state lives in a cached WorkClass that is removed when RunPage
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using global::System.Drawing;
using global::System.Runtime.Serialization;
using LormeNix.Reporting.ReportEngine.Resources;
namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// FlowList Rendition consists of Direction, RepeatWidth and RepeatHeight elements.
    /// Rendition is a child element of List definition.
    /// </summary>
    [Serializable]
    internal class FlowList:List, IFlowController
    {
        /// <summary>
        /// Added to every block and column offset below; at zero those terms vanish, so the column
        /// count reduces to floor(RepeatWidth / Width).
        /// </summary>
        private const int BlockPadding = 0;
        /// <summary>
        /// Paired with this instance as the report.Cache key, so each flow list in a report keeps
        /// its own WorkClass.
        /// </summary>
        const string WorkClassCacheName = "flowlstwc";

        FlowListDirectionEnum _direction;							// Direction
        RSize _repeatWidth;											// RepeatWidth
        RSize _repeatHeight;											// RepeatHeight

        #region Constructor - parses expression in XML node


        internal FlowList(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node):
            base(reportDefinition, reportLink, node, false)
        {
            // Stays Unknown without a Direction element, in which case ProcessRepeatAction moves
            // no block.
            _direction = FlowListDirectionEnum.Unknown;

            // Loop thru all the child nodes: Direction, RepeatWidth or RepeatHeight
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                    continue;

                switch (xNodeLoop.Name)
                {
                    case "Direction":
                        _direction = FlowListDirection.GetStyle(xNodeLoop.InnerText);
                        break;
                    case "RepeatWidth":
                        _repeatWidth = new RSize(reportDefinition, this, xNodeLoop, RelativeTo.Width);
                        break;
                    case "RepeatHeight":
                        _repeatHeight = new RSize(reportDefinition, this, xNodeLoop, RelativeTo.Height);
                        break;
                    default:		// Handle List element as well any erroneous elements
                        if (ListElement(xNodeLoop)) // try at the List level
                            break;
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RDLMFlowList_UnknownElement"), xNodeLoop.Name));
                        break;
                }
            }

            DataRegionFinish();

            return;
        }
        #endregion 

        internal FlowListDirectionEnum Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        internal RSize RepeatWidth
        {
            get { return _repeatWidth; }
            set { _repeatWidth = value; }
        }

        internal RSize RepeatHeight
        {
            get { return _repeatHeight; }
            set { _repeatHeight = value; }
        }

        /// <summary>
        /// Called prior to running the report to resolve the layout
        /// values and the number of columns that fit.
        /// </summary>
        internal override void LayoutFinalPass()
        {
            base.LayoutFinalPass();
            _repeatWidth?.LayoutFinalPass();
            _repeatHeight?.LayoutFinalPass();

            // Without a positive Width the column count keeps its previous value, which is 0 on a
            // fresh instance. Example: Width 100 and RepeatWidth 350 give 3 columns; without
            // RepeatWidth the result is 1.
            if (this.Width != null && this.Width.Points > 0)
            {
                float innerWidth = this.Width.Points;
                float outerWidth = _repeatWidth != null ? _repeatWidth.Points : innerWidth;
                _allowedColumns = (int)Math.Floor((outerWidth - ((outerWidth / innerWidth - 1) * BlockPadding)) / innerWidth);
            }
        }

        #region Run

        internal override void Run(IPresent ip, Row row)
        {
            base.Run(ip, row);
        }

        internal override void RunPage(Pages pages, Row row)
        {
            FlowList.WorkClass wc = GetWorkClass(pages.Report);
            wc.CurrentColumn = 0;
            wc.CurrentColumnBlocks = 0;
            // The list is the active flow controller only around the base run, and the finishing
            // column is read before RemoveWorkClass discards this run's state.
            pages.PushFlowController(this);
            base.RunPage(pages, row);
            pages.PopFlowController();
            SetCurrentFlowColumn(pages.Report, pages.CurrentFlowColumn());
            RemoveWorkClass(pages.Report);
        }

        /// <summary>
        /// ColumnTop starts at ListTop and moves down only when ResetColumnTop finds content
        /// already in a column.
        /// </summary>
        protected override void InitializeRepeatAction(Report report, float listLeft, float listTop)
        {
            WorkClass wc = GetWorkClass(report);
            wc.ListLeft = listLeft;
            wc.ListTop = listTop;
            wc.ColumnTop = listTop;
        }

        /// <summary>
        /// Adjusts page.XOffset and page.YOffset for the next block. CurrentColumn counts the
        /// columns started, so when moving on, its old value is the new column's zero-based index
        /// in ListLeft + index * Width.
        /// </summary>
        protected override void ProcessRepeatAction(float listHeight, float prevYOffset, Report report, Page page, int remainingRows, Pages pages)
        {
            WorkClass wc = GetWorkClass(report);
            // The balanced limit is set here only when no column has started yet in this run.
            if (wc.CurrentColumn == 0)
                CalculateBalancedBlockLimit(remainingRows);
            switch (_direction)
            {
                case FlowListDirectionEnum.LeftRight:
                    {
                        float currentPageLowestItem;
                        PageItem pi;

                        // The row of columns is full, so the block wraps to ListLeft on a new row
                        // under the lowest data item found from the later of GetEmpty() and the
                        // previous column set's last index.
                        if (wc.CurrentColumn == _allowedColumns)
                        {
                            int firstNewPageItemIndex = Math.Max(pages.CurrentPage.GetEmpty(), wc.PreviousColumnSetLastItemIndex);
                            if (pages.TryFindLowestDescendentData(this, firstNewPageItemIndex, 0, false, out currentPageLowestItem, out pi))
                            {
                                // A shrinkable list never goes above ListTop; otherwise the new
                                // row also clears prevYOffset plus the list's full Height.
                                if (this.CanShrink)
                                    page.YOffset = Math.Max(wc.ListTop, currentPageLowestItem);
                                else
                                    page.YOffset = Math.Max(currentPageLowestItem, prevYOffset + this.Height.Points);
                            }
                            page.YOffset += BlockPadding;
                            page.XOffset = wc.ListLeft;
                            // The wrapped block sits in column 0, so the counter becomes 1; with
                            // one allowed column it returns to 0 instead.
                            wc.CurrentColumn = _allowedColumns > 1 ? 1 : 0;
                            break;
                        }
                        if (wc.CurrentColumn == 0)
                            page.XOffset = wc.ListLeft;
                        else
                        {
                            // Example: Width 100 puts the block with CurrentColumn 2 at ListLeft +
                            // 200, at prevYOffset.
                            page.XOffset = wc.ListLeft + (wc.CurrentColumn * (this.Width.Points + BlockPadding));
                            page.YOffset = prevYOffset; // so column lines up with top of others
                        }
                        wc.CurrentColumn += 1;
                        break;
                    }
                case FlowListDirectionEnum.TopDown:
                case FlowListDirectionEnum.TopDownFill:
                    float listItemBottom;
                    // With KeepTogether the whole block must fit above the page bottom; otherwise
                    // only its top position is checked.
                    if (this.KeepTogether)
                    {
                        listItemBottom = listHeight + BlockPadding;
                    }
                    else
                    {
                        // the list items don't know where the page bottom is so
                        // we need to fudge the value a bit
                        listItemBottom = BlockPadding;
                    }

                    if (page.YOffset != wc.ColumnTop) // Fudge to get against the bottom
                        listItemBottom += BlockPadding;

                    // On page overflow, the block moves to the next column if one remains and the
                    // current one is not still empty at its top. With no column left, it restarts
                    // at column 1 and the limit is recomputed for the remaining rows.
                    if (page.YOffset + listItemBottom > page.BottomOfPage)
                    {   // this block doesn't fit on current page
                        // either go to the next column or start new page

                        if (wc.CurrentColumn < _allowedColumns)
                        {
                            if (page.YOffset != wc.ColumnTop)
                            {
                                page.YOffset = wc.ListTop;
                                page.XOffset = wc.ListLeft + (wc.CurrentColumn * (this.Width.Points + BlockPadding));
                                wc.CurrentColumn += 1;
                                ResetColumnTop(pages, page, wc);
                            }
                        }
                        else
                        {
                            page.XOffset = wc.ListLeft;
                            wc.CurrentColumn = 1;
                            CalculateBalancedBlockLimit(remainingRows);
                        }
                        wc.CurrentColumnBlocks = 1;
                        break;
                    }
                    // Column height limit: for example, ColumnTop 50 and RepeatHeight 300 reject a
                    // 40-point block at YOffset 320, since 360 > 350.
                    if (_repeatHeight != null && page.YOffset + (listHeight + BlockPadding) > wc.ColumnTop + _repeatHeight.Points)
                    {   // not enough space left in column
                        if (wc.CurrentColumn < _allowedColumns)
                        {
                            if (page.YOffset != wc.ColumnTop)
                            {
                                // The new column starts at ColumnTop here, not at ListTop as in
                                // the page-overflow case.
                                page.YOffset = wc.ColumnTop;
                                page.XOffset = wc.ListLeft + (wc.CurrentColumn * (this.Width.Points + BlockPadding));
                                wc.CurrentColumn += 1;
                                ResetColumnTop(pages, page, wc);
                            }
                        }
                        else
                        {
                            page.XOffset = wc.ListLeft;
                            wc.CurrentColumn = 1;
                            ResetColumnTop(pages, page, wc);
                            CalculateBalancedBlockLimit(remainingRows);
                        }
                        wc.CurrentColumnBlocks = 1;
                        break;
                    }
                    // This applies to TopDown only: once the column holds _maxBalancedBlockCount
                    // blocks, the next block starts a new column, so 10 rows over 3 columns give
                    // 4, 4 and 2. TopDownFill moves to a new column only when a limit is hit.
                    if (_direction == FlowListDirectionEnum.TopDown && wc.CurrentColumnBlocks == _maxBalancedBlockCount 
                                        && wc.CurrentColumn < _allowedColumns)
                    {
                        page.YOffset = wc.ListTop;
                        page.XOffset = wc.ListLeft + (wc.CurrentColumn * (this.Width.Points + BlockPadding));
                        wc.CurrentColumn += 1;
                        wc.CurrentColumnBlocks = 1;
                        break;
                    }
                    if (page.YOffset != wc.ListTop)
                        page.YOffset += BlockPadding;
                    // The first block only marks column 1 as started; later ones take the X of
                    // column CurrentColumn - 1, counted from zero.
                    if (wc.CurrentColumn == 0)
                        wc.CurrentColumn = 1;
                    else
                        page.XOffset = wc.ListLeft + ((wc.CurrentColumn - 1) * (this.Width.Points + BlockPadding));
                    wc.CurrentColumnBlocks += 1;
                    break;
                case FlowListDirectionEnum.Unknown:
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves back to the left edge; in LeftRight mode the current Y also becomes ListTop for
        /// the following rows.
        /// </summary>
        protected override void ResetRepeatAction(Report report, Page page)
        {
            WorkClass wc = GetWorkClass(report);
            page.XOffset = wc.ListLeft;
            if (_direction == FlowListDirectionEnum.LeftRight)
            {
                wc.ListTop = page.YOffset;
            }
        }

        /// <summary>
        /// Counts the restarts caused by an enclosing flow controller; see
        /// OuterControllerAddedColumn.
        /// </summary>
        protected override int GetRepeatGroupCount(Report report)
        {
            return GetWorkClass(report).ExtraColumnSets;
        }

        protected override int GetRepeatGroupFirstItemIndex(Report report)
        {
            return GetWorkClass(report).PreviousColumnSetLastItemIndex;
        }

        internal void CalculateBalancedBlockLimit(int remainingRows)
        {
            // Rounds up; for example, 10 remaining rows over 3 columns give 4 per column.
            _maxBalancedBlockCount = (int)Math.Ceiling((double)remainingRows / (double)_allowedColumns);
        }

        /// <summary>
        /// Lowers ColumnTop to the lowest data item found for column CurrentColumn, never above
        /// ListTop, and moves YOffset there; if nothing is found, both stay unchanged.
        /// </summary>
        private void ResetColumnTop(Pages pages, Page page, FlowList.WorkClass wc)
        {
            float currentPageLowestItem;
            PageItem pi;
            if (pages.TryFindLowestDescendentData(this, pages.CurrentPage.GetEmpty(), wc.CurrentColumn, false,
                                                                out currentPageLowestItem, out pi))
            {
                wc.ColumnTop = Math.Max(wc.ListTop, currentPageLowestItem);
                page.YOffset = wc.ColumnTop;
            }
        }
        #endregion 

        #region Runtime support

        /// <summary>
        /// Created on first use and cached, so every hook in one run shares one instance until
        /// RemoveWorkClass.
        /// </summary>
        private FlowList.WorkClass GetWorkClass(Report report)
        {
            FlowList.WorkClass wc = report.Cache.Get(this, WorkClassCacheName) as FlowList.WorkClass;
            if (wc == null)
            {
                wc = new FlowList.WorkClass();
                report.Cache.Add(this, WorkClassCacheName, wc);
            }
            return wc;
        }

        private void RemoveWorkClass(Report report)
        {
            report.Cache.Remove(this, WorkClassCacheName);
        }

        /// <summary>
        /// Layout state for one run: the origin of the current column set, the top of the current
        /// column, the columns started, the blocks in the current column, and column-set
        /// bookkeeping.
        /// </summary>
        private class WorkClass
        {
            internal float ListTop;
            internal float ListLeft;
            internal int CurrentColumn;
            internal int CurrentColumnBlocks;
            internal float ColumnTop;
            internal int ExtraColumnSets;
            internal int PreviousColumnSetLastItemIndex;
        }

        /// <summary>
        /// These are held on the FlowList, not in WorkClass, so they carry over between runs; they
        /// are set by LayoutFinalPass and CalculateBalancedBlockLimit.
        /// </summary>
        private int _allowedColumns;
        private int _maxBalancedBlockCount;

        /// <summary>
        /// Absorbs a new-page request by moving to the next column and returning true when the
        /// direction is not LeftRight, a column remains and the current one has content below
        /// ListTop. When every column is used, it restarts at column 1 and returns false.
        /// </summary>
        public bool InterceptNewPageRequest(Pages pages, Page page)
        {
            if (_direction == FlowListDirectionEnum.LeftRight)
            {   // there is no inner column in this mode
                return false;
            }
            Report report = pages.Report;
            FlowList.WorkClass wc = GetWorkClass(report);
            if (wc.CurrentColumn < _allowedColumns)
            {
                if (page.YOffset != wc.ListTop)
                {
                    page.YOffset = wc.ColumnTop;
                    page.XOffset = wc.ListLeft + (wc.CurrentColumn * (this.Width.Points + BlockPadding));
                    wc.CurrentColumn += 1;
                    wc.CurrentColumnBlocks = 1;
                    // Marks where the new column's items start on the page.
                    wc.PreviousColumnSetLastItemIndex = page.Count;
                    return true;
                }
            }
            else
            {
                wc.CurrentColumn = 1;
                wc.CurrentColumnBlocks = 1;
                wc.PreviousColumnSetLastItemIndex = 0;
            }
            return false;
        }

        /// <summary>
        /// An enclosing controller started a new column, so this list restarts at column 1 from the
        /// current page position and counts an extra column set.
        /// </summary>
        public void OuterControllerAddedColumn(Pages pages, Page page, IFlowController outerFlowController)
        {
            Report report = pages.Report;
            FlowList.WorkClass wc = GetWorkClass(report);
            wc.CurrentColumn = 1;
            wc.CurrentColumnBlocks = 1;
            wc.ExtraColumnSets += 1;
            wc.PreviousColumnSetLastItemIndex = page.Count;
            wc.ListTop = page.YOffset;
            wc.ListLeft = page.XOffset;
            wc.ColumnTop = page.YOffset;
        }

        public void NewPageAdded(Pages pages)
        {
        }

        /// <summary>
        /// Moves the origin while keeping the current column; for example, CurrentColumn 3 and
        /// Width 100 put X at left + 200.
        /// </summary>
        public void UpdateStartPosition(Pages pages, float top, float left)
        {
            Report report = pages.Report;
            FlowList.WorkClass wc = GetWorkClass(report);
            int column = wc.CurrentColumn;
            if (column > 0)
                column -= 1;
            pages.CurrentPage.XOffset = left + column * (Width.Points + BlockPadding);
            wc.ListTop = top;
            wc.ListLeft = left;
            wc.ColumnTop = top;
            wc.PreviousColumnSetLastItemIndex = 0;
        }

        public int CurrentFlowControllerColumn(Pages pages)
        {
            return GetWorkClass(pages.Report).CurrentColumn;
        }

        public float CurrentFlowControllerColumnTop(Pages pages)
        {
            return GetWorkClass(pages.Report).ListTop;
        }
        #endregion
    }

    /// <summary>
    /// Reader for the enumerated list values
    /// </summary>
    static public class FlowListDirection
    {
        /// <summary>
        /// Uses an exact, case-sensitive match; any other value, null included, gives Unknown.
        /// </summary>
        static public FlowListDirectionEnum GetStyle(string value)
        {
            FlowListDirectionEnum s;
            switch(value)
            {
                case "LeftRight":
                    s = FlowListDirectionEnum.LeftRight;
                    break;
                case "TopDown":
                    s = FlowListDirectionEnum.TopDown;
                    break;
                case "TopDownFill":
                    s = FlowListDirectionEnum.TopDownFill;
                    break;
                default:
                    s = FlowListDirectionEnum.Unknown;
                    break;
            }
            return s;
        }
    }
}
