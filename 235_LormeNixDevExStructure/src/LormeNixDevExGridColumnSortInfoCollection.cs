/*
 * Exposes a grid's column sort list to LormeNix as a count plus indexed access that returns each
 * entry wrapped in a LormeNixDevExGridColumnSortInfo.
 */
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Lormenix wrapper around the DevExpress GridColumnSortInfoCollection
    /// </summary>
    public class LormeNixDevExGridColumnSortInfoCollection
    {
        private GridColumnSortInfoCollection _wrappedGridColumnSortInfoCollection;

        internal GridColumnSortInfoCollection WrappedGridColumnSortInfoCollection
        {
            get { return _wrappedGridColumnSortInfoCollection; }
        }

        public LormeNixDevExGridColumnSortInfoCollection(GridColumnSortInfoCollection collection)
        {
            _wrappedGridColumnSortInfoCollection = collection;
        }

        /// <summary>
        /// Returns the number of GridColumnSortInfo objects in the collection
        /// </summary>
        public int Count
        {
            get { return _wrappedGridColumnSortInfoCollection.Count; }
        }

        public LormeNixDevExGridColumnSortInfo GetColumnSortInfoAtIndex(int index)
        {
            // A new wrapper is made on each call, so two calls for the same index give distinct
            // objects over one GridColumnSortInfo; compare their Column rather than the wrappers.
            return new LormeNixDevExGridColumnSortInfo(_wrappedGridColumnSortInfoCollection[index]);
        }
    }
}
