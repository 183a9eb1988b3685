using System;

namespace LormeNix.Infrastructure.LogonComponent 
{
    /// <summary>  A message event arguments class  </summary>
    public sealed class MessageEventArgs : EventArgs
    {
        /// <summary>  Initializes a new instance of the <see cref="MessageEventArgs"/> class.  </summary>
        /// <param name="message">The message.</param>
        internal MessageEventArgs(object message)
        {
            this.Message = message;
        }

        /// <summary>
        /// Gets the message.
        /// </summary>
        /// <value>The message.</value>
        public object Message
        {
            get;
            private set;
        }
    }
}
