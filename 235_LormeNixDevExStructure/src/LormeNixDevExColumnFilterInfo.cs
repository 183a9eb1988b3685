using DevExpress.XtraGrid.Columns;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Offers access to the DevExpress class ColumnFilterInfo, a column's filter.
    /// </summary>
    public class LormeNixDevExColumnFilterInfo
    {
        private readonly ColumnFilterInfo _wrappedColumnFilterInfo;

        public LormeNixDevExColumnFilterInfo(ColumnFilterInfo wrapped)
        {
            _wrappedColumnFilterInfo = wrapped;
        }

        internal ColumnFilterInfo WrappedColumnFilterInfo => _wrappedColumnFilterInfo;

        /// <summary>
        /// The filter as text; empty for a column with no filter.
        /// </summary>
        public string FilterString => _wrappedColumnFilterInfo.FilterString;
    }
}
