using System;
using LormeNix.Foundation.Core.Logging;
using LormeNix.Foundation.UI.Dialogs;

namespace LormeNix.DataManager
{
    /// <summary>
    /// Runs one piece of work and reports its progress: in a progress window while the program may
    /// show windows, otherwise on the calling thread with each progress text written to the log or
    /// console. Work that runs in several cycles (each from 0 to 100 percent) shows one overall
    /// percentage; a cycle ends when the reported percentage falls back. An exception of the work
    /// is kept in Exception, and Result is then false.
    /// </summary>
    public abstract class BaseProgressWorker<T>
    {
        private readonly int _numProgressCycles;
        private readonly bool _closeWhenDone;
        private ProgressDialogWindowViewModel _dialog;
        private int _cycle;
        private int _lastPercent;
        private bool _result;

        protected BaseProgressWorker(string progressTitle, int numProgressCycles, bool closeWhenDone = false)
        {
            ProgressTitle = progressTitle;
            _numProgressCycles = Math.Max(1, numProgressCycles);
            _closeWhenDone = closeWhenDone;
        }

        public string ProgressTitle { get; }

        public virtual bool Result
        {
            get { return _result; }
            set { _result = value; }
        }

        public Exception Exception { get; protected set; }

        public void Run(T workerArguments)
        {
            Exception = null;
            _cycle = 0;
            _lastPercent = 0;
            OnBeforeProgress();
            if (AppEnvironment.Instance.UserInteractive)
            {
                RunInWindow(workerArguments);
            }
            else
            {
                RunWork(workerArguments);
            }
            OnAfterProgress();
        }

        public void ReportProgress(int percentComplete)
        {
            if (percentComplete < _lastPercent && _cycle < _numProgressCycles - 1)
            {
                _cycle++;
            }
            _lastPercent = percentComplete;
            int overall = (_cycle * 100 + percentComplete) / _numProgressCycles;
            string text = GetProgressText(overall);
            if (_dialog != null)
            {
                _dialog.BackgroundWorker.ReportProgress(overall);
                _dialog.StatusText = text;
            }
            else
            {
                ConsoleUtils.WriteToLogOrConsole(text, LogLevel.Info);
            }
        }

        protected virtual void OnBeforeProgress()
        {
        }

        protected virtual void OnAfterProgress()
        {
        }

        protected abstract void DoWork(T workerArguments);

        protected virtual string GetProgressText(int percentComplete)
        {
            return percentComplete + "%";
        }

        private void RunWork(T workerArguments)
        {
            _result = true;
            try
            {
                DoWork(workerArguments);
            }
            catch (Exception ex)
            {
                Exception = ex;
                _result = false;
            }
        }

        /// <summary>
        /// The window starts the work once it shows; it closes with OK, or by itself where the
        /// worker asks for that.
        /// </summary>
        private void RunInWindow(T workerArguments)
        {
            var window = new ProgressDialogWindow { Title = ProgressTitle };
            _dialog = new ProgressDialogWindowViewModel(window);
            _dialog.Initialize(new ProgressDialogWindowViewModelInitArgs(ProgressTitle, GetProgressText(0), false, false, 0, 100));
            _dialog.BackgroundWorker.DoWork += (sender, args) => RunWork(workerArguments);
            if (_closeWhenDone)
            {
                _dialog.BackgroundWorker.RunWorkerCompleted += (sender, args) => window.Close();
            }
            window.Loaded += (sender, args) => _dialog.BackgroundWorker.RunWorkerAsync();
            window.ShowDialog();
            _dialog = null;
        }
    }
}
