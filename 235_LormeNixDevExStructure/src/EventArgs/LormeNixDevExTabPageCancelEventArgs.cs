/*
 * Exposes the tab page of a DevExpress TabPageCancelEventArgs, converted to a
 * LormeNixDevExXtraTabPage through ToLormeNix on each read.
 */
using DevExpress.XtraTab;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExTabPageCancelEventArgs
    {
        private TabPageCancelEventArgs _wrappedTabPageCancelEventArgs;

        public LormeNixDevExTabPageCancelEventArgs(TabPageCancelEventArgs args)
        {
            _wrappedTabPageCancelEventArgs = args;
        }

        public LormeNixDevExXtraTabPage Page 
        {
            get { return _wrappedTabPageCancelEventArgs.Page.ToLormeNix(); }
        }
    }
}
