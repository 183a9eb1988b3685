// Stand-in for more of DevExpress.Xpf.Grid (DevExpress.Xpf.Grid.v22.1), as the management report
// provider's tracking point window (part 044) uses it: the cell data a cell template selector is
// given, the iterator over a tree list's nodes, and fitting one column to its content.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    /// <summary>The data of one grid cell, as a cell template selector receives it.</summary>
    public class GridCellData : EditGridCellData
    {
        public object Value { get; set; }
    }

    /// <summary>
    /// Walks tree list nodes depth first, each node before its children. With visibleOnly set, the
    /// children of a collapsed node are skipped.
    /// </summary>
    public class TreeListNodeIterator : IEnumerator<TreeListNode>
    {
        private readonly List<TreeListNode> _roots;
        private readonly bool _visibleOnly;
        private Stack<TreeListNode> _pending;

        public TreeListNodeIterator(IEnumerable<TreeListNode> nodes, bool visibleOnly)
        {
            _roots = nodes == null ? new List<TreeListNode>() : nodes.ToList();
            _visibleOnly = visibleOnly;
            Reset();
        }

        public TreeListNode Current { get; private set; }

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            if (_pending.Count == 0)
            {
                Current = null;
                return false;
            }

            Current = _pending.Pop();
            if (!_visibleOnly || Current.IsExpanded)
            {
                for (int i = Current.Nodes.Count - 1; i >= 0; i--)
                {
                    _pending.Push(Current.Nodes[i]);
                }
            }

            return true;
        }

        public void Reset()
        {
            _pending = new Stack<TreeListNode>(Enumerable.Reverse(_roots));
            Current = null;
        }

        public void Dispose()
        {
        }
    }

    public partial class TreeListView
    {
        /// <summary>Fits the column's width to its content: the view measures again.</summary>
        public void BestFitColumn(ColumnBase column)
        {
            InvalidateMeasure();
        }
    }
}
