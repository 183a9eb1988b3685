using System;

namespace LormeNix.Foundation.OnlineHelpClient
{
    /// <summary>
    /// The arguments notifying of the message to be processed
    /// </summary>
    internal class FileAccessQueueArgs : EventArgs
    {
        /// <summary>
        /// The message to be processed, identified by its correlation id
        /// </summary>
        public FileMessage Message { get; private set; }

        /// <summary>
        /// Instantiates the queue arguments
        /// </summary>
        public FileAccessQueueArgs(FileMessage message)
        {
            // One instance per event, so handlers can read the correlation id and task of the
            // message that raised it.
            Message = message;
        }
    }
}
