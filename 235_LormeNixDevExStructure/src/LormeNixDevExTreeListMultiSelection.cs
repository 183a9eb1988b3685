/*
 * Wraps a tree list's multi-selection, selecting cells through wrapper types and enumerating the
 * selected nodes as wrappers. SelectCellsRecursive walks each given node's subtree depth-first. It
 * selects descendants before the node itself, one cell in the given column per node.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExTreeListMultiSelection : IEnumerable<LormeNixDevExTreeListNode>
    {
        private DevExpress.XtraTreeList.TreeListMultiSelection _wrappedSelection;

        public LormeNixDevExTreeListMultiSelection(DevExpress.XtraTreeList.TreeListMultiSelection multiSelection)
        {
            _wrappedSelection = multiSelection;
        }

        public void Clear()
		{
			_wrappedSelection.Clear();
		}
        public void SelectCell(LormeNixDevExTreeListNode node, LormeNixDevExTreeListColumn column)
        {
            _wrappedSelection.SelectCell(node.WrappedNode, column.WrappedTreeListColumn);
        }

        public void SelectCells(IEnumerable<LormeNixDevExTreeListNode> nodes, LormeNixDevExTreeListColumn column)
        {
            // The wrappers are unwrapped lazily, as the underlying SelectCells enumerates the
            // projection.
            _wrappedSelection.SelectCells(nodes.Select(n => n.WrappedNode), column.WrappedTreeListColumn);
        }

        // DevExpress doesn't handle recursive selection of cells, so do it here
        public void SelectCellsRecursive(IEnumerable<LormeNixDevExTreeListNode> nodes, LormeNixDevExTreeListColumn column)
        {
            // Example: for a root with children A and B, the order is A's subtree, A, B's subtree,
            // B, then the root.
            foreach (LormeNixDevExTreeListNode node in nodes)
            {
                // Select all children
                SelectCellsRecursive(node.Nodes, column);

                // Select this node
                SelectCell(node, column);
            }
        }
        #region IEnumerable<LormeNixDevExTreeListNode> Members

        public IEnumerator<LormeNixDevExTreeListNode> GetEnumerator()
        {
            // Each selected node gets a new wrapper. LormeNixDevExTreeListNode.Equals compares by
            // wrapped node, so wrappers of the same node compare equal.
            foreach (TreeListNode node in _wrappedSelection)
            {
                yield return new LormeNixDevExTreeListNode(node);
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
