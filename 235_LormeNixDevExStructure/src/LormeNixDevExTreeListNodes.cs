using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// This class offers access to the DevExpress class 
    /// TreeListNodes in the general LormeNix namespace.
    /// And therefore makes access to DevExpress treelists
    /// more independent from order specific usage.
    /// </summary>
    public class LormeNixDevExTreeListNodes : IEnumerable<LormeNixDevExTreeListNode>
    {
        /// <summary>
        /// The wrapped collection is held, not copied, so Count and indexing always reflect the
        /// live tree list.
        /// </summary>
        private TreeListNodes _wrappedNodes;
        internal TreeListNodes WrappedNodes
        {
            get
            {
                return this._wrappedNodes;
            }
        }
        /// <summary>
        /// No null check; a null collection fails on first use rather than here.
        /// </summary>
        public LormeNixDevExTreeListNodes(TreeListNodes wrappedNodes)
        {
            this._wrappedNodes = wrappedNodes;
        }

        public int Count
        {
            get
            {
                return this._wrappedNodes.Count;
            }
        }

        public bool HasChildren(int i)
        {
            return this._wrappedNodes[i].HasChildren;
        }

        /// <summary>
        /// Returns the wrapped TreeListNode independent the element of the selection changed.
        /// </summary>
        public LormeNixDevExTreeListNode this[int i]
        {
            get
            {
                // Each access builds a new wrapper, so two reads of the same index give distinct
                // objects; compare by the wrapped node, not by reference.
                return new LormeNixDevExTreeListNode(this._wrappedNodes[i]);
            }
        }

        /// <summary>
        /// Expands every child of the nodes in this collection, level by level, through each node
        /// wrapper.
        /// </summary>
        public void ExpandAllNodes()
        {
            foreach (LormeNixDevExTreeListNode node in this)
            {
                node.ExpandAllChildren();
            }
        }


        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public IEnumerator<LormeNixDevExTreeListNode> GetEnumerator()
        {
            // Lazy iterator: nodes are wrapped as they are reached, so changing the collection
            // during enumeration affects the underlying foreach.
            foreach (TreeListNode treeListNode in this._wrappedNodes)
            {
                yield return new LormeNixDevExTreeListNode(treeListNode);
            }
        }

    }
}
