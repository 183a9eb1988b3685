/*
 * Wraps a tree list focused-node-changed event and exposes the new and previous focused nodes as
 * LormeNixDevExTreeListNode wrappers.
 */
using DevExpress.XtraTreeList;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExFocusedNodeChangedEventArgs
    {
        private readonly FocusedNodeChangedEventArgs _wrappedArgs;

        public LormeNixDevExFocusedNodeChangedEventArgs(FocusedNodeChangedEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        /// <summary>
        /// The LormeNixDevExTreeListNode wrapper of the focused node
        /// </summary>
        public LormeNixDevExTreeListNode Node
        {
            // Each read creates a new node wrapper, so reads are not reference-equal. A null
            // wrapped node gives null instead of a wrapper around null.
            get
            {
                if (_wrappedArgs.Node != null)
                {
                    return new LormeNixDevExTreeListNode(_wrappedArgs.Node);
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The LormeNixDevExTreeListNode wrapper of the previously focused node
        /// </summary>
        public LormeNixDevExTreeListNode OldNode
        {
            // Applies the same null check as Node to the previously focused node.
            get
            {
                if (_wrappedArgs.OldNode != null)
                {
                    return new LormeNixDevExTreeListNode(_wrappedArgs.OldNode);
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
