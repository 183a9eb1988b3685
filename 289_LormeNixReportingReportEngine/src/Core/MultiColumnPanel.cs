/*
 * Lays a rectangle's child items out as side-by-side columns. The XML sets the column count, the
 * gap between columns and an optional hold-back for the last column, and the column width comes
 * from the panel width. While RunPage runs, the panel is the active flow controller: each
 * page-break request from its items first moves layout to the next column on the same page, and
 * only after the last column does a real page begin. Per-run position state lives in a WorkClass
 * cached on the Report and removed when RunPage ends. After the items run, all column panels on
 * every page they reached are stretched so each set of columns shares one bottom.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    internal class MultiColumnPanel : Rectangle, IFlowController
    {
        /// <summary>
        /// Cache key that, together with this instance, finds the per-report WorkClass in
        /// report.Cache.
        /// </summary>
        internal const string WorkClassCacheName = "multiPanelwc";

        private int _columns;
        private RSize _interColumnGap;
        private Expression _lastColumnHoldBack;
        private float _columnWidth;

        /// <summary>
        /// ReportItems and both page-break settings stay null when their elements are absent.
        /// Unknown elements are offered to the base ReportItem parser first and are logged only if
        /// it rejects them. ColumnWidth is not computed here; it stays 0 until LayoutFinalPass or a
        /// property setter calls CalculateColumnWidth.
        /// </summary>
        internal MultiColumnPanel(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink, node, false)
        {
            ReportItems = null;
            PageBreakAtStart = null;
            PageBreakAtEnd = null;

            _columns = 2; // default

            // Run thru all the elements of MultiColumnPanel
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                {
                    continue;
                }
                switch (xNodeLoop.Name)
                {
                    case "ReportItems":
                        {
                            ReportItems = new ReportItems(reportDefinition, this, xNodeLoop);
                            break;
                        }
                    case "PageBreakAtStart":
                        PageBreakAtStart = new PageBreakVisibility(reportDefinition, this, xNodeLoop);
                        break;
                    case "PageBreakAtEnd":
                        PageBreakAtEnd = new PageBreakVisibility(reportDefinition, this, xNodeLoop);
                        break;
                    case "Columns":
                        _columns = XmlUtil.Integer(xNodeLoop.InnerText);
                        break;
                    case "InterColumnGap":
                        _interColumnGap = new RSize(reportDefinition, this, xNodeLoop, RelativeTo.Width);
                        break;
                    case "LastColumnHoldBack":
                        _lastColumnHoldBack =
                            new Expression(reportDefinition, this, xNodeLoop, ExpressionType.ReportUnit);
                        break;
                    default:
                        if (ReportItemElement(xNodeLoop)) // try at ReportItem level
                        {
                            break;
                        }
                        OwnerReport.Log.LogError(4, String.Format(CultureInfo.InvariantCulture,
                            EngineResourceHelper.GetResourceString("RDLEngine_MultiColumnPanel_UnknownElementFormat"), xNodeLoop.Name));
                        break;
                }
            }
            // A zero or negative count from the XML is logged and replaced by 2, so the later
            // divisions by _columns don't see zero from parsing.
            if (_columns <= 0)
            {
                OwnerReport.Log.LogError(8, String.Format(CultureInfo.InvariantCulture,
                    EngineResourceHelper.GetResourceString("RDLEngine_MultiColumnPanel_InvalidColumnsValueFormat"), _columns));
                _columns = 2;
            }

            // A missing gap becomes an empty RSize rather than null, so later code can read its
            // points without null checks.
            if (_interColumnGap == null)
            {
                _interColumnGap = RSize.CreateEmpty(reportDefinition, this, RelativeTo.Width);
            }
            else
            {
                // Across each Columns: InterColumnGap + COLUMN WIDTH = PANEL WIDTH
                // PANEL WIDTH is fixed so check if InterColumnGap value does not exceed the panel width
                if (Width != null && !Width.IsRelative 
                    && !InterColumnGap.IsRelative
                    && _interColumnGap.PointsDouble * ((_columns - 1)) >= Width.PointsDouble)
                {
                    OwnerReport.Log.LogError(4, String.Format(CultureInfo.InvariantCulture,
                        EngineResourceHelper.GetResourceString("RDLEngine_MultiColumnPanel_InvalidGapValueFormat"), _interColumnGap.Original));
                    _interColumnGap = RSize.CreateEmpty(reportDefinition, this, RelativeTo.Width);
                }
            }
        }

        /// <summary>
        /// Both setters recompute _columnWidth so ColumnWidth follows the change.
        /// </summary>
        internal int Columns
        {
            get { return _columns; }
            set
            {
                _columns = value;
                CalculateColumnWidth();
            }
        }

        internal RSize InterColumnGap
        {
            get { return _interColumnGap; }
            set
            {
                _interColumnGap = value;
                CalculateColumnWidth();
            }
        }

        internal Expression LastColumnHoldBack
        {
            get { return _lastColumnHoldBack; }
            set { _lastColumnHoldBack = value; }
        }

        /// <summary>
        /// Width of one column in points, rounded to two decimals; it is 0 until
        /// CalculateColumnWidth runs.
        /// </summary>
        internal float ColumnWidth
        {
            get { return _columnWidth; }
        }

        internal override void FinalPass()
        {
            base.FinalPass();

            // The hold-back expression is resolved after the base class has resolved its own
            // expressions.
            if (_lastColumnHoldBack != null)
                _lastColumnHoldBack.FinalPass();
        }

        internal override void LayoutFinalPass()
        {
            base.LayoutFinalPass();
            // The gap is laid out before the check so that relative gaps have resolved points.
            _interColumnGap.LayoutFinalPass();

            // Same rule as the constructor's check, restated per gap. Example: width 300 with 3
            // columns gives an allowance of 150, so a 20pt gap passes. With one column and a
            // positive width the divisor is zero, so the allowance is infinite and no gap is
            // rejected.
            var columnWidthAllowance = (Width?.PointsDouble ?? 0) / ((Columns - 1));
            if (_interColumnGap.PointsDouble >= columnWidthAllowance)
            {
                OwnerReport.Log.LogError(4, String.Format(CultureInfo.InvariantCulture,
                    EngineResourceHelper.GetResourceString("RDLEngine_MultiColumnPanel_InvalidGapValueFormat"), _interColumnGap.Original));
                // A rejected gap is zeroed in place rather than replaced.
                _interColumnGap.PointsDouble = 0;
            }

            // The column width is computed after the gap check and before child layout, so the
            // children see the final width.
            CalculateColumnWidth();
            ReportItemsLayoutFinalPass();
        }

        internal override RelativeTo GetRelativeDimension(Expression expression, out bool isCustomProperty)
        {
            // The hold-back is a vertical distance, so a relative value resolves against height
            // instead of using the base rule.
            if (ReferenceEquals(_lastColumnHoldBack, expression))
            {
                isCustomProperty = false;
                return RelativeTo.Height;
            }

            return base.GetRelativeDimension(expression, out isCustomProperty);
        }

        /// <summary>
        /// Order matters here. The flow controller and the resize panel are pushed only after the
        /// hidden and excluded early returns, so those returns need no matching pops. The work
        /// class is removed only after PopFlowController, when no more callbacks will arrive.
        /// </summary>
        internal override void RunPage(Pages pages, Row row)
        {
            var rpt = pages.Report;

            // Holds IsHidden's result. True suppresses the start page break and ends the method
            // once position and style are set.
            var executeReportItem = IsHidden(rpt, row);
            SetPagePositionBegin(pages);

            // do we need to page break at start
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtStart, rpt, row))
            {
                if (!IsTableOrMatrixCell(rpt) && // page break inside table cells not allowed
                    !pages.CurrentPage.IsEmpty()
                    && !executeReportItem) // something on page already?
                {
                    pages.NextOrNew();
                }
            }

            // Create the initial PagePanel - this serves as the model for the 2+ column panel copies
            var ppanel = new PageMultiColumnPanel(this);
            SetPagePositionAndStyle(rpt, ppanel, row, pages);

            // initially all the elements are 0
            ppanel.H = 0;
            // The model panel is one column wide; the clones made for later columns inherit this
            // width.
            ppanel.W = ColumnWidth;

            if (executeReportItem) // Hide Behavior
            {
                return;
            }

            // Is the minimum height contained on current page
            if (PagebreakForMinimumSpace(pages, rpt, row, ppanel.Y) && YParents != null) // force all parents also on new page?
            {
                ppanel.Y = 0; // we have to start over on new page
            }

            SizeFinalPass(rpt, ppanel, pages, row);

            // In the process of calculating size the panel may have decided it should be excluded
            if (ppanel.Excluded)
                return;

            // Column numbering starts at 1 here. InterceptNewPageRequest and
            // AddPagePanelForNewColum depend on that to place the next column's X offset.
            var wc = this.GetWorkClass(pages.Report);
            wc.CurrentColumn = 1;
            wc.OriginalColumnPagePanel = ppanel;  // there should only be one of these (inner values change per pass)

            // configure to handle done during layout
            pages.PushFlowController(this);

            // handle resize for panels (and any child items)
            pages.PanelResizeManager.PushPanel(ppanel, pages);
            // The background image takes the panel's current height.
            if (ppanel.SI.BackgroundImage != null)
            {
                ppanel.SI.BackgroundImage.H = ppanel.H;
            }

            var page = pages.CurrentPage;
            page.AddObject(ppanel);

            if (ReportItems != null)
            {
                // Set new container top
                SetContainerTop(pages, ppanel.Y);

                // The hold-back must be evaluated before the items run, because
                // InterceptNewPageRequest applies it as soon as the last column starts.
                InitializeLastColumnHoldBack(rpt, row, page, ppanel);
                // The base X offset is captured before any column shifts the page, so the line
                // after the adjustment can restore it.
                InitializeFlowController(wc, page.XOffset, ppanel.Y, this.GetOffsetCalc(rpt) + this.LeftCalc(rpt));

                // Set the page y offset to start of the panel in case the panel doesn't start at the top of a new page ...
                var yStart = page.YOffset;
                page.YOffset = ppanel.Y;
                ReportItems.RunPage(pages, row, this.GetOffsetCalc(pages.Report) + LeftCalc(rpt));

                // The saved YOffset is put back first. Then the page bottom is restored if the
                // last column had lowered it for the hold-back, before the heights are adjusted.
                page.YOffset = yStart;
                RemoveLastColumnHoldBack(page, wc);

                var updatedPanelsItems = new List<PageItem>();
                // The panel returned for the last page replaces ppanel, so the end position below
                // comes from its bottom unless the resize manager supplies another panel.
                ppanel = AdjustFinalPagePanelHeights(pages, page, ppanel.ItemNumber, updatedPanelsItems);

                // Panels resized on earlier pages were already placed, so those pages are asked to
                // refresh.
                if (updatedPanelsItems.Count > 0)
                    this.RefreshPages(updatedPanelsItems);

                // Undoes the X shifts that AddPagePanelForNewColum made for later columns.
                pages.CurrentPage.XOffset = wc.BaseXOffset;
            }

            var paintedPanel = pages.PanelResizeManager.PopPanel(out bool changedPages, out Page pageBeforeChange, out int bodyColumnBeforeChange) as PageMultiColumnPanel;
            if (paintedPanel != null)
            {
                ppanel = paintedPanel;
            }

            // do we need to page break at end
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtEnd, rpt, row))
            {
                if (!this.IsTableOrMatrixCell(rpt) && // page break inside table cells not allowed
                    !pages.CurrentPage.IsEmpty() // something on page already?
                    )
                {
                    pages.NextOrNew();
                }
            }
            SetPagePositionEnd(pages, ppanel.Bottom);

            if (changedPages) // did we change pages?  When keeping panel together can happend.
            {
                // restore to panel
                pages.CurrentPage = pageBeforeChange;
                // The body column is restored together with the page, so outer layout resumes
                // where the panel began.
                pageBeforeChange.ReportPage.Body.SetCurrentColumn(rpt, bodyColumnBeforeChange);
            }

            pages.PopFlowController();
            // The flow column reported once this controller is popped is stored for this item. The
            // work class is then dropped, so the next RunPage starts from fresh state.
            this.SetCurrentFlowColumn(pages.Report, pages.CurrentFlowColumn());
            RemoveWorkClass(pages.Report);
        }

        public override bool CanSize(ReportLink link)
        {
            // Sizing is allowed for any link except the panel's own position and size links.
            return !ReferenceEquals(link, Left) && !ReferenceEquals(link, Top)
                && !ReferenceEquals(link, Width) && !ReferenceEquals(link, Height);
        }

        public override double GetScopeWidth(ReportLink link)
        {
            // Items inside the panel measure relative widths against one column. Example: scope
            // 300, gap 20 and 3 columns give (300 - 40) / 3 ≈ 86.67. The gap itself is measured
            // against the full width.
            var scopeWidth = base.GetScopeWidth(link);
            if (!ReferenceEquals(link, _interColumnGap))
            {
                var gap = _interColumnGap?.PointsDouble ?? 0;
                gap *= (_columns - 1);

                return (scopeWidth - gap) / _columns;
            }

            return scopeWidth;
        }

        private void CalculateColumnWidth()
        {
            // Same formula as GetScopeWidth, applied to Width's points; it needs _interColumnGap
            // to be non-null. Negative results clamp to 0, and rounding turns 86.666… into 86.67.
            float columnWidth = ((Width?.Points ?? 0) - (_interColumnGap.Points * (_columns - 1))) / _columns;
            columnWidth = Math.Max(columnWidth, 0);
            _columnWidth = (float)Math.Round(columnWidth, 2);
        }

        private void InitializeFlowController(WorkClass wc, float xOffset, float top, float left)
        {
            wc.BaseXOffset = xOffset;
            wc.PanelTop = top;
            wc.PanelLeft = left;
            // ColumnTop starts equal to PanelTop. AddPagePanelForNewColum moves the page YOffset
            // back to ColumnTop for each new column.
            wc.ColumnTop = top;
        }

        private PageMultiColumnPanel AdjustFinalPagePanelHeights(
            Pages pages, Page startPage, int startItemNumber, List<PageItem> updatedPanels)
        {
            // Walks pages from last to first and stops below the start page. Empty pages are
            // skipped without clearing lastPage, so the first non-empty page visited counts as the
            // last page. The panel chosen there is returned, and a later body column overwrites an
            // earlier one.
            var lastPage = true;
            PageMultiColumnPanel lastPanel = null;

            // Go backwards so when we go to a new page we are done (if lastpage we are done earlier though)
            for (var iPage = pages.Count - 1; iPage >= 0; --iPage)
            {
                var onPage = pages[iPage];
                if (onPage.PageNumber < startPage.PageNumber)
                    break;

                // skip if there is nothing on the page (to ensure this is done through the full set of pages not well placed)
                if (onPage.Count == 0)
                    continue;

                // The body-column count is read from the current report page and used for every
                // page visited.
                var numberOfColumns = Math.Max(1, pages.CurrentReportPage.Body.Columns);

                for (var currentBodyColumnIndex = 0; currentBodyColumnIndex < numberOfColumns; currentBodyColumnIndex++)
                {
                    int itemStart;
                    if (onPage == startPage) // for this page start at the place where this instance left it
                    {
                        // On the start page, body columns before the start item's own column are
                        // skipped, and scanning begins at startItemNumber; on other pages it
                        // begins at item 0.
                        if (startPage[startItemNumber].BodyColumn > currentBodyColumnIndex)
                            continue; // a different body column (assuming a multi-column body)

                        itemStart = startItemNumber;
                    }
                    else
                    {
                        itemStart = 0;
                    }

                    var pagePanel = AdjustFinalPagePanelHeights(pages, onPage, itemStart, lastPage, currentBodyColumnIndex, numberOfColumns, updatedPanels);
                    if (lastPage && pagePanel != null)
                    {
                        lastPanel = pagePanel;
                    }
                }

                // reset after we are down with page
                onPage.XOffset = 0;

                lastPage = false; // only the first page visited is the last page
            }

            return lastPanel;
        }

        private PageMultiColumnPanel AdjustFinalPagePanelHeights(
            Pages pages, Page page, int startItemNumber, bool lastPage, int bodyColumn, int bodyColumns, List<PageItem> updatedPanels)
        {
            // Collects this panel's clones on one body column from startItemNumber onward,
            // counting the complete sets of _columns.
            var wc = this.GetWorkClass(pages.Report);
            var panelSets = 0; // number of sets of columnar panels on the page after the starting panel
            var panelList = new List<PageMultiColumnPanel>();

            // Move over page items and concentrate
            foreach (PageItem pi in page)
            {
                if (pi.ItemNumber < startItemNumber)
                {
                    continue;
                }

                if (pi is PageMultiColumnPanel panel &&
                    panel.BodyColumn == bodyColumn &&
                    panel.SourceItem.ObjectNumber == ObjectNumber)
                {                    
                    panelList.Add(panel);

                    // Example: with 2 columns and 5 panels, sets are counted at 2 and 4, so
                    // panelSets is 2. The fifth panel belongs to an incomplete set that is handled
                    // below.
                    if (panelList.Count % _columns == 0) // new set of panel columns
                    {
                        panelSets++;
                    }
                }
            }

            if (panelList.Count == 0)
            {
                // With no panels on the last page there is nothing to resize.
                if (lastPage)
                {
                    return null;
                }

                // new page - not last page;
                // need a column set later to take a look at which includes data on another page

                // this should only happen on multi-column bodies when just one column of the PMCP is on one body column
                // and the second column continues on the next body column with a different page report

                panelSets = 1;
                // Column indexes here start at 0, so the first clone gets offset 0. Each call also
                // advances wc.CurrentColumn, moves the page offsets and adds the clone to the
                // page.
                for (var newColumn = 0; newColumn < _columns; newColumn++)
                {
                    wc.CurrentColumn = newColumn;
                    var newPanel = this.AddPagePanelForNewColum(pages, page, wc);

                    newPanel.Y = page.TopOfPage;
                    newPanel.BodyColumn = bodyColumn;

                    if(pages.CurrentReportPage.Body.Columns > 1)
                    {
                        newPanel.X = CalculateMultiColumnBodyX(pages, bodyColumn, newColumn);

                        if (page.FirstPageOfType)
                        {
                            newPanel.Y += pages.CurrentReportPage.Body.ColumnFirstPageTopOffset.Points;
                        }
                    }

                    panelList.Add(newPanel);
                }
            }
            else
            {
                int columnsInSet;
                // ExtraColumnSets counts how often an outer controller started another set on this
                // page. One extra set with 3 columns means 6 panels are expected.
                if (wc.ExtraColumnSets != null &&
                    wc.ExtraColumnSets.TryGetValue(page, out var setCount))
                {
                    columnsInSet = _columns * (setCount + 1);
                }
                else
                {
                    columnsInSet = _columns;
                }

                // Missing columns of the final set are padded with zero-height clones at the last
                // panel's Y. Example: 3 columns, 4 panels found and one extra set make
                // columnsInSet 6; panelSets goes from 1 to 2, and panels are added for indexes 4
                // and 5 as columns 1 and 2.
                if (panelList.Count < columnsInSet)
                {
                    panelSets++;

                    var top = panelList[panelList.Count - 1].Y;

                    for (var i = panelList.Count; i < columnsInSet; i++)
                    {
                        wc.CurrentColumn = i % _columns;
                        var newPanel = this.AddPagePanelForNewColum(pages, page, wc);
                        newPanel.Y = top;
                        newPanel.H = 0f;
                        newPanel.BodyColumn = bodyColumn;

                        if (pages.CurrentReportPage.Body.Columns > 1)
                        {
                            newPanel.X = CalculateMultiColumnBodyX(pages, bodyColumn, i % _columns);
                        }

                        panelList.Add(newPanel);
                    }
                }
            }

            // now make all the panels the same bottom as the largest
            var setIndex = 0;
            // One bottom per set. The final set on the last page uses content height H; every
            // other set fills to its OriginalBottomOfPage. Example: final-set heights 40, 55 and
            // 30 all become 55.
            var bottoms = new float[panelSets];

            for (var i = 0; i < panelList.Count; ++i)
            {
                var panel = panelList[i];
                float setBottom;

                if (lastPage && setIndex == (panelSets - 1))
                {
                    setBottom = panel.H;
                }
                else
                {
                    setBottom = panel.OriginalBottomOfPage - panel.Y;
                }

                // The first panel of a set seeds the value, and later panels keep the maximum.
                if (bottoms[setIndex] != 0)
                {
                    bottoms[setIndex] = Math.Max(bottoms[setIndex], setBottom); // sort the largest of the set
                }
                else
                {
                    bottoms[setIndex] = setBottom;
                }

                // next set
                if ((i + 1) % _columns == 0)
                {
                    setIndex++;
                }
            }

            setIndex = 0;
            var dontContinue = false;
            for (var i = 0; i < panelList.Count; ++i)
            {
                var panel = panelList[i];
                float height;

                // The hold-back caps only the last column of each set, on the start page, in the
                // last body column, and only with a positive hold-back. Example: original bottom
                // 700, hold-back 100, Y 500 and set height 250 give 750 > 600, so the height
                // becomes 100 and dontContinue is set.
                if (bodyColumn + 1 == bodyColumns 
                    && this.HasLastColumnHoldBack(wc)
                    && page.PageNumber == wc.StartPageNumber
                    && (i + 1) % _columns == 0)
                    // last column of new set?
                {
                    var heldBackBottom = panel.OriginalBottomOfPage - wc.LastColumnHoldBack;
                    if ((panel.Y + bottoms[setIndex]) > heldBackBottom)
                    {
                        height = heldBackBottom - panel.Y;
                        dontContinue = true;
                    }
                    else
                    {
                        height = bottoms[setIndex];
                    }
                }
                else
                {
                    height = bottoms[setIndex];
                }

                // Differences of up to 0.1 points are ignored. Changed panels on pages other than
                // the last are queued for refresh, since those pages were already laid out.
                if (Math.Abs(panel.H - height) > 0.1)
                {
                    panel.H = height;
                    if (!lastPage)
                    {
                        updatedPanels.Add(panel); // need to refresh because of size shift
                    }
                }

                if ((i + 1) % _columns == 0) // go to next
                {
                    setIndex++;
                }
            }

            // When a held-back column was capped, the panel before it is returned instead of the
            // last one.
            return dontContinue && panelList.Count > 1 ? panelList[panelList.Count - 2] : panelList[panelList.Count - 1];
        }

        private float CalculateMultiColumnBodyX(Pages pages, int bodyColumn, int column)
        {
            var body = pages.CurrentReportPage.Body;
            // Column is a 0-based index here. Example: body column width 200, spacing 10 and
            // bodyColumn 1 give 210; adding Left 5, zero offset, and column 1 with gap 20 and
            // width 86.67 gives 321.67.
            var x = (body.ColumnWidth.Points + body.ColumnSpacing.Points) * bodyColumn;
            return x += (this.Left?.Points ?? 0) + this.GetOffsetCalc(pages.Report) + (column * (InterColumnGap.Points + ColumnWidth));
        }

        //
        // Last Column HoldBack
        //

        private void InitializeLastColumnHoldBack(Report report, Row row, Page startPage, PageMultiColumnPanel pagePanel)
        {
            // Records the start page and its bottom. The hold-back is reset to 0 on every run, so
            // a missing expression disables it; otherwise it is evaluated in points for the
            // current row.
            pagePanel.OriginalBottomOfPage = startPage.BottomOfPage;
            var wc = this.GetWorkClass(report);
            wc.StartPageNumber = startPage.PageNumber;
            wc.OriginalBottomOfPage = startPage.BottomOfPage;
            wc.LastColumnHoldBack = 0f;

            if (_lastColumnHoldBack != null)
            {
                wc.LastColumnHoldBack = (float)RSize.Evaluate(report, row, _lastColumnHoldBack,
                    RSizeUnit.Points, "RDLEngine_MultiColumnPanel_HoldBackParseErrorFormat", Name.Nm);
            }
        }

        private bool HasLastColumnHoldBack(WorkClass wc)
        {
            // Zero or a negative value turns the hold-back off.
            return wc.LastColumnHoldBack > 0;
        }

        private void ApplyLastColumnHoldBack(Pages pages, Page page, WorkClass wc)
        {
            // Runs right after CurrentColumn advanced, so equality with Columns means the last
            // column has just started. Example: bottom 700, column top 100 and hold-back 100 give
            // 100 < 600, so the bottom becomes 600. If the hold-back doesn't fit, it is logged and
            // the bottom is left unchanged.
            if (HasLastColumnHoldBack(wc) &&
                wc.CurrentColumn == this.Columns &&
                page.PageNumber == wc.StartPageNumber &&
                pages.CurrentBodyColumn() + 1 == pages.CurrentReportPage.Body.Columns)
            {
                if (wc.LastColumnHoldBack < (page.BottomOfPage - wc.ColumnTop))
                {
                    page.BottomOfPage -= wc.LastColumnHoldBack;
                    wc.HoldBackApplied = true;
                }
                else
                {
                    pages.Report?.Log.LogError(4, String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_MultiColumnPanel_HoldBackIgnoredFormat"), Name.Nm));
                }
            }
        }

        private void RemoveLastColumnHoldBack(Page page, WorkClass wc)
        {
            // The flag makes repeated calls add the hold-back back only once.
            if (wc.HoldBackApplied)
            {
                page.BottomOfPage += wc.LastColumnHoldBack;
                wc.HoldBackApplied = false;
            }
        }

        //
        // Refresh logic
        //

        private void RefreshPages(List<PageItem> updatedPanels)
        {
            // Expects a non-empty list, which the caller checks. Consecutive panels on one page
            // are grouped into one refresh call; panels from the same page that are separated by
            // another page's panels go out in separate calls.
            var page = updatedPanels[0].Page;

            var panels = new List<PageItem>();

            foreach (var updatedPanel in updatedPanels)
            {
                if (updatedPanel.Page == page)
                {
                    panels.Add(updatedPanel);
                }
                else
                {
                    page.DispatchPageRefresh(panels);

                    page = updatedPanel.Page;
                    panels.Clear();
                    panels.Add(updatedPanel);
                }
            }

            if (panels.Count > 0)
                page.DispatchPageRefresh(panels);
        }

        //
        // Helper methods
        //
        private WorkClass GetWorkClass(Report report)
        {
            // Created lazily and keyed by this instance, so every flow callback within one report
            // run shares one state object.
            var whh = report.Cache.Get(this, WorkClassCacheName) as WorkClass;
            if (whh == null)
            {
                whh = new WorkClass();
                report.Cache.Add(this, WorkClassCacheName, whh);
            }
            return whh;
        }

        private void RemoveWorkClass(Report report)
        {
            report.Cache.Remove(this, WorkClassCacheName);
        }

        public bool InterceptNewPageRequest(Pages pages, Page page)
        {
            var rpt = pages.Report;
            var wc = GetWorkClass(rpt);
            // With 2 columns, the first request from column 1 moves layout to column 2 and returns
            // true, so no page is added. The next request resets to column 1 and returns false,
            // letting the page break proceed. If the current column is still empty (YOffset equals
            // PanelTop), false is returned without advancing.
            if (wc.CurrentColumn < _columns)
            {
                if (page.YOffset != wc.PanelTop)
                {
                    AddPagePanelForNewColum(pages, page, wc);
                    ApplyLastColumnHoldBack(pages, page, wc);
                    return true;
                }
            }
            else
            {
                // go back to first column
                wc.CurrentColumn = 1;
                RemoveLastColumnHoldBack(page, wc);
            }
            return false;
        }

        public void OuterControllerAddedColumn(Pages pages, Page page, IFlowController outerFlowController)
        {
            var rpt = pages.Report;
            // Called when an enclosing controller moves to a new column. A fresh clone of the
            // model panel is placed at the new position and the start positions are recorded
            // again. This page's ExtraColumnSets count is raised so AdjustFinalPagePanelHeights
            // expects another set here. CurrentColumn is left as it is.
            var wc = this.GetWorkClass(rpt);
            // Need to recreate the PagePanel and tweak wc
            var ppan = wc.OriginalColumnPagePanel.Clone() as PageMultiColumnPanel;
            ppan.Y = 0;
            ppan.X = wc.PanelLeft;
            ppan.BodyColumn = pages.CurrentBodyColumn();
            ppan.OriginalBottomOfPage = page.BottomOfPage;
            page.AddObject(ppan);
            wc.PanelTop = page.YOffset;
            wc.ColumnTop = page.YOffset;
            wc.BaseXOffset = page.XOffset;
            if (wc.ExtraColumnSets == null)
                wc.ExtraColumnSets = new Dictionary<Page, int>();
            if (wc.ExtraColumnSets.ContainsKey(page))
                wc.ExtraColumnSets[page]++;
            else
                wc.ExtraColumnSets[page] = 1;

            RemoveLastColumnHoldBack(page, wc);
        }

        public void NewPageAdded(Pages pages)
        {
            var rpt = pages.Report;
            // After a real page break, layout restarts in column 1 at the new page's top.
            var wc = this.GetWorkClass(rpt);
            wc.CurrentColumn = 1;
            wc.PanelTop = pages.CurrentPage.TopOfPage;
            wc.ColumnTop = pages.CurrentPage.TopOfPage;
            wc.BaseXOffset = pages.CurrentPage.XOffset;

            // Set new container top
            SetContainerTop(pages, wc.PanelTop);
        }

        private PageMultiColumnPanel AddPagePanelForNewColum(Pages pages, Page page, WorkClass wc)
        {
            // Uses CurrentColumn before it is incremented. With CurrentColumn 1, gap 20 and width
            // 86.67, XOffset becomes base + 106.67, the second column. YOffset returns to
            // ColumnTop so the new column starts level with the previous one.
            var colOffset = wc.CurrentColumn * (InterColumnGap.Points + ColumnWidth);

            var ppan = wc.OriginalColumnPagePanel.Clone() as PageMultiColumnPanel;
            wc.CurrentColumn += 1;
            wc.OriginalBottomOfPage = page.BottomOfPage;
            page.YOffset = wc.ColumnTop;
            page.XOffset = wc.BaseXOffset + colOffset;
            ppan.Y = 0;
            ppan.X = wc.PanelLeft;
            ppan.BodyColumn = pages.CurrentBodyColumn();
            ppan.OriginalBottomOfPage = page.BottomOfPage;
            page.AddObject(ppan);
            return ppan;
        }

        public void UpdateStartPosition(Pages pages, float top, float left)
        {
            var rpt = pages.Report;
            var wc = this.GetWorkClass(rpt);
            wc.PanelTop = top;
            wc.ColumnTop = top;
            wc.BaseXOffset = left;
        }

        public int CurrentFlowControllerColumn(Pages pages)
        {
            var wc = this.GetWorkClass(pages.Report);
            // One-based column number.
            return wc.CurrentColumn;
        }

        public float CurrentFlowControllerColumnTop(Pages pages)
        {
            var wc = this.GetWorkClass(pages.Report);
            return wc.PanelTop;
        }

        /// <summary>
        /// Per-report layout state for one RunPage, reached through GetWorkClass and reset by
        /// InitializeFlowController, NewPageAdded and UpdateStartPosition.
        /// </summary>
        internal class WorkClass
        {
            internal float BaseXOffset;         // starting xOffset
            internal float PanelTop;            // starting panel Y
            internal float PanelLeft;           // starting panel X
            internal int CurrentColumn;         // 1 based
            internal float ColumnTop;           // starting  Y on column
            /// <summary>
            /// Model panel cloned for every additional column.
            /// </summary>
            internal PageMultiColumnPanel OriginalColumnPagePanel;
            /// <summary>
            /// Hold-back in points for this run; 0 turns it off.
            /// </summary>
            internal float LastColumnHoldBack;
            /// <summary>
            /// The hold-back applies only on this page.
            /// </summary>
            internal int StartPageNumber;
            internal float OriginalBottomOfPage;
            internal Dictionary<Page, int> ExtraColumnSets; // dictionary of which extra column sets we've gone through
            /// <summary>
            /// True while page.BottomOfPage is lowered by the hold-back.
            /// </summary>
            internal bool HoldBackApplied = false;

            internal WorkClass()
            {
            }
        }
    }
}
