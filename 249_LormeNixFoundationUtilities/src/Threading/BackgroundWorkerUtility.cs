using System;
using System.ComponentModel;

namespace LormeNix.Foundation.Utilities.Threading
{
    /// <summary>
    /// Runs Fetcher from a BackgroundWorker's DoWork handler.
    /// </summary>
    public sealed class BackgroundWorkerUtility : IDisposable
    {
        public NoArgDelegateCallBack Fetcher { get; private set; }
        private BackgroundWorker worker = new BackgroundWorker();

        public BackgroundWorkerUtility(NoArgDelegateCallBack callback)
        {
            Fetcher = callback;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
        }

        public void Start()
        {
            worker.RunWorkerAsync();
        }

        void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (Fetcher != null)
            {
                // BeginInvoke queues the callback on yet another thread-pool thread, so the worker
                // finishes at once and nothing waits for or observes the callback.
                Fetcher.BeginInvoke(null, null);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposing the worker does not stop a callback that has already been queued.
        /// </summary>
        public void Dispose()
        {
            worker.Dispose();
        }

        #endregion
    }
}
