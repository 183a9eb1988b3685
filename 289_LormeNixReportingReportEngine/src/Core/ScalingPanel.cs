using System;
using System.Xml;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Panel whose items are laid out inside it. Unless AutoSize is explicitly false, the panel's
    /// height starts at zero and comes from its content.
    /// </summary>
    [Serializable]
    internal class ScalingPanel : Rectangle
    {
        private bool? _autoSize;
        private bool _excludeItemsNotOnFirstPage;

        internal ScalingPanel(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink, node, false)
        {
            ReportItems = null;
            PageBreakAtStart = null;
            PageBreakAtEnd = null;
            // Null means AutoSize was not given. RunPage treats that the same as true.
            _autoSize = null;
            _excludeItemsNotOnFirstPage = false;

            // Loop thru all the child nodes
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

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
                    case "AutoSize":
                        _autoSize = XmlUtil.Boolean(xNodeLoop.InnerText, OwnerReport.Log);
                        break;
                    case "ExcludeItemsNotOnFirstPage":
                        _excludeItemsNotOnFirstPage = XmlUtil.Boolean(xNodeLoop.InnerText, OwnerReport.Log);
                        break;
                    default:
                        // Elements common to all report items are handled here. Only names that
                        // nothing recognises are logged.
                        if (ReportItemElement(xNodeLoop))	// try at ReportItem level; will catch all ReportItems
                            break;
                        OwnerReport.Log.LogError(4, String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RDLMScalingPanel_UnknownElement"), xNodeLoop.Name));
                        break;
                }
            }
        }

        internal bool? AutoSize 
        {
            get { return _autoSize; }
            set { _autoSize = value; }
        }

        internal bool ExcludeItemsNotOnFirstPage
        {
            get { return _excludeItemsNotOnFirstPage; }
            set { _excludeItemsNotOnFirstPage = value; }
        }

        internal override void RunPage(Pages pages, Row row)
        {
            Report r = pages.Report;

            bool bHidden = IsHidden(r, row);

            SetPagePositionBegin(pages);

            // Break before the panel only if it is visible, not inside a table or matrix cell, and
            // the current page already has content, so no blank page is produced.
            if (PageBreakVisibility.SafeIsVisible(PageBreakAtStart, r, row)
                && !IsTableOrMatrixCell(r) && !pages.CurrentPage.IsEmpty() && !bHidden)
            {
                pages.NextOrNew();
            }

            // Make a new page for this rectangle to be on.
            PageScalingPanel pageScalingPanel = new PageScalingPanel(this);

            // Add the rectangle left and width even if panel is hidden.
            // this is done to set the items X, W
            SetPagePositionAndStyle(r, pageScalingPanel, row, pages);

            // With AutoSize on or unset, the height starts at zero so that the placed items decide
            // it.
            if (AutoSize.GetValueOrDefault(true)) pageScalingPanel.H = 0;

            if (!bHidden)
            {
                // Adjust the panel if there was not enough room for the header on page
                if (EnforceMinimumSpaceRequirements(pages, r, row, pageScalingPanel))
                {
                    if (YParents != null)
                        pageScalingPanel.Y = 0;
                }

                SizeFinalPass(r, pageScalingPanel, pages, row);

                // just return cause if the panel is excluded because it didn't fit
                if (pageScalingPanel.Excluded)
                    return;

                // save off current positions setup pageRectangle as container
                pages.PanelResizeManager.PushPanel(pageScalingPanel, pages);

                // Place the background image size the same as the panel
                if (pageScalingPanel.SI.BackgroundImage != null)
                    pageScalingPanel.SI.BackgroundImage.H = pageScalingPanel.H;

                // Remember current page and position for later height adjusting
                // Add the panel 
                Page p = pages.CurrentPage;
                p.AddObject(pageScalingPanel);

                if (ReportItems != null)
                {
                    // Adjust the container position by the pageRectangle position
                    SetContainerTop(pages, pageScalingPanel.Y);

                    // Change the page bottom temporarily
                    float saveBottom;
                    // With AutoSize explicitly off, the page bottom is lifted to float.MaxValue
                    // while items run, so the page bottom does not limit them. NaN marks that
                    // there is nothing to restore.
                    if (!AutoSize.GetValueOrDefault(true))
                    {
                        saveBottom = p.BottomOfPage;
                        p.BottomOfPage = float.MaxValue;
                    }
                    else
                        saveBottom = float.NaN;

                    // Adjust the page offset temporarily
                    float saveOffset = p.YOffset;
                    // Items are positioned relative to the panel's top while they run. The
                    // previous offset is put back afterwards.
                    p.YOffset = pageScalingPanel.Y;

                    ReportItems.RunPage(pages, row, GetOffsetCalc(pages.Report) + LeftCalc(r));

                    // Restore the offsets
                    p.YOffset = saveOffset;
                    if (!float.IsNaN(saveBottom))
                        p.BottomOfPage = saveBottom;
                }

                // If we've changed pages need to change our current pageRectangle
                // Also can only occur in list container (which is ok.)
                int saveColumn = pages.CurrentPage.ReportPage.Body.GetCurrentColumn(r);
                int saveFlowColumn = r.Pages.CurrentFlowColumn();
                if (p != pages.CurrentPage ||
                    pageScalingPanel.BodyColumn != saveColumn ||
                    pageScalingPanel.FlowColumn != saveFlowColumn)
                    pageScalingPanel = pages.FindMatchingPageScalingPanel(pageScalingPanel, saveColumn, saveFlowColumn);

                // Get back to where we were for the next item
                PageScalingPanel old = pages.PanelResizeManager.PopPanel(out bool pageChanged, out Page newPageIfChanged, out int newColumnIfChanged) as PageScalingPanel;
                // PopPanel's result is only used when it is a PageScalingPanel; otherwise the
                // current panel is kept.
                if (null != old)
                    pageScalingPanel = old;

                // The hidden check is not repeated here, because this code only runs for a visible
                // panel.
                if (PageBreakVisibility.SafeIsVisible(PageBreakAtEnd, r, row)
                    && !IsTableOrMatrixCell(r) && !pages.CurrentPage.IsEmpty())
                {
                    pages.NextOrNew();
                }
                SetPagePositionEnd(pages, pageScalingPanel.Y + pageScalingPanel.H);
                // When the pop reports a page change, go back to the page and body column it
                // returned.
                if (pageChanged)
                {
                    pages.CurrentPage = newPageIfChanged;
                    newPageIfChanged.ReportPage.Body.SetCurrentColumn(r, newColumnIfChanged);
                }
            }
        }
    }
}
