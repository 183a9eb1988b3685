using System.Linq;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// LormeNix Wrapper class for a DevExpress GridColumnSortInfo object
    /// </summary>
    public class LormeNixDevExGridColumnSortInfo
    {
        private GridColumnSortInfo _wrappedGridColumnSortInfo;

        internal GridColumnSortInfo WrappedGridColumnSortInfo
        {
            get { return _wrappedGridColumnSortInfo; }
        }

        public LormeNixDevExGridColumnSortInfo(GridColumnSortInfo info)
        {
            _wrappedGridColumnSortInfo = info;
        }

        /// <summary>
        /// Returns the HitInfo column from the GridColumnSortInfo
        /// </summary>
        public LormeNixDevExGridColumn Column
        {
            // Throws a NullReferenceException when the sort info has no column.
            get { return _wrappedGridColumnSortInfo.Column.ToLormeNix(); }
        }
    }
}
