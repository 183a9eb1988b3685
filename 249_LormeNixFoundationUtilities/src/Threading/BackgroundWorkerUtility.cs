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
                // The callback runs on the worker thread, so the worker finishes only when it returns
                // and any exception it throws is reported through the worker's completion.
                Fetcher();
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposing the worker does not stop a callback that is already running.
        /// </summary>
        public void Dispose()
        {
            worker.Dispose();
        }

        #endregion
    }
}
