using DevExpress.XtraTreeList;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for LormeNix.DevEx.Structure tree list custom style event args.
    /// </summary>
    public class LormenixDevExpressGetCustomNodeCellStyleEventArgs
    {
        private readonly GetCustomNodeCellStyleEventArgs _wrappedNodeArgs;
        public LormenixDevExpressGetCustomNodeCellStyleEventArgs(GetCustomNodeCellStyleEventArgs wrappedArgs)
        {
            _wrappedNodeArgs = wrappedArgs;
        }
        /// <summary>
        /// Gets the Appearance that is used for the DevEx tree list node cell.
        /// </summary>
        public LormeNixDevExAppearanceObject Appearance
        {
            get
            {
                // A new wrapper over the live appearance object, so style changes apply to the
                // cell being drawn.
                return new LormeNixDevExAppearanceObject(_wrappedNodeArgs.Appearance);
            }
        }
        /// <summary>
        /// Gets a value that is the column associated with this DevEx tree list.
        /// </summary>
        public LormeNixDevExTreeListColumn Column
        {
            // Column and Node are wrapped without a null check.
            get { return new LormeNixDevExTreeListColumn(_wrappedNodeArgs.Column); }
        }
        /// <summary>
        /// Gets a value that is the node associated this DevEx tree list.
        /// </summary>
        public LormeNixDevExTreeListNode Node
        {
            get { return new LormeNixDevExTreeListNode(_wrappedNodeArgs.Node); }
        }
    }
}
