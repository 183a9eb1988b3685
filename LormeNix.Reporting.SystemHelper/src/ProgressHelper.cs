using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using LormeNix.Reporting.SystemHelper.TaskMonitor;

namespace LormeNix.Reporting.SystemHelper
{
    /// <summary>
    /// Progress of a long task; disposing it ends the task.
    /// </summary>
    public interface IProgressMonitor : IDisposable
    {
        void UpdateProgress(string progress);
    }

    /// <summary>
    /// Starts monitored tasks. The monitor traces its messages; a UI task is also shown in the
    /// progress window the application registered, unless reports are processed headless.
    /// </summary>
    public static class ProgressHelper
    {
        private static ITaskMonitorUI _progressUi;
        private static int _inUseCount;
        private static bool _shutdownRequested;

        /// <summary>
        /// Set when the progress window goes once the hosts stop using it (on demand), rather than
        /// living as long as the application.
        /// </summary>
        public static bool IsDestroyInDemand { get; set; }

        /// <summary>A host starts using the progress window.</summary>
        public static void AddInUse()
        {
            Interlocked.Increment(ref _inUseCount);
        }

        /// <summary>A host stops using the progress window; the last one out ends a shutdown asked for before.</summary>
        public static void ReleaseInUse()
        {
            if (Interlocked.Decrement(ref _inUseCount) == 0 && _shutdownRequested)
                DestroyProgressUi();
        }

        /// <summary>Uses the progress window until the scope is disposed.</summary>
        public static IDisposable BeginUsing()
        {
            AddInUse();
            return new InUseScope();
        }

        /// <summary>Lets the progress window go now if no host uses it, else when the last one releases it.</summary>
        public static void ShutdownWhenIdle()
        {
            _shutdownRequested = true;
            if (Volatile.Read(ref _inUseCount) == 0)
                DestroyProgressUi();
        }

        private static void DestroyProgressUi()
        {
            if (!IsDestroyInDemand)
                return;
            _progressUi?.HideUi();
            _progressUi = null;
            _shutdownRequested = false;
        }

        private sealed class InUseScope : BaseDisposable
        {
            protected override void DisposeOfManagedResources()
            {
                ReleaseInUse();
                base.DisposeOfManagedResources();
            }
        }

        /// <summary>Registers the window that shows the progress of UI tasks.</summary>
        public static void RegisterProgressUi(ITaskMonitorUI progressUi)
        {
            _progressUi = progressUi;
        }

        /// <summary>
        /// Set while the application processes reports with no user to watch (headless).
        /// </summary>
        public static bool IsProcessingHeadless { get; set; }

        public static IProgressMonitor BeginMonitoredTask(bool canCancel, string format, params object[] args)
        {
            return new TraceProgressMonitor(string.Format(CultureInfo.CurrentCulture, format ?? string.Empty, args ?? new object[0]), canCancel, null);
        }

        public static IProgressMonitor BeginMonitoredUiTask(bool canCancel, string format, params object[] args)
        {
            ITaskMonitorUI ui = IsProcessingHeadless ? null : _progressUi;
            return new TraceProgressMonitor(string.Format(CultureInfo.CurrentCulture, format ?? string.Empty, args ?? new object[0]), canCancel, ui);
        }

        private class TraceProgressMonitor : BaseDisposable, IProgressMonitor, ITaskStatus
        {
            private readonly string _task;
            private readonly ITaskMonitorUI _ui;

            public TraceProgressMonitor(string task, bool canCancel, ITaskMonitorUI ui)
            {
                _task = task;
                _ui = ui;
                CanCancel = canCancel;
                StatusMessage = task;
                Trace.WriteLine(task);
                _ui?.ShowUi(this);
            }

            public string StatusMessage { get; private set; }

            public bool CanCancel { get; }

            public void UpdateProgress(string progress)
            {
                StatusMessage = progress;
                Trace.WriteLine(_task + ": " + progress);
                _ui?.UpdateProgress(this);
            }

            protected override void DisposeOfManagedResources()
            {
                _ui?.HideUi();
                base.DisposeOfManagedResources();
            }
        }
    }
}
