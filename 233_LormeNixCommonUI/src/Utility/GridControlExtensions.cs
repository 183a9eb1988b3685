/*
 * Collects grid rows in visible order, mapping each visible index to a row handle and then to its
 * data object, then casts the list to T lazily.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;

namespace LormeNix.Common.UI.Utility
{
    public static class GridControlExtensions
    {
        public static IEnumerable<T> GetVisibleRows<T>(this GridControl grid)
        {
            var rows = new List<object>();
            for (int i = 0; i < grid.VisibleRowCount; i++)
            {
                var rowHandle = grid.GetRowHandleByVisibleIndex(i);
                rows.Add(grid.GetRow(rowHandle));
			}
            return rows.Cast<T>();
        }
    }       
}
