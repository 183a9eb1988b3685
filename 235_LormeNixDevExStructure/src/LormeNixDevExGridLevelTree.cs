/*
 * Wraps a DevExpress GridLevelTree, either creating one for a GridControl or keeping an existing
 * tree. Its node collection is exposed through a LormeNix wrapper.
 */
using DevExpress.XtraGrid;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridLevelTree
    {
        private GridLevelTree _wrappedGridLevelTree;

        internal GridLevelTree WrappedGridLevelTree
        {
            get { return _wrappedGridLevelTree; }
        }

        public LormeNixDevExGridLevelTree(GridControl grid)
        {
            _wrappedGridLevelTree = new GridLevelTree(grid);
        }

        public LormeNixDevExGridLevelTree(GridLevelTree levelTree)
        {
            _wrappedGridLevelTree = levelTree;
        }

        /// <summary>
        /// Each read wraps whatever Nodes returns at that moment in a new collection wrapper.
        /// </summary>
        public LormeNixDevExGridLevelNodeCollection Nodes
        {
            get { return new LormeNixDevExGridLevelNodeCollection(_wrappedGridLevelTree.Nodes); }
        }
    }
}
