using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;

namespace LormeNix.Foundation.UI.Behaviors
{
    /// <summary>
    /// The rows a bulk edit is about to write, handed to the column's filter method. The filter
    /// removes the items it refuses; their row handles are then listed in FilteredRowHandles and
    /// the edit leaves them unchanged.
    /// </summary>
    public class BulkGridUpdateRowFilter
    {
        private readonly Dictionary<object, int> _rowHandles = new Dictionary<object, int>();
        private readonly List<object> _selectedItems = new List<object>();
        private readonly HashSet<int> _filteredRowHandles = new HashSet<int>();

        public BulkGridUpdateRowFilter(GridControl gridControl, IEnumerable<int> rowHandles)
        {
            foreach (int rowHandle in rowHandles)
            {
                object row = gridControl.GetRow(rowHandle);
                if (row != null && !_rowHandles.ContainsKey(row))
                {
                    _rowHandles.Add(row, rowHandle);
                    _selectedItems.Add(row);
                }
            }
        }

        /// <summary>
        /// The selected rows' items that the edit will still write.
        /// </summary>
        public IEnumerable<object> SelectedItems
        {
            get { return _selectedItems.ToList(); }
        }

        /// <summary>
        /// Row handles of the items the filter removed.
        /// </summary>
        public ICollection<int> FilteredRowHandles
        {
            get { return _filteredRowHandles; }
        }

        /// <summary>
        /// Excludes an item's row from the edit.
        /// </summary>
        public void Remove(object item)
        {
            if (item != null && _selectedItems.Remove(item))
            {
                _filteredRowHandles.Add(_rowHandles[item]);
            }
        }
    }
}
