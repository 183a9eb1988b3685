using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// One page of a laid out report: its items, its size and the positions the layout has
    /// reached on it. Listeners hear when items are added or changed; while the page's report
    /// page defers updates, added items are gathered and announced together.
    /// </summary>
    public class Page : IEnumerable<PageItem>, ICloneable
    {
        private readonly int _pageNumber;
        private readonly Report _report;
        private readonly ReportPage _reportPage;
        private List<PageItem> _items = new List<PageItem>();
        private List<PageItem> _pendingItems = new List<PageItem>();
        private int _emptyItemIndex;
        private int _lastItemNumber;

        public Page(int pageNumber, Report report, ReportPage reportPage)
        {
            _pageNumber = pageNumber;
            _report = report;
            _reportPage = reportPage;
        }

        /// <summary>
        /// Raised when items are added to the page, or all at once when updates were deferred.
        /// </summary>
        public event PageUpdatedHandler PageUpdated;

        /// <summary>
        /// Raised when items already on the page changed their size or position.
        /// </summary>
        public event PageRefreshHandler PageRefresh;

        #region Properties
        public int PageNumber { get { return _pageNumber; } }

        public Report Report { get { return _report; } }

        public ReportPage ReportPage { get { return _reportPage; } }

        /// <summary>The name of the report the page was laid out for.</summary>
        public string ReportName { get { return _report?.Name; } }

        public float PageHeight { get; set; }

        public float PageWidth { get; set; }

        /// <summary>
        /// The top of the body on the page, below the header.
        /// </summary>
        public float TopOfPage { get; set; }

        /// <summary>
        /// The bottom of the body on the page, above the footer.
        /// </summary>
        public float BottomOfPage { get; set; }

        /// <summary>
        /// The horizontal offset of the body column being filled.
        /// </summary>
        public float XOffset { get; set; }

        /// <summary>
        /// The vertical position the layout has reached, where the next item of a container
        /// starts from.
        /// </summary>
        public float YOffset { get; set; }

        /// <summary>
        /// The place of the page in its page set, counted from 1.
        /// </summary>
        public int PositionInReport { get; set; }

        public string Bookmark { get; set; }

        public ReadOnlyCollection<DataContextPart> CurrentContext { get; set; }

        /// <summary>
        /// The data context the page header runs in, when the page has its own.
        /// </summary>
        public ReadOnlyCollection<DataContextPart> HeaderContext { get; set; }

        /// <summary>
        /// The data context the page footer runs in, when the page has its own.
        /// </summary>
        public ReadOnlyCollection<DataContextPart> FooterContext { get; set; }

        /// <summary>
        /// True while the header or footer is being laid out on the page.
        /// </summary>
        public bool ProcessingHeaderOrFooter { get; set; }

        /// <summary>
        /// When set, changes to the page's items are announced as they happen.
        /// </summary>
        public bool TurnOnPageChangedEvent { get; set; }

        /// <summary>
        /// True for the first page of its report page in the page set.
        /// </summary>
        public bool FirstPageOfType
        {
            get
            {
                Pages pages = _report == null ? null : _report.Pages;
                if (pages == null)
                    return true;
                int index = pages.IndexOf(this);
                if (index <= 0)
                    return true;
                return pages[index - 1].ReportPage != _reportPage;
            }
        }

        public int Count { get { return _items.Count; } }

        public PageItem this[int index] { get { return _items[index]; } }
        #endregion

        #region Items
        /// <summary>
        /// Adds an item, numbering it after the items already on the page.
        /// </summary>
        public void AddObject(PageItem item)
        {
            item.Page = this;
            item.ItemNumber = ++_lastItemNumber;
            _items.Add(item);
            if (_reportPage != null && _report != null && _reportPage.IsUpdateDeferred(_report))
            {
                _pendingItems.Add(item);
                return;
            }
            PageUpdated?.Invoke(this, new PageUpdatedEventArgs(this, new[] { item }));
        }

        /// <summary>
        /// Marks the items so far as belonging to an earlier column: the page counts as empty
        /// until an item is added after this.
        /// </summary>
        public void SetEmpty()
        {
            _emptyItemIndex = _items.Count;
        }

        /// <summary>
        /// The index of the first item added since the page was last marked empty.
        /// </summary>
        public int GetEmpty()
        {
            return _emptyItemIndex;
        }

        public bool IsEmpty()
        {
            return _items.Count <= _emptyItemIndex;
        }

        /// <summary>
        /// Orders the items by ZIndex, and by the order they were added within one ZIndex.
        /// </summary>
        public void SortPageItems()
        {
            _items.Sort((a, b) => a.CompareTo(b));
        }

        /// <summary>
        /// Adds the page's background or watermark, which its report page gives.
        /// </summary>
        internal void ApplyPageBackground()
        {
            if (_reportPage == null || _report == null)
                return;
            if (_reportPage.TryBuildPageBackground(_report, out PageRectangle background, out PageText watermark))
            {
                if (background != null)
                    AddObject(background);
                if (watermark != null)
                    AddObject(watermark);
                SetEmpty();
            }
        }
        #endregion

        #region Change notification
        /// <summary>
        /// Announces the items gathered while updates were deferred.
        /// </summary>
        internal void DispatchPageChanged()
        {
            if (_pendingItems.Count == 0)
                return;
            PageItem[] added = _pendingItems.ToArray();
            _pendingItems.Clear();
            PageUpdated?.Invoke(this, new PageUpdatedEventArgs(this, added));
        }

        /// <summary>
        /// Announces items whose size or position changed after they were added.
        /// </summary>
        internal void DispatchPageRefresh(IEnumerable<PageItem> changedItems)
        {
            PageRefresh?.Invoke(this, new PageRefreshEventArgs(this, changedItems));
        }

        /// <summary>
        /// Announces one changed item when change events are turned on.
        /// </summary>
        internal void OnPageChanged(PageItem changedItem)
        {
            if (TurnOnPageChangedEvent)
                DispatchPageRefresh(new[] { changedItem });
        }
        #endregion

        public IEnumerator<PageItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// A copy with its own list of copied items; listeners are not copied.
        /// </summary>
        /// <summary>
        /// The region (header, body or footer) of the report that the item on the page came from;
        /// the body for an item of no report item.
        /// </summary>
        public PageRegion GetParentPageRegion(PageItem item)
        {
            return item?.SourceItem?.GetParentPageRegion() ?? PageRegion.Body;
        }

        /// <summary>
        /// Writes the page for a test's output summary: its number, size and image file, and each
        /// of its items.
        /// </summary>
        public void WriteTestData(ITestOutputSummaryWriter resultWriter, string imageName)
        {
            using (resultWriter.CreateContainerElement("Page"))
            {
                resultWriter.AddAttribute("Number", _pageNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                resultWriter.AddAttribute("Width", resultWriter.PointsToString(PageWidth));
                resultWriter.AddAttribute("Height", resultWriter.PointsToString(PageHeight));
                resultWriter.AddNonEmptyAttribute("Image", imageName);
                foreach (PageItem item in _items)
                    item.WriteTestData(resultWriter, true);
            }
        }

        public object Clone()
        {
            Page clone = (Page)MemberwiseClone();
            clone.PageUpdated = null;
            clone.PageRefresh = null;
            clone._pendingItems = new List<PageItem>();
            clone._items = new List<PageItem>(_items.Count);
            foreach (PageItem item in _items)
            {
                PageItem itemClone = (PageItem)item.Clone();
                itemClone.Page = clone;
                clone._items.Add(itemClone);
            }
            return clone;
        }
    }
}
