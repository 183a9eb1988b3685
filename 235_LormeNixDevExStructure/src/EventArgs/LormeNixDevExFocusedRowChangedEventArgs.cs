/*
 * Read-only view of a DevExpress FocusedRowChangedEventArgs. It gives the current and previous
 * focused row handles, both read from the wrapped args on each access.
 */
using DevExpress.XtraGrid.Views.Base;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExFocusedRowChangedEventArgs
    {
        private readonly FocusedRowChangedEventArgs _wrappedArgs;

        public LormeNixDevExFocusedRowChangedEventArgs(FocusedRowChangedEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        public int FocusedRowHandle => _wrappedArgs.FocusedRowHandle;

        public int PrevFocusedRowHandle => _wrappedArgs.PrevFocusedRowHandle;
    }
}
