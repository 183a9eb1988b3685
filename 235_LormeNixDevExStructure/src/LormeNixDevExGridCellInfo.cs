using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Offers access to the DevExpress class GridCellInfo, a cell of a grid view.
    /// </summary>
    public class LormeNixDevExGridCellInfo
    {
        private readonly GridCellInfo _wrappedGridCellInfo;

        public LormeNixDevExGridCellInfo(GridCellInfo wrapped)
        {
            _wrappedGridCellInfo = wrapped;
        }

        internal GridCellInfo WrappedGridCellInfo => _wrappedGridCellInfo;
    }
}
