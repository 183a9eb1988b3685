/*
 * Exposes the node of a DevExpress tree-list NodeEventArgs, wrapped in a new
 * LormeNixDevExTreeListNode on every read of Node.
 */
using DevExpress.XtraTreeList;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormenixDevExpressNodeEventArgs
    {
        private readonly NodeEventArgs _wrappedNodeArgs;

        public LormenixDevExpressNodeEventArgs(NodeEventArgs wrappedNodeArgs)
        {
            _wrappedNodeArgs = wrappedNodeArgs;
        }

        public LormeNixDevExTreeListNode Node => new LormeNixDevExTreeListNode(_wrappedNodeArgs.Node);
    }
}
