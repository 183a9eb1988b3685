/*
 * A base for progress workers that drive the DatabaseBuilderAPI. The constructor subscribes to the
 * API's log, progress and exception events. Log lines are buffered and flushed to the log or
 * console whenever progress changes and when the run ends. Each progress event also supplies the
 * sub-text shown next to the percentage. The state is reset in OnBeforeProgress, which also points
 * the API at the scripts directory for each run.
 */
using System;
using System.Text;
using LormeNix.DatabaseBuilderAPI;
using LormeNix.Foundation.Core.Logging;
using LormeNix.DataManager.Commands;
using DataManagerResources = LormeNix.DataManager.Properties.Resources;

namespace LormeNix.DataManager
{
    public abstract class DatabaseBuilderProgressWorker : DatabaseProgressWorker
    {
        private string _progressSubText;
        /// <summary>
        /// Holds the API messages received since the last flush; OutputLog empties it after each
        /// write.
        /// </summary>
        private readonly StringBuilder _logMessages = new StringBuilder();
        private readonly DatabaseBuilderAPI.DatabaseBuilderAPI _databaseBuilderAPI = new DatabaseBuilderAPI.DatabaseBuilderAPI();
        private bool _isSuccess;

        protected DatabaseBuilderProgressWorker(string progressTitle, string progressTextFormat, TelemetryHelper.DatabaseActionType databaseActionType, int numProgressCycles = 1) : base(progressTitle, progressTextFormat, databaseActionType, numProgressCycles)
        { 
            _databaseBuilderAPI.MessageLogged += AppendLogMessage;
            _databaseBuilderAPI.ProcessUpdated += UpdateProgress;
            _databaseBuilderAPI.ExceptionRaised += RaiseException;
        }

        /// <summary>
        /// Reads true only when the subclass set success and the base result is also true. Setting
        /// it changes only the local success flag.
        /// </summary>
        public override bool Result
        {
            get
            {
                return _isSuccess && base.Result;
            }
            set
            {
                _isSuccess = value;
            }
        }

        internal DatabaseBuilderAPI.DatabaseBuilderAPI DBBuilderAPI { get { return _databaseBuilderAPI; } }

        protected override void OnBeforeProgress()
        {
            base.OnBeforeProgress();
            // Clearing these before each run keeps a reused worker from reporting the previous
            // run's success, messages or sub-text.
            _isSuccess = false;
            _logMessages.Clear();
            _progressSubText = null;
            _databaseBuilderAPI.ScriptsDirectory = App.DatascriptsDirectory;
        }

        protected override void OnAfterProgress()
        {
            base.OnAfterProgress();
            OutputLog();
        }

        protected override string GetProgressText(int percentComplete)
        {
            // ProgressTextFormat gets the percentage as {0} and the latest sub-text as {1}; the
            // sub-text is null until the first progress event arrives.
            return string.Format(ProgressTextFormat, percentComplete, _progressSubText);
        }

        internal void AppendLogMessage(string message)
        {
            _logMessages.AppendLine(message);
        }

        private void AppendLogMessage(object sender, EventArgs<string> args)
        {
            AppendLogMessage(args.Value);
        }

        private void UpdateProgress(object sender, LormeNix.DatabaseBuilderAPI.ProgressEventArgs args)
        {
            // Messages logged before this step are flushed first. The new step's text then starts
            // the next batch and is shown in the progress text for the percentage reported here.
            OutputLog();
            _progressSubText = args.ProgressText;
            AppendLogMessage(_progressSubText);
            ReportProgress(args.PercentComplete);
        } 

        private void RaiseException(object sender, System.UnhandledExceptionEventArgs args)
        {
            // Stores the reported exception on the worker; a non-Exception object is stored as
            // null.
            Exception = args.ExceptionObject as Exception;
        }

        private void OutputLog()
        {
            string messages = _logMessages.ToString();
            // An empty buffer writes nothing, but it is cleared either way.
            if (!string.IsNullOrEmpty(messages))
            {
                ConsoleUtils.WriteToLogOrConsole(messages, LogLevel.Info);
            }
            _logMessages.Clear();
        }
    }
}
