/*
 * Wraps a DevExpress TabPageChangedEventArgs and exposes its page through ToLormeNix. The original
 * args stay reachable inside the assembly.
 */
using DevExpress.XtraTab;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExTabPageChangedEventArgs
    {
        private TabPageChangedEventArgs _wrappedTabPageChangedEventArgs;

        /// <summary>
        /// Gives code in the same assembly the original DevExpress args; public callers see only
        /// Page.
        /// </summary>
        internal TabPageChangedEventArgs WrappedTabPageChangedEventArgs
        {
            get { return _wrappedTabPageChangedEventArgs; }
        }

        public LormeNixDevExTabPageChangedEventArgs(TabPageChangedEventArgs args)
        {
            _wrappedTabPageChangedEventArgs = args;
        }

        public LormeNixDevExXtraTabPage Page 
        {
            get { return _wrappedTabPageChangedEventArgs.Page.ToLormeNix(); }
        }
    }
}
