using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Helpers
{
    public static partial class DxGridHelper
    {
        /// <summary>
        /// The row handle of the grid's row that shows the object; int.MinValue (no row) where the
        /// grid does not show it.
        /// </summary>
        public static int GetRowHandleFromRowObject(GridControl grid, object rowObject)
        {
            if (grid != null && rowObject != null)
            {
                for (int rowHandle = 0; rowHandle < grid.VisibleRowCount; rowHandle++)
                {
                    if (Equals(grid.GetRow(rowHandle), rowObject))
                    {
                        return rowHandle;
                    }
                }
            }

            return int.MinValue;
        }

        /// <summary>
        /// The object (the entity of the source list) that the view's row shows; null where the
        /// row handle names no row of its grid.
        /// </summary>
        public static object GetRowSourceEntity(RowHandle rowHandle, GridViewBase view)
        {
            if (rowHandle == null || view == null)
            {
                return null;
            }

            return view.DataControl?.GetRow(rowHandle.Value);
        }
    }
}
