using System;
using System.Diagnostics;
using System.Globalization;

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
    /// Starts monitored tasks. Without a progress window the monitor traces its messages.
    /// </summary>
    public static class ProgressHelper
    {
        /// <summary>
        /// Set while the application processes reports with no user to watch (headless).
        /// </summary>
        public static bool IsProcessingHeadless { get; set; }

        public static IProgressMonitor BeginMonitoredTask(bool canCancel, string format, params object[] args)
        {
            return new TraceProgressMonitor(string.Format(CultureInfo.CurrentCulture, format ?? string.Empty, args ?? new object[0]));
        }

        public static IProgressMonitor BeginMonitoredUiTask(bool canCancel, string format, params object[] args)
        {
            return BeginMonitoredTask(canCancel, format, args);
        }

        private class TraceProgressMonitor : BaseDisposable, IProgressMonitor
        {
            private readonly string _task;

            public TraceProgressMonitor(string task)
            {
                _task = task;
                Trace.WriteLine(task);
            }

            public void UpdateProgress(string progress)
            {
                Trace.WriteLine(_task + ": " + progress);
            }
        }
    }
}
