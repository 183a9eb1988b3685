using System.Linq;
using DevExpress.XtraGrid.Views.Base;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Converts a DevExpress FilterControlEventArgs to a LormeNix version.
    /// </summary>
    public class LormeNixDevExFilterControlEventArgs 
    {
        private FilterControlEventArgs _wrappedFilterControlEventArgs;
        private LormeNixDevExFilterControl _filterControl;


        /// <summary>
        /// returns the wrapped event arguments object.
        /// </summary>
        internal FilterControlEventArgs WrappedFilterControlEventArgs
        {
            get { return _wrappedFilterControlEventArgs; }
        }

        /// <summary>
        /// Construtor, converts from a DevExpress FilterControlEventArgs to a LormeNixDevExFilterControlEventArgs
        /// </summary>
        /// <param name="args"></param>
        internal LormeNixDevExFilterControlEventArgs(FilterControlEventArgs args)
        {
            _wrappedFilterControlEventArgs = args;
        }

        /// <summary>
        /// Gets the LormeNixDevExFilterControl from the passed in Devexpress filter control.
        /// </summary>
        public LormeNixDevExFilterControl FilterControl
        {
            get
            {
                // The wrapper is created lazily and cached, so the event subscription in its
                // constructor happens at most once per args object.
                if (_filterControl == null)
                {
                    _filterControl = new LormeNixDevExFilterControl(_wrappedFilterControlEventArgs.FilterControl);
                }

                return _filterControl;
            }
        }
    }
}
