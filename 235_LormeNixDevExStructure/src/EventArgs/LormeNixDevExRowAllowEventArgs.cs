/*
 * Wraps a DevExpress RowAllowEventArgs for one row handle. Setting Allow writes straight into the
 * wrapped args, so the decision is stored there, not in this wrapper.
 */
using DevExpress.XtraGrid.Views.Base;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExRowAllowEventArgs
    {
        private RowAllowEventArgs _wrappedRowAllowEventArgs;

        public LormeNixDevExRowAllowEventArgs(RowAllowEventArgs args)
        {
            _wrappedRowAllowEventArgs = args;
        }

        public bool Allow
        {
            get { return _wrappedRowAllowEventArgs.Allow; }
            set { _wrappedRowAllowEventArgs.Allow = value; }
        }

        public int RowHandle
        {
            get { return _wrappedRowAllowEventArgs.RowHandle; }
        }
    }
}
