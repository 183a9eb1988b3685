using System;
using System.Collections.Generic;
using LormeNix.Reporting.Services.PageProcessingService.Processing;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Event arguments for all error events.
    /// </summary>
	public class ErrorLogEventArgs : BaseDeliveryEventArgs
	{
		/// <summary>
		/// Each item pairs a severity (Item1) with its message (Item2).
		/// </summary>
		private List<Tuple<int, string>> _errorItems;
		private int _maxSeverity;
		private string _origin;

        /// <summary>
        /// The list of error items that are logged.
        /// </summary>
        public List<Tuple<int, string>> ErrorItems { get { return _errorItems; } }
        
        /// <summary>
        /// The list of error strings (provided for backwards-compatability).
        /// </summary>
        public List<string> ErrorStrings
        {
            // A new list is built on every read, so changes made to the returned list do not
            // affect ErrorItems.
            get
            {
                List<string> strings = new List<string>();
                foreach (var entry in ErrorItems)
                {
                    strings.Add(entry.Item2);
                }
                return strings;
            }
        }

        /// <summary>
        /// The maximum severity that we have found.
        /// </summary>
        public int MaxSeverity { get { return _maxSeverity; } }

        /// <summary>
        /// The origin of the exception that was logged.
        /// </summary>
        public string Origin { get { return _origin; } }

        /// <summary>
        /// Create an instance of the <see cref="ErrorLogEventArgs"/> class.
        /// </summary>
        /// <param name="state">The <see cref="DeliveryState"/> that triggered the event.</param>
        /// <param name="jobId">The ID of the job being processed.</param>
        /// <param name="schemeId">The ID of the output scheme being processed.</param>
        /// <param name="severity">The error severity.</param>
        /// <param name="error">The error that was logged.</param>
		/// <param name="origin">The origin of the error being logged.</param>
		public ErrorLogEventArgs(DeliveryState state, Guid jobId, Guid schemeId, int severity, string error, string origin)
            : base(state, jobId, schemeId)
		{
			_errorItems = new List<Tuple<int, string>>();
			_errorItems.Add(new Tuple<int, string>(severity, error));
			_maxSeverity = severity;
			_origin = origin;
		}

        /// <summary>
        /// Create an instance of the <see cref="ErrorLogEventArgs"/> class.
        /// </summary>
        /// <param name="state">The <see cref="DeliveryState"/> that triggered the event.</param>
        /// <param name="jobId">The ID of the job being processed.</param>
        /// <param name="schemeId">The ID of the output scheme being processed.</param>
        /// <param name="errorItems">The list of errors that were logged.</param>
		/// <param name="origin">The origin of the errors being logged.</param>
		public ErrorLogEventArgs(DeliveryState state, Guid jobId, Guid schemeId, List<Tuple<int, string>> errorItems, string origin)
            : base(state, jobId, schemeId)
		{
			// The list is stored by reference, and MaxSeverity is computed only here. Items added
			// later are not reflected in it.
			_errorItems = errorItems;
			// Starting at -1 means an empty list gives MaxSeverity -1. A null list throws when it
			// is enumerated. For example, severities 2, 5 and 3 give 5.
			_maxSeverity = -1;
			foreach (var item in errorItems)
			{
				_maxSeverity = Math.Max(_maxSeverity, item.Item1);
			}
			_origin = origin;
		}
	}
}
