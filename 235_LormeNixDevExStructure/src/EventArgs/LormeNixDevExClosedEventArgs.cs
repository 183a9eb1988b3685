/*
 * Exposes the CloseMode of a DevExpress popup ClosedEventArgs. The args passed to the constructor
 * must be non-null, since CloseMode reads straight from them.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExClosedEventArgs
    {
        private readonly ClosedEventArgs _wrappedArgs;

        public LormeNixDevExClosedEventArgs(ClosedEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        public PopupCloseMode CloseMode => _wrappedArgs.CloseMode;
    }
}
