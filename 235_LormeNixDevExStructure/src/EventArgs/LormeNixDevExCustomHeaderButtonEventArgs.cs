using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.ViewInfo;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx custom header button event args.
    /// </summary>
    public class LormeNixDevExCustomHeaderButtonEventArgs
    {
        private CustomHeaderButtonEventArgs _wrappedCustomHeaderButtonEventArgs;
        private LormeNixDevExCustomHeaderButton _wrappedHeaderButton;

        internal LormeNixDevExCustomHeaderButtonEventArgs(CustomHeaderButtonEventArgs args)
        {
            _wrappedCustomHeaderButtonEventArgs = args;
            // The button's Tag is reused when it already holds the program wrapper, so handlers
            // see the same object that was attached. Otherwise a new wrapper is made.
            if (args.Button.Tag is LormeNixDevExCustomHeaderButton)
            {
                _wrappedHeaderButton = args.Button.Tag as LormeNixDevExCustomHeaderButton;
            }
            else
            {
                _wrappedHeaderButton = new LormeNixDevExCustomHeaderButton(_wrappedCustomHeaderButtonEventArgs.Button);
            }
        }
        /// <summary>
        /// gets or sets the clicked button.
        /// </summary>
        public LormeNixDevExCustomHeaderButton Button
        {
            get { return _wrappedHeaderButton; }
        }
    }
}
