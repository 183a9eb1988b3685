using LormeNix.Foundation.UI.Events;
using System;

namespace LormeNix.Common.UI.Events
{
    /// <summary>
    /// This arguments is raised when the status bar message is displayed.
    /// </summary>
    public class DisplayStatusBarMessageEventArgs : ShellAwareEventArgs
    {
        private string _message;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisplayStatusBarMessageEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public DisplayStatusBarMessageEventArgs(string message, Guid shellId)
            : base(shellId)
        {
            this._message = message;
        }


        /// <summary>
        /// Gets the message to display on status bar.
        /// </summary>
        public string Message
        {
            get
            {
                return _message;
            }
            // Unlike the other event arguments, this message can be changed after construction, so
            // subscribers can see edits made by earlier handlers.
            set
            {
                _message = value;
            }
        }

    }
}
