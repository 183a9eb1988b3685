/*
 * Exposes the PreviousView of a DevExpress ViewFocusEventArgs, converted to a
 * LormeNixDevExGridView through ToLormeNix on each read.
 */
using DevExpress.XtraGrid;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExViewFocusEventArgs
    {
        private ViewFocusEventArgs _wrappedViewFocusEventArgs;

        public LormeNixDevExViewFocusEventArgs(ViewFocusEventArgs args)
        {
            _wrappedViewFocusEventArgs = args;
        }

        public LormeNixDevExGridView PreviousView 
        {
            get { return _wrappedViewFocusEventArgs.PreviousView.ToLormeNix(); }
        }
    }
}
