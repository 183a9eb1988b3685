using System.Collections;
using System.Linq;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Helpers
{
    public static partial class DxGridHelper
    {
        /// <summary>
        /// Puts the items of the grid's source list in the order the grid shows its rows (after a
        /// sort by the user, the shown order becomes the stored one); items the grid does not show
        /// keep their places after the shown ones. A source that is not a list is left as it is.
        /// </summary>
        public static void SynchronizeDxGridDataWithDataSource(GridControl grid)
        {
            if (!(grid?.ItemsSource is IList source) || source.IsReadOnly || source.IsFixedSize)
            {
                return;
            }

            var shown = Enumerable.Range(0, grid.VisibleRowCount)
                .Select(index => grid.GetRow(grid.GetRowHandleByVisibleIndex(index)))
                .Where(row => row != null && source.Contains(row))
                .ToList();
            for (int target = 0; target < shown.Count; target++)
            {
                int current = source.IndexOf(shown[target]);
                if (current != target)
                {
                    source.RemoveAt(current);
                    source.Insert(target, shown[target]);
                }
            }
        }
    }
}
