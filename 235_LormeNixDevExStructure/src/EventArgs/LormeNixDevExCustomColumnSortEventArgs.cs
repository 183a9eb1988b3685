/*
 * Wraps a DevExpress CustomColumnSortEventArgs for custom sort handlers. The two rows being
 * compared are given as list-source indices, row objects and values. The handler answers through
 * Result and Handled, which write straight into the wrapped args.
 */
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExCustomColumnSortEventArgs
    {
        private readonly CustomColumnSortEventArgs _wrappedArgs;

        public LormeNixDevExCustomColumnSortEventArgs(CustomColumnSortEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        public LormeNixDevExGridColumn Column
        {
            get => _wrappedArgs.Column.ToLormeNix();
            // The assigned column must be non-null, because its WrappedGridColumn is read to set
            // the wrapped args' column.
            set => _wrappedArgs.Column = value.WrappedGridColumn;
        }

        public bool Handled
        {
            get => _wrappedArgs.Handled;
            set => _wrappedArgs.Handled = value;
        }

        public int ListSourceRowIndex1 => _wrappedArgs.ListSourceRowIndex1;

        public int ListSourceRowIndex2 => _wrappedArgs.ListSourceRowIndex2;

        public int Result
        {
            get => _wrappedArgs.Result;
            set => _wrappedArgs.Result = value;
        }

        public object RowObject1 => _wrappedArgs.RowObject1;

        public object RowObject2 => _wrappedArgs.RowObject2;

        public ColumnSortOrder SortOrder => _wrappedArgs.SortOrder;

        public object Value1 => _wrappedArgs.Value1;

        public object Value2 => _wrappedArgs.Value2;
    }
}
