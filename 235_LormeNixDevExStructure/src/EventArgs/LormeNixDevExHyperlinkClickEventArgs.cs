using DevExpress.Utils;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx hyperlink click event args.
    /// </summary>
    public class LormeNixDevExHyperlinkClickEventArgs
    {
        private HyperlinkClickEventArgs _wrapArgs;
        internal LormeNixDevExHyperlinkClickEventArgs(HyperlinkClickEventArgs args)
        {
            _wrapArgs = args;
        }
        /// <summary>
        /// gets or sets the link to be opened.
        /// </summary>
        public string Link
        {
            get { return _wrapArgs.Link; }
            // Written straight to the wrapped args, so a handler can change which link is opened.
            set { _wrapArgs.Link = value; }
        }
        /// <summary>
        /// gets or sets the MouseEventArgs instance that caused the event.
        /// </summary>
        public MouseEventArgs MouseArgs
        {
            get { return _wrapArgs.MouseArgs; }
            set { _wrapArgs.MouseArgs = value; }
        }
        /// <summary>
        /// gets or sets the text of the link.
        /// </summary>
        public string Text
        {
            get { return _wrapArgs.Text; }
            set { _wrapArgs.Text = value; }
        }
    }
}
