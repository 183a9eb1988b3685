using System;

namespace Daldaren.Exceptions
{
    /// <summary>
    /// The users response to a custom exception.
    /// The result will define if the Incident Report Dialog will be shown,
    /// if the application should close, or if the exception should be logged to the suite log file.
    /// </summary>
    public class ExceptionRecoveryResult
    {
        #region -------------------------------- Initialization & Configuration --------------------------------

        /// <summary>
        /// A new instance on each access, so callers may change it freely; it closes the
        /// application, shows the report and logs.
        /// </summary>
        public static ExceptionRecoveryResult Default => new ExceptionRecoveryResult(true, true, true);

        #endregion


        #region -------------------------------- Properties --------------------------------

        /// <summary>
        /// When this is true it indicates the application should be shut down.
        /// </summary>
        public bool CloseApplication { get; set; }

        /// <summary>
        /// When this is true it indicates the Incident Report Dialog should be shown to the user.
        /// </summary>
        public bool ShowIncidentReport { get; set; }

        /// <summary>
        /// Sets the text of the Incident Report Dialog send button.
        /// </summary>
        public string IRSendButtonText { get; set; }

        /// <summary>
        /// When this is true it indicates the exception information should be logged to the suite log and emailed.
        /// </summary>
        public bool WriteToSuiteLog { get; set; }

        /// <summary>
        /// An Action that can be passed to provide an avenue to attempt recovery from the exception.
        /// </summary>
        public Action RecoveryAction { get; set; }

        #endregion


        #region -------------------------------- Constructors --------------------------------

        /// <summary>
        /// IRSendButtonText and RecoveryAction stay null unless they are set after construction.
        /// </summary>
        public ExceptionRecoveryResult(bool closeApp, bool showIncidentReport, bool writeToSuiteLog)
        {
            CloseApplication = closeApp;
            ShowIncidentReport = showIncidentReport;
            WriteToSuiteLog = writeToSuiteLog;
        }


        #endregion
    }
}
