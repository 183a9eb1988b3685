using System;
using System.Threading.Tasks;

namespace LormeNix.Foundation.OnlineHelpClient
{
    /// <summary>
    /// Reads or Writes to a file
    /// </summary>
    internal class FileMessage
    {
        /// <summary>
        /// The guid identifying the request
        /// </summary>
        public Guid CorrelationId { get; private set; }
        /// <summary>
        /// The task that will be executed upon Dequeue
        /// </summary>

        public Task<string> FileRequestTask { get; private set; }

        /// <summary>
        /// Instantiates a request
        /// </summary>
        public FileMessage(Task<string> task)
        {
            // The task is expected to be unstarted; Dequeue calls Start on it.
            FileRequestTask = task;
            // A new Guid per request, so repeated reads or writes of the same file can be told
            // apart.
            CorrelationId = Guid.NewGuid();
        }
    }
}
