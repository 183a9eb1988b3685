using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using LormeNix.Foundation.Core.Logging;

namespace LormeNix.Foundation.OnlineHelpClient
{
    /// <summary>
    /// A class to manage non-blocking access to files. Operations to the file can be Enqueued
    /// and Dequeued as needed by the two main awaited methods: DeferredRead and Write. Both methods return
    /// the identifier of the queued operation.
    /// </summary>
    internal sealed class FileAccessQueue
    {
        /// <summary>
        /// Set only in the constructor; the directory of this path is created there if it does not
        /// exist.
        /// </summary>
        private string _path;
        /// <summary>
        /// With eager dequeue, each enqueue awaits Dequeue, so the request just added (or an older
        /// one still waiting) runs before Write or DeferredRead returns.
        /// </summary>
        private bool _eagerDequeue;
        public string Path { get { return _path; } }

        /// <summary>
        /// Fires when an item has been Enqueued.
        /// </summary>
        public event EventHandler Enqueuing;

        /// <summary>
        /// Fires when an item has been Dequeued.
        /// </summary>
        public event EventHandler Dequeuing;

        /// <summary>
        /// Fires when an item has been Publish.
        /// </summary>
        public event EventHandler Publish;

        /// <summary>
        /// Collection that serializes the access to the file to either read or write.
        /// </summary>
        private readonly ConcurrentQueue<FileMessage> _queue = new ConcurrentQueue<FileMessage>();

            /// <summary>
            /// Instantiates an object to manage read and writes to a specific file path. When eagerDequeue is true,
            /// the queue is processed automatically when a new task is added.
            /// </summary>
            /// <param name="path">The fully qualified path and file name to read and write to</param>
            /// <param name="eagerDequeue">When true, the queue is processed automatically when a new task is added</param>
            public FileAccessQueue(string path, bool eagerDequeue = false)
        {
            _path = path;
            // The directory must exist before any FileStream with FileMode.Create is opened on the
            // path, or the write fails with an IOException.
            ValidateOrCreateDirectory();
            _eagerDequeue = eagerDequeue;
        }

        /// <summary>
        /// Read from the file in a non-blocking manner. The operation is maintained in a private FIFO
        /// </summary>
        /// <returns>A guid that represents the completion event that will be fired on completion</returns>

        public async Task<Guid> DeferredRead()
        {
            // The returned id matches the CorrelationId carried in the event arguments; Guid.Empty
            // means the file could not be opened.
            return await EnqueueReadRequest();
        }

        /// <summary>
        /// Allow Reading from a file at any time
        /// </summary>
        /// <returns>The contents of the file as a string</returns>
        public async Task<string> DirtyRead()
        {
            try
            {
                // Reads outside the queue, so it can interleave with a queued write; the write
                // stream's FileShare.Read still allows this open while a write is in progress.
                using (StreamReader reader = new StreamReader(Path))
                {
                    return await reader.ReadToEndAsync();
                }
            }
            catch (IOException ex)
            {
                SuiteLogger.Instance.WriteError(ex.Message);
            }
            // A missing or locked file gives an empty string, which callers must treat as "no
            // cached value".
            return string.Empty;
        }

        /// <summary>
        /// Write text to the file in a non-blocking way. The operation is maintained in a private FIFO
        /// </summary>
        /// <param name="text">The text to overwrite the file with</param>
        /// <returns>A guid that represents the completion event that will be fired on completion</returns>
        public async Task<Guid> Write(string text)
        {
            return await EnqueueWriteRequest(text);
        }

        /// <summary>
        /// Given text, write and insert into the Queue
        /// </summary>
        private async Task<Guid> EnqueueWriteRequest(string text)
        {
            try
            {
                // FileMode.Create truncates the file when the queued task opens it, just before
                // it writes.
                {
                    // The task is created cold and is only started by Dequeue; it opens and
                    // disposes the stream itself.
                    Task<string> task = new Task<string>(() =>
                    {
                        using (FileStream fs = new FileStream(Path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, 4096, true))
                        using (StreamWriter writer = new StreamWriter(fs) { AutoFlush = true })
                        {
                            // With AutoFlush set, each Write is pushed to the file at once, so nothing
                            // is left buffered when the stream is disposed.
                            fs.Position = 0;
                            string writerstr = text;
                            writer.Write(writerstr);
                        }
                        return string.Empty;
                    });

                    FileMessage msg = new FileMessage(task);
                    _queue.Enqueue(msg);
                    // This await is where the write actually runs when eager dequeue is on;
                    // without it the task starts on a later Dequeue call.
                    await OnEnqueue(msg);
                    return msg.CorrelationId;
                }
            }
            catch (IOException ioException)
            {
                SuiteLogger.Instance.WriteError(ioException.Message);
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Enqueues a read operation and waits on completion.
        /// </summary>
        private async Task<Guid> EnqueueReadRequest()
        {
            try
            {
                // Opening the file here throws FileNotFoundException, an IOException, when it does
                // not exist; that is logged, nothing is queued and Guid.Empty is returned. The task
                // opens the file again when Dequeue starts it.
                new StreamReader(Path).Dispose();
                {
                    Task<string> task = new Task<string>(() =>
                    {
                        using (StreamReader reader = new StreamReader(Path))
                        {
                            return reader.ReadToEnd();
                        }
                    });

                    FileMessage msg = new FileMessage(task);
                    _queue.Enqueue(msg);
                    // The read result is not returned; it is only available through the Publish
                    // event via the message's task.
                    await OnEnqueue(msg);
                    return msg.CorrelationId;
                }
            }
            catch (IOException ioException)
            {
                SuiteLogger.Instance.WriteError(ioException.Message);
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Dequeue the next request in line to be processed. Dequeue happens sequentially to ensure serialized access to the file.
        /// </summary>
        public async Task Dequeue()
        {
            // On an empty queue this returns without raising any event.
            if (_queue.IsEmpty)
            {
                return;
            }

            FileMessage message;
            // TryDequeue can still fail when another caller empties the queue between the IsEmpty
            // check and this call.
            if (_queue.TryDequeue(out message))
            {
                OnDequeue(message);
                // Start throws if the task was already started, so each message must be dequeued
                // only once.
                message.FileRequestTask.Start();
                await message.FileRequestTask;

                // Publish is raised only after the task completes; if the task faults, the await
                // throws and Publish is not raised.
                OnPublish(message);
            }
        }

        #region Notification Methods

        private async Task OnEnqueue(FileMessage msg)
        {
            if (Enqueuing != null)
            {
                Enqueuing(this, new FileAccessQueueArgs(msg));
            }

            if (_eagerDequeue)
            {
                // Dequeue takes the oldest item, which may be a different message from msg.
                await Dequeue();
            }
        }

        private void OnDequeue(FileMessage msg)
        {
            if (Dequeuing != null)
            {
                Dequeuing(this, new FileAccessQueueArgs(msg));
            }
        }

        private void OnPublish(FileMessage msg)
        {
            if (Publish != null)
            {
                Publish(this, new FileAccessQueueArgs(msg));
            }
        }
        #endregion

        #region Private Methods

        private void ValidateOrCreateDirectory()
        {
            // FileInfo does not touch the disk; Directory is null only for a root path, and Create
            // is a no-op when the directory already exists.
            FileInfo info = new FileInfo(Path);

            if (!info.Directory.Exists)
            {
                info.Directory.Create();
            }
        }

        #endregion
    }
}
