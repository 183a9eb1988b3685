using System;

namespace LormeNix.Reporting.ReportEngine.DataProvider {
    /// <summary>
    /// Error, CriticalError and FatalError are built as offsets from Warning, giving 4, 8 and 12.
    /// This leaves gaps between levels, and changing Warning shifts all three.
    /// </summary>
    public enum ReportLogSeverity {
        Information=0,
        Warning = 1,
        Error = ReportLogSeverity.Warning + 3,
        /// <summary>
        /// Corresponds to .NETs / ExtJS (versions 3.x and 4.x) equivalent "Critical" severity level.
        /// </summary>
        CriticalError = ReportLogSeverity.Warning + 7,
        /// <summary>
        /// FatalError is Warning + 11 = 12, the highest severity.
        /// </summary>
        FatalError = ReportLogSeverity.Warning + 11,
    }

    public interface IReportLoggingService {
        /// <summary>
        /// Sends the severity/message pair to the MTPSE RTF output stream as a red valued message.
        /// </summary>
        /// <param name="severity">Information, Warning, Error, or Critical.</param>
        /// <param name="message">The varible UTF8 message text to be recorded.</param>
        void AddToReportLog(ReportLogSeverity severity, String message);

        /// <summary>
        /// Will return true if an interface has been provided for handling the creation of a timer.  They
        /// thus act as a defverable and do not otherwise produce any result in the class that defines but
        /// does not implement the interface in their associated owner.
        /// </summary>
        bool IsInstrumentationEnabled { get; }
        /// <summary>
        /// Allows the user of this interface to create a disposable timer for time test instances and their
        /// surrounding scopes.  This will hold the dispsoalbe instance for the duration of the scope thus ensuring
        /// the timer is disposed of correctly.  In any case, being disposable, the timer is handled as recorded,
        /// </summary>
        /// <param name="message">Formatted message is recorded by the instrumentation service on claiming it.</param>
        IDisposable CreateInstrumentationTimer (string message);
        /// <summary>
        /// Records a message through the instrumentation service without starting a timer.
        /// </summary>
        void AddIntrumenationMessage (string message);
    }
}
