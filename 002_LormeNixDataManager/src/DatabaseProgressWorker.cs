/*
 * Abstract base for database operations that report progress, pairing a telemetry action type and
 * a progress text format with BaseProgressWorker. A telemetry event is recorded just before
 * progress starts. Percentages arriving from SMO PercentComplete events go to ReportProgress and
 * are shown through the format string.
 */
using System;
using Microsoft.SqlServer.Management.Smo;
using LormeNix.DataManager.Scheduling;
using LormeNix.Foundation.UI.Core;

namespace LormeNix.DataManager
{
    public abstract class DatabaseProgressWorker : BaseProgressWorker<DatabasePropertyInfo>
    {
        private readonly TelemetryHelper.DatabaseActionType _databaseActionType;
        private readonly string _progressTextFormat;

        protected DatabaseProgressWorker(string progressTitle, string progressTextFormat, TelemetryHelper.DatabaseActionType databaseActionType, int numProgressCycles = 1) : base(progressTitle, numProgressCycles)
        {
            _databaseActionType = databaseActionType;
            _progressTextFormat = progressTextFormat ?? throw new ArgumentNullException("progressTextFormat");
        }

        protected string ProgressTextFormat
        {
            get { return _progressTextFormat; }
        }

        protected override void OnBeforeProgress()
        {
            base.OnBeforeProgress();
            TelemetryHelper.TrackDatabaseEvent(_databaseActionType, App.IsCommandLineMode);
        }

        protected override string GetProgressText(int percentComplete)
        {
            // The percentage fills placeholder {0}. For example, a format of "Working {0}%" with
            // 40 gives "Working 40%".
            return string.Format(_progressTextFormat, percentComplete);
        }

        /// <summary>
        /// This signature matches SMO's percent-complete event, so subclasses can subscribe it
        /// directly to an SMO operation.
        /// </summary>
        protected void OnPercentComplete(object sender, PercentCompleteEventArgs e)
        {
            ReportProgress(e.Percent);
        }
    }
}
