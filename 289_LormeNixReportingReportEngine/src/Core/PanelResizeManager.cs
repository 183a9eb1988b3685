using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Fits dynamic panels to the items laid out inside them. A panel is pushed before its items
    /// run and popped after: it then grows to hold the items on its page, and where the items ran
    /// on to later pages, the panel fills the rest of its page and a copy of it frames the items
    /// on the page they ended on.
    /// </summary>
    internal class PanelResizeManager
    {
        private readonly Stack<Entry> _panels = new Stack<Entry>();

        internal void PushPanel(PageItem panel, Pages pages)
        {
            _panels.Push(new Entry(panel, pages, pages.CurrentPage, pages.CurrentBodyColumn()));
        }

        /// <summary>
        /// Fits the panel pushed last and gives the panel that ends it: the panel itself, or its
        /// copy on the page the items ended on. The panel is never moved to another page, so
        /// pageChanged is always false.
        /// </summary>
        internal PageItem PopPanel(out bool pageChanged, out Page pageBeforeChange, out int bodyColumnBeforeChange)
        {
            pageChanged = false;
            pageBeforeChange = null;
            bodyColumnBeforeChange = 0;
            if (_panels.Count == 0)
                return null;

            Entry entry = _panels.Pop();
            PageItem panel = entry.Panel;
            Pages pages = entry.Pages;
            ReportItem source = panel.SourceItem;
            if (source == null)
                return panel;

            Page startPage = panel.Page ?? entry.Page;
            Page endPage = pages.CurrentPage;
            if (endPage == startPage || endPage == null)
            {
                float bottom = LowestDescendant(startPage, panel, pages);
                if (bottom > panel.Y + panel.H)
                    panel.H = bottom - panel.Y;
                return panel;
            }

            // The items ran on past the panel's page: the panel fills its page, and a copy of it
            // frames the items on the last page.
            panel.H = Math.Max(panel.H, startPage.BottomOfPage - panel.Y);
            PageItem continuation = (PageItem)panel.Clone();
            continuation.Y = endPage.TopOfPage;
            continuation.H = Math.Max(0, LowestDescendant(endPage, continuation, pages) - continuation.Y);
            continuation.BodyColumn = pages.CurrentBodyColumn();
            endPage.AddObject(continuation);
            return continuation;
        }

        private static float LowestDescendant(Page page, PageItem panel, Pages pages)
        {
            float bottom = panel.Y;
            foreach (PageItem item in page)
            {
                if (item == panel || item.SourceItem == null || !item.IsDescendentOf(panel.SourceItem, pages))
                    continue;
                bottom = Math.Max(bottom, item.Bottom);
            }
            return bottom;
        }

        private sealed class Entry
        {
            internal Entry(PageItem panel, Pages pages, Page page, int bodyColumn)
            {
                Panel = panel;
                Pages = pages;
                Page = page;
                BodyColumn = bodyColumn;
            }

            internal PageItem Panel { get; }
            internal Pages Pages { get; }
            internal Page Page { get; }
            internal int BodyColumn { get; }
        }
    }
}
