/*
 * Wraps a DevExpress GridLevelNode and exposes only its RelationName. The default constructor
 * creates a new node, and the other keeps the node passed in.
 */
using DevExpress.XtraGrid;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridLevelNode
    {
        private GridLevelNode _wrappedLevelNode;

        internal GridLevelNode WrappedLevelNode
        {
            get { return _wrappedLevelNode; }
        }

        public LormeNixDevExGridLevelNode()
        {
            _wrappedLevelNode = new GridLevelNode();
        }

        public LormeNixDevExGridLevelNode(GridLevelNode levelNode)
        {
            _wrappedLevelNode = levelNode;
        }

        /// <summary>
        /// Read and written directly on the wrapped node.
        /// </summary>
        public string RelationName
        {
            get { return _wrappedLevelNode.RelationName; }
            set { _wrappedLevelNode.RelationName = value; }
        }
    }
}
