using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.TransferCenter.Logic.UI
{
    /// <summary>
    /// Progress report for sending jobs.
    /// </summary>
    internal sealed class SendJobProgressArgs 
    {
        private readonly SendJobState _state;
        private readonly bool _success;

        private readonly JobConfiguration _job;
        /// <summary>
        /// Counts include the job of this report, so the third of five jobs gives JobsSent 3 and
        /// TotalJobs 5.
        /// </summary>
        private readonly int _jobsSent;
        private readonly int _totalJobs;
        private readonly IEnumerable<string> _errors;
        private readonly Exception _exception;

        /// <summary>
        /// Constructor used by the inner Builder class
        /// </summary>
        private SendJobProgressArgs(JobConfiguration job, SendJobState state, bool success, int jobsSent, int totalJobs, 
            IEnumerable<string> errors, Exception exception)
        {
            // Every report must refer to a job, so a missing job fails here rather than when a
            // listener reads it.
            if (job == null)
            {
                throw new ArgumentNullException(nameof(job));
            }

            _job = job;
            _state = state;
            // Success is taken as given; consistency with the errors and exception comes only from
            // the builder's setters.
            _success = success;
            _jobsSent = jobsSent;
            _totalJobs = totalJobs;

            // Errors is never null, so listeners can enumerate it without a check; an exception is
            // kept as given and may be null.
            _errors = errors ?? Enumerable.Empty<string>(); 
            _exception = exception;
        }

        /// <summary>
        /// Gets the state for this progress report
        /// </summary>
        public SendJobState State
        {
            get { return _state; }
        }

        /// <summary>
        /// Gets whether the operation was successful or not
        /// </summary>
        public bool Success
        {
            get { return _success; }
        }

        /// <summary>
        /// Gets the job for this progress report
        /// </summary>
        public JobConfiguration Job
        {
            get { return _job; }
        }

        /// <summary>
        /// Gets the number of jobs send so far, including this one
        /// </summary>
        public int JobsSent
        {
            get { return _jobsSent; }
        }

        /// <summary>
        /// Gets the total number of jobs to be sent by this request
        /// </summary>
        public int TotalJobs
        {
            get { return _totalJobs; }
        }

        /// <summary>
        /// Gets any errors that occurred during the operation
        /// </summary>
        public IEnumerable<string> Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// Gets any execption that occurred during the operation
        /// </summary>
        public Exception Exception
        {
            get { return _exception; }
        }

        /// <summary>
        /// Builder class for creating a <see cref="SendJobProgressArgs"/>
        /// </summary>
        public class Builder
        {
            private Exception _exception;

            /// <summary>
            /// Gets or sets the state for the progress report
            /// </summary>
            public SendJobState State { get; set; }

            /// <summary>
            /// Gets or sets the job for the progress report
            /// </summary>
            public JobConfiguration Job { get; set; }

            /// <summary>
            /// Gets or sets whether the operation was successful or not
            /// </summary>
            public bool Success
            {
                get { return _success; }
                set { _success = value; }
            }
            /// <summary>
            /// Starts true so a report counts as successful unless errors or an exception are set;
            /// setting Success to true later does not clear them.
            /// </summary>
            private bool _success = true;

            /// <summary>
            /// Gets or sets any errors that occurred during the operation
            /// </summary>
            public IEnumerable<string> Errors
            {
                get { return _errors; }
                set
                {
                    // A null assignment is stored as an empty sequence, so Errors never returns
                    // null from the builder.
                    _errors = value ?? Enumerable.Empty<string>(); 

                    // having at least one error means operation is not successful
                    if (_errors.Any())
                    {
                        _success = false;
                    }
                }
            }
            private IEnumerable<string> _errors = Enumerable.Empty<string>();

            /// <summary>
            /// Gets or sets any execption that occurred during the operation
            /// </summary>
            public Exception Exception
            {
                get { return _exception; }
                set
                {
                    _exception = value; 
                    
                    // having an exception means operation is not successful
                    if(_exception != null)
                    {
                        _success = false;
                    }
                }
            }

            /// <summary>
            /// Gets or sets the number of jobs sent so far, including this one
            /// </summary>
            public int JobsSent { get; set; }

            /// <summary>
            /// Gets or sets the total number of jobs to be sent by this request
            /// </summary>
            public int TotalJobs { get; set; }

            ///<summary>
            /// Builds a new <see cref="SendJobProgressArgs"/> from this instance
            /// </summary>
            public SendJobProgressArgs Build()
            {
                // Job must be set before building, or the constructor throws
                // ArgumentNullException. JobsSent and TotalJobs are passed unchecked, so nothing
                // keeps JobsSent within TotalJobs.
                return new SendJobProgressArgs(
                    Job,
                    State,
                    Success,
                    JobsSent,
                    TotalJobs,
                    Errors,
                    Exception);
            }
        }
    }
}
