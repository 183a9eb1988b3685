namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    using System;

    /// <summary>
    /// Defines a message and state of an entry to be formated and logged.
    /// </summary>
    public class InstrumentationLogEventArgs : BaseDeliveryEventArgs
    {
        /// <summary>
        /// Specifies if this has been invoked at the starting of a report
        /// process in order to begin recording this delivery result.
        /// </summary>
        private bool _startTimedEvent;

        /// <summary>
        /// Specifies if this has been invoked at the end of a report
        /// process in order to generate the timed result that has been recorded.
        /// </summary>
        private bool _endTimedEvent;

        /// <summary>
        /// The message to be recorded if this is a report processing step.
        /// </summary>
        private string _messageToLog;

        /// <summary>
        /// Gets the message to be logged.
        /// </summary>
        public string MessageToLog
        {
            // May be null when the entry only marks the start or end of a timed event.
            get { return this._messageToLog; }
        }

        /// <summary>
        /// Gets a value indicating if this has been invoked at the 
        /// starting of a process in order to begin recording this result.
        /// </summary>
        public bool StartTimedEvent
        {
            get { return this._startTimedEvent; }
        }

        /// <summary>
        /// Gets a value indicating if this has been invoked at the 
        /// end of a process in order to generate the timed result that has been recorded.
        /// </summary>
        public bool EndTimedEvent
        {
            get { return this._endTimedEvent; }
        }

        /// <summary>
        /// Initializes a new instance of the InstrumentationLogEventArgs class.
        /// </summary>
        /// <param name="state">The state of the delivery.</param>
        /// <param name="jobId">The unique id of the current job.</param>
        /// <param name="schemeId">The unique id of the current scheme.</param>
        /// <param name="isStart">Indicates if this is a start time step.</param>
        /// <param name="isEnd">Indicates if this is an end time step.</param>
        /// <param name="message">The message to be recorded.</param>
        public InstrumentationLogEventArgs(DeliveryState state, Guid jobId, Guid schemeId, bool isStart, bool isEnd, string message)
            :
            base(state, jobId, schemeId)
        {
            // Both flags are stored as given; nothing stops a caller from setting start and end
            // together.
            this._messageToLog = message;
            this._startTimedEvent = isStart;
            this._endTimedEvent = isEnd;
        }
    }
}
