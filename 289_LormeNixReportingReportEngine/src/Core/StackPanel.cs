using System;
using System.Xml;
using System.Collections.Generic;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Panel that stacks its items vertically or horizontally, closing gaps left by hidden items
    /// and empty data regions. Item Top, Left and YParents are changed during layout and restored
    /// after each item runs, so the definition stays as designed for the next row. An Unknown
    /// direction runs the items at their designed positions.
    /// </summary>
    [Serializable]
    public class StackPanel : Rectangle
    {
        private StackPanelDirectionEnum _direction;      

        internal StackPanel(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink, node, false)
        {
            ReportItems = null;
            PageBreakAtStart = null;
            PageBreakAtEnd = null;
            // Stays Unknown when no Direction element is given or its text is not recognised.
            _direction = StackPanelDirectionEnum.Unknown;

            // Loop thru all the child nodes
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                    continue;

                switch (xNodeLoop.Name)
                {
                    case "ReportItems":
                        ReportItems = new ReportItems(reportDefinition, this, xNodeLoop);
                        break;
                    case "PageBreakAtStart":
                        PageBreakAtStart = new PageBreakVisibility(reportDefinition, this, xNodeLoop);
                        break;
                    case "PageBreakAtEnd":
                        PageBreakAtEnd = new PageBreakVisibility(reportDefinition, this, xNodeLoop);
                        break;
                    case "Direction":
                        _direction = StackPanelDirection.GetStyle(xNodeLoop.InnerText);
                        break;
                    default:
                        if (ReportItemElement(xNodeLoop))	// try at ReportItem level; will catch all ReportItems
                            break;
                        OwnerReport.Log.LogError(4, String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RDLMStackPanel_UnknownElement"), xNodeLoop.Name));
                        break;
                }
            }
        }

        internal StackPanelDirectionEnum Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        internal override void RunPage(Pages pages, Row row)
        {
            Report r = pages.Report;
            bool bHidden = IsHidden(r, row);

            SetPagePositionBegin(pages);

            if (PageBreakVisibility.SafeIsVisible(PageBreakAtStart, r, row) && !IsTableOrMatrixCell(r) && !pages.CurrentPage.IsEmpty() && !bHidden)
            {
                pages.NextOrNew();
            }

            // Make a new page for this rectangle to be on.
            PageStackPanel pageStackPanel = new PageStackPanel(this);

            // save the original height
            RSize orig = Height;
            this.Height = RSize.CreateEmpty(OwnerReport, this, RelativeTo.Height);

            // Add the rectangle left and width even if panel is hidden.
            // this is done to set the items X, W
            SetPagePositionAndStyle(r, pageStackPanel, row, pages);

            this.Height = orig;

            // Place the background image to the page; size the same as the panel
            if (pageStackPanel.SI.BackgroundImage != null)
                pageStackPanel.SI.BackgroundImage.H = pageStackPanel.H;


            if (!bHidden)
            {
                // When this returns true, the panel starts at Y 0.
                if (this.PagebreakForMinimumSpace(pages, r, row, pageStackPanel.Y))
                {
                    pageStackPanel.Y = 0;
                }
                SizeFinalPass(r, pageStackPanel, pages, row);

                // just return cause if the panel is excluded because it didn't fit
                if (pageStackPanel.Excluded)
                    return;

                // save off the current panel state
                pages.PanelResizeManager.PushPanel(pageStackPanel, pages);

                // Add the panel 
                Page p = pages.CurrentPage;
                p.AddObject(pageStackPanel);

                if (ReportItems != null)
                {
                    // Adjust the page offset temporarily
                    float saveOffset = p.YOffset;
                    p.YOffset = pageStackPanel.Y;

                    // Every item gets the same X offset before any item runs.
                    ReportItems.SetXOffset(pages.Report, GetOffsetCalc(pages.Report) + LeftCalc(r));

                    // make a copy of list to sort
                    List<ReportItem> items = new List<ReportItem>(ReportItems.Items);
                    switch (this._direction)
                    {
                        case StackPanelDirectionEnum.Vertical:
                            // sort the list
                            items.Sort(CompareTopThenLeft);

                            // Snapshot the designed tops, lefts and copies of the YParents lists
                            // before layout changes them. The flags start false, and this also
                            // clears EmptyForLayout on every DataRegion.
                            List<RSize> tops = items.ConvertAll(ReportItemTop);
                            List<RSize> lefts = items.ConvertAll(ReportItemLeft);
                            List<List<ReportItem>> yParents = items.ConvertAll(ReportItemYParents);
                            List<bool> emptyLayoutFlags = items.ConvertAll(InitAndReturnReportItemEmptyForLayout);

                            // now place each item by updating the top position
                            for (int i = 0; i < items.Count; i++)
                            {
                                if (i > 0)
                                {
                                    // Need to update the top if the previous items were DataRegions that had no data;
                                    // e.g. if a data region is hidden at run-time
                                    for (int iPrev = i - 1; iPrev >= 0; iPrev--)
                                    {
                                        // Don't need to update the top any longer once we find a data region that is not
                                        // empty for layout or visible at run-time.
                                        if (emptyLayoutFlags[iPrev] || items[iPrev].IsHidden(r, row))
                                        {
                                            bool adjustVerticalPosition = true;

                                            // Before moving up, look for a visible, non-empty
                                            // earlier item whose bottom reaches the removed item's
                                            // top and that is not among its YParents. If one is
                                            // found, moving up would overlap it, so the move is
                                            // skipped.
                                            if (iPrev > 0)
                                            {
                                                // Need to make sure the item we might overlap isn't in the
                                                // stack panel YParents list.
                                                System.Drawing.RectangleF repItemBounds = items[iPrev].CalculateActualItemBounds();
                                                for (int iCurrentItem = iPrev - 1; iCurrentItem >= 0; iCurrentItem--)
                                                {
                                                    if (emptyLayoutFlags[iCurrentItem] ||
                                                        items[iCurrentItem].IsHidden(r, row))
                                                    {
                                                        continue; // ignore items that are hidden or empty
                                                    }
                                                    System.Drawing.RectangleF currentItemBounds = items[iCurrentItem].CalculateActualItemBounds();
                                                    if (currentItemBounds.Bottom < repItemBounds.Top)
                                                    {
                                                        continue; // don't care about items above
                                                    }
                                                    if ((null != items[iPrev].YParents) &&
                                                        items[iPrev].YParents.Contains(items[iCurrentItem]))
                                                    {
                                                        continue; // Don't care; should be next to the item in the YParents
                                                    }

                                                    // We don't want to overlap this item!
                                                    adjustVerticalPosition = false;
                                                    break;
                                                }
                                            }

                                            if (adjustVerticalPosition)
                                            {
                                                items[i].Top = items[iPrev].Top;
                                            }

                                            // Remove the deleted item from the YParents for the next lowest sibling.
                                            if (null != items[i].YParents)
                                                items[i].YParents.Remove(items[iPrev]);
                                        }
                                        else
                                            break;
                                    }
                                }

                                // Run the item, then restore the designed position and YParents so
                                // the next row starts from the designed layout.
                                items[i].RunPage(pages, row);                                            // run the report item
                                items[i].Top = tops[i];                                                         // restore the position
                                items[i].Left = lefts[i];                                                       // restore the position
                                items[i].YParents = yParents[i];                                             // restore the YParent stack panel items
                                
                                // See if the run produced an empty data region. Possible if there was no data.
                                if (items[i] is DataRegion repItemTable)
                                    emptyLayoutFlags[i] = repItemTable.EmptyForLayout;
                            }
                            break;
                        case StackPanelDirectionEnum.Horizontal:
                            // sort the list
                            items.Sort(CompareLeftThenTop);

                            tops = items.ConvertAll(ReportItemTop);
                            lefts = items.ConvertAll(ReportItemLeft);
                            // originalsLeft holds the working lefts, which shift as items
                            // collapse. lefts keeps the designed values for restoring and for
                            // measuring gaps.
                            List<RSize> originalsLeft = new List<RSize>(lefts);// make a copy

                            // Assume no empty for layout data regions
                            items.ForEach(InitReportItemEmptyForLayout);

                            // Now place each item by updating the left position
                            for (int i = 0; i < items.Count; i++)
                            {
                                // Apply the working left, which earlier items may have shifted.
                                items[i].Left = originalsLeft[i];   // set to the original
                                items[i].RunPage(pages, row);       // run the report item

                                // The last item has nothing after it to shift.
                                if (i < items.Count - 1) // update all but the last item
                                {
                                    // If we just did an empty data region at runtime, re-adjust the lefts
                                    if (IsEmptyDataRegion(items[i]) || items[i].IsHidden(r, row))
                                    {
                                        // Didn't work as expected; update all the following lefts to be
                                        // incremented by the same percent as increased.
                                        float originalLeft = lefts[i + 1].Points - lefts[i].Points;
                                        for (int j = i + 1; j < items.Count; ++j)
                                        {
                                            double newLeft = Math.Max(0, originalsLeft[j].Points - originalLeft);
                                            originalsLeft[j] = new RSize(r.ReportDefinition, items[i], RSize.Format(newLeft, RSizeUnit.Points), RelativeTo.Width);
                                        }
                                    }
                                    else if (items[i] is Textbox)
                                    {
                                        PageItem pi = pages.CurrentPage[pages.CurrentPage.Count - 1];
                                        double diff = items[i].Width.Points - pi.W;
                                        for (int j = i + 1; j < items.Count; ++j)
                                        {
                                            double newLeft = Math.Max(0, originalsLeft[j].Points - diff);
                                            originalsLeft[j] = new RSize(r.ReportDefinition, items[i], RSize.Format(newLeft, RSizeUnit.Points), RelativeTo.Width);
                                        }
                                    }
                                }

                                items[i].Top = tops[i];           // restore the position
                                items[i].Left = lefts[i];         // restore the position                                 
                            }
                            break;
                        case StackPanelDirectionEnum.Unknown:
                        default:
                            // Items run in definition order at their designed positions.
                            foreach (ReportItem ri in items) // loop thru report items in container
                            {
                                ri.RunPage(pages, row);
                            }
                            break;
                    }

                    // The offset is only restored on the starting page; a new page keeps its own.
                    if (p == pages.CurrentPage)
                        pages.CurrentPage.YOffset = saveOffset;
                }

                // If we've changed pages need to change our current pageRectangle
                // Also can only occur in list container (which is ok.)
                int saveColumn = pages.CurrentPage.ReportPage.Body.GetCurrentColumn(r);
                int saveFlowColumn = r.Pages.CurrentFlowColumn();
                // If the items moved on to another page, body column or flow column, continue with
                // the matching panel there.
                if (p != pages.CurrentPage ||
                    pageStackPanel.BodyColumn != saveColumn ||
                    pageStackPanel.FlowColumn != saveFlowColumn)
                    pageStackPanel = pages.FindMatchingPageStackPanel(pageStackPanel, saveColumn, saveFlowColumn);

                // Final panel size is set only after all items have been placed.
                pages.AdjustFinalStackPanelSize(pageStackPanel);

                // Get back to where we were for the next item
                PageStackPanel old = pages.PanelResizeManager.PopPanel(out bool pageChanged, out Page newPageIfChanged, out int newColumnIfChanged) as PageStackPanel;
                // PopPanel's result is only used when it is a PageStackPanel.
                if (null != old)
                    pageStackPanel = old;

                if (PageBreakVisibility.SafeIsVisible(PageBreakAtEnd, r, row) && !IsTableOrMatrixCell(r) && !pages.CurrentPage.IsEmpty())
                {
                    pages.NextOrNew();
                }
                SetPagePositionEnd(pages, pageStackPanel.Y + pageStackPanel.H);
                // When the pop reports a page change, go back to the page and body column it
                // returned.
                if (pageChanged)
                {
                    pages.CurrentPage = newPageIfChanged;
                    newPageIfChanged.ReportPage.Body.SetCurrentColumn(r, newColumnIfChanged);
                }
            }
        }

        /// <summary>
        /// Ties on top are broken by left. Items equal in both compare as 0, and List.Sort is
        /// unstable, so their relative order is not fixed.
        /// </summary>
        private static int CompareTopThenLeft(ReportItem firstReportItem, ReportItem secondReportItem)
        {
            int retVal = firstReportItem.Top.Points.CompareTo(secondReportItem.Top.Points);
            if (0 == retVal)
                retVal = firstReportItem.Left.Points.CompareTo(secondReportItem.Left.Points);
            return retVal;
        }

        private static int CompareLeftThenTop(ReportItem firstReportItem, ReportItem secondReportItem)
        {
            int retVal = firstReportItem.Left.Points.CompareTo(secondReportItem.Left.Points);
            if (0 == retVal)
                retVal = firstReportItem.Top.Points.CompareTo(secondReportItem.Top.Points);
            return retVal;
        }

        private static RSize ReportItemTop(ReportItem reportItem)
        {
            return reportItem.Top;
        }

        private static RSize ReportItemLeft(ReportItem reportItem)
        {
            return reportItem.Left;
        }

        /// <summary>
        /// Returns a copy so that later removals from the live list do not change the snapshot.
        /// Null stays null.
        /// </summary>
        private static List<ReportItem> ReportItemYParents(ReportItem reportItem)
        {
            if (null == reportItem.YParents)
                return null;

            return new List<ReportItem>(reportItem.YParents);
        }

        /// <summary>
        /// Used with ConvertAll to clear each DataRegion's flag and seed the local flag list with
        /// false.
        /// </summary>
        private static bool InitAndReturnReportItemEmptyForLayout(ReportItem reportItem)
        {
            InitReportItemEmptyForLayout(reportItem);
            return false;
        }

        private static void InitReportItemEmptyForLayout(ReportItem reportItem)
        {
            if (!(reportItem is DataRegion repItemTable)) return;
            repItemTable.EmptyForLayout = false;
        }

        /// <summary>
        /// Items that are not DataRegions never count as empty for layout.
        /// </summary>
        private static bool IsEmptyDataRegion(ReportItem repItem)
        {
            DataRegion repItemDataRegion = repItem as DataRegion;
            return repItemDataRegion!= null && repItemDataRegion.EmptyForLayout;
        }
    }
}
