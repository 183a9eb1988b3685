using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Event Argument class for the <see cref="ReportOutput.ReportPageRefreshEvent"/>.
    /// </summary>
    public class PageRefreshEventArgs : EventArgs
    {
        Page _refreshPage;
        IList<PageItem> _changedItems;

        /// <summary>
        /// Gets the page that has been refreshed.
        /// </summary>
        /// <value>The refresh page.</value>
        public Page RefreshPage
        {
            get { return _refreshPage; }
        }

        /// <summary>
        /// Gets the page items which have been changed.
        /// </summary>
        /// <value>The changed items.</value>
        public IList<PageItem> ChangedItems
        {
            get { return _changedItems; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageRefreshEventArgs"/> class.
        /// </summary>
        /// <param name="refreshPage">The page that has been refreshed.</param>
        /// <param name="changedItems">The page items which have been changed.</param>
        public PageRefreshEventArgs(Page refreshPage, IEnumerable<PageItem> changedItems)
        {
            _refreshPage = refreshPage;
            // The items are copied into an array, so later changes to the source do not reach
            // handlers. The array is fixed-size, so Add throws, and a null sequence throws
            // ArgumentNullException.
            _changedItems = changedItems.ToArray();
        }
    }
}
