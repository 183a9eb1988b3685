/*
 * Wraps a DevExpress RowFilterEventArgs for a single list-source row. Handled and Visible are
 * write-through properties that store the filter handler's answer in the wrapped args.
 * ListSourceRow is read-only.
 */
using DevExpress.XtraGrid.Views.Base;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExRowFilterEventArgs
    {
        private RowFilterEventArgs _wrappedRowFilterEventArgs;

        public LormeNixDevExRowFilterEventArgs(RowFilterEventArgs args)
        {
            _wrappedRowFilterEventArgs = args;
        }

        public bool Handled
        {
            get { return _wrappedRowFilterEventArgs.Handled; }
            set { _wrappedRowFilterEventArgs.Handled = value; }
        }

        public bool Visible
        {
            get { return _wrappedRowFilterEventArgs.Visible; }
            set { _wrappedRowFilterEventArgs.Visible = value; }
        }

        public int ListSourceRow
        {
            get { return _wrappedRowFilterEventArgs.ListSourceRow; }
        }
    }
}
