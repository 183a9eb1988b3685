using DevExpress.XtraTreeList;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for LormeNix.DevEx.Structure tree list mouse click event args.
    /// </summary>
    public class LormeNixDevExpressRowCellClickEventArgs
    {
        private readonly RowCellClickEventArgs _wrappedRowCellClickArgs;
        public LormeNixDevExpressRowCellClickEventArgs(RowCellClickEventArgs wrappedRowCellClickArgs)
        {
            _wrappedRowCellClickArgs = wrappedRowCellClickArgs;
        }
        /// <summary>
        /// Gets a value that is the column for LormeNix.DevEx.Structure tree list mouse click event args.
        /// </summary>
        public LormeNixDevExTreeListColumn Column
        {
            // Column and Node are wrapped anew on each read without a null check.
            get { return new LormeNixDevExTreeListColumn(_wrappedRowCellClickArgs.Column); }
        }
        /// <summary>
        /// Gets a value that is the node for LormeNix.DevEx.Structure tree list mouse click event args.
        /// </summary>
        public LormeNixDevExTreeListNode Node
        {
            get { return new LormeNixDevExTreeListNode(_wrappedRowCellClickArgs.Node); }
        }
        /// <summary>
        /// Gets a value that is the cell value for LormeNix.DevEx.Structure tree list mouse click event args.
        /// </summary>
        public object CellValue
        {
            get { return _wrappedRowCellClickArgs.CellValue; }
        }
    }
}
