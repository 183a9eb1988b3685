using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Event Argument class for the <see cref="ReportOutput.ReportPageUpdatedEvent"/>.
    /// </summary>
    public class PageUpdatedEventArgs : EventArgs
    {
        Page _updatedPage;
        IList<PageItem> _addedItems;

        /// <summary>
        /// Gets the updated page.
        /// </summary>
        /// <value>The updated page.</value>
        public Page UpdatedPage
        {
            get { return _updatedPage; }
        }

        /// <summary>
        /// Gets the added items.
        /// </summary>
        /// <value>The added items.</value>
        public IList<PageItem> AddedItems
        {
            get { return _addedItems; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PageUpdatedEventArgs"/> class.
        /// </summary>
        /// <param name="updatedPage">The updated page.</param>
        /// <param name="addedItems">The added items.</param>
        public PageUpdatedEventArgs(Page updatedPage, IEnumerable<PageItem> addedItems)
        {
            _updatedPage = updatedPage;
            // The items are copied into a fixed-size array, so later changes to the source are not
            // seen and a null sequence throws ArgumentNullException.
            _addedItems = addedItems.ToArray();
        }
    }
}
