using System;
using System.Collections.Generic;
using System.Printing;

using LormeNix.Infrastructure.ManagerBC;
using LormeNix.Foundation.Utilities.ENSFilter;
using LormeNix.Reporting.SystemHelper;
using LormeNix.Reporting.BusinessManagers;
using LormeNix.Reporting.BusinessManagers.Helpers;
using LormeNix.Reporting.BusinessManagers.Output;
using LormeNix.Reporting.BusinessManagers.Printing;
using LormeNix.Reporting.BusinessManagers.Services;
using LormeNix.Reporting.BusinessEntities;
using LormeNix.Reporting.BusinessEntities.DataCollation;
using LormeNix.Reporting.BusinessEntities.Filtering;
using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.BusinessEntities.Serialization;
using LormeNix.Reporting.BusinessExceptions.DataCollation;
using LormeNix.Reporting.BusinessLogic.Printing;
using LormeNix.Reporting.BusinessLogic.Printing.LormeNixLabelPrinter;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.Resources;
using LormeNix.Reporting.Helper.DataCollation;
using LormeNix.Reporting.Helper.Document;
using LormeNix.Reporting.Helper.Filtering;
using LormeNix.Reporting.Helper.OutputContext;
using LormeNix.Reporting.Helper.Output;
using LormeNix.Reporting.Helper.Services;
namespace LormeNix.Reporting.Helper.HeadlessProcessing
{
	/// <summary>
	/// Helper class that controls headless processing state.
	/// </summary>
	public static class HeadlessProcessingHelper
	{
		/// <summary>
		/// Shared static state; the queue worker thread and the delivery service's status events
		/// both read and write it, so access to _processingRequests is locked on the dictionary.
		/// </summary>
		static bool _isHeadless;
		/// <summary>
		/// Keyed by RequestId. Requests stay here after they finish, so status can still be
		/// queried, until FlushFinishedRequests removes them.
		/// </summary>
		static Dictionary<Guid, HeadlessProcessingRequest> _processingRequests;
		/// <summary>
		/// Every Set/Fail/Add method below acts on the request with this id. If the id is not in
		/// the dictionary, those calls do nothing.
		/// </summary>
		static Guid _currentRequestId;

		static HeadlessProcessingHelper()
		{
			_processingRequests = new Dictionary<Guid, HeadlessProcessingRequest>();
		}

		/// <summary>
		///  Raised whenever the headless state is enabled or disabled.
		/// </summary>
		public static event HeadlessStateChangedEventHandler HeadlessStateChanged;

		/// <summary>
		/// Indicates whether the app is currently processing headless.
		/// </summary>
		public static bool IsProcessingHeadless
		{
			get { return _isHeadless; }
		}

		/// <summary>
		/// The unique Id of the request currently being processed
		/// </summary>
		public static Guid CurrentRequestId
		{
			get
			{
				return _currentRequestId;
			}
			set
			{
				_currentRequestId = value;
			}
		}

		/// <summary>
		/// Puts the app in headless state.
		/// </summary>
		public static void EnableHeadlessProcessing()
		{
			_isHeadless = true;
			// ProgressHelper is kept in step before subscribers are notified, so handlers see a
			// consistent state.
			ProgressHelper.IsProcessingHeadless = true;
			if (HeadlessStateChanged != null)
			{
				HeadlessStateChanged(null, new HeadlessStateChangedEventArgs(_isHeadless));
			}
		}

		/// <summary>
		/// Returns the app to non-headless state.
		/// </summary>
		public static void DisableHeadlessProcessing()
		{
			_isHeadless = false;
			ProgressHelper.IsProcessingHeadless = false;
			if (HeadlessStateChanged != null)
			{
				HeadlessStateChanged(null, new HeadlessStateChangedEventArgs(_isHeadless));
			}
		}

		/// <summary>
		/// Adds a new headless processing request
		/// </summary>
		/// <param name="request">The request to add</param>
		public static void AddRequest(HeadlessProcessingRequest request)
		{
			// Dictionary.Add throws on a duplicate RequestId. Each request gets a fresh Guid, so
			// this only happens if the same request is added twice.
			lock (_processingRequests)
			_processingRequests.Add(request.RequestId, request);
		}

		/// <summary>
		/// Gets the processing status and the error message of the specified request
		/// </summary>
		/// <param name="requestId">The unique Id of the request</param>
		/// <param name="errorMessage">The error message (if any)</param>
		/// <returns></returns>
		public static HeadlessProcessingStatus GetRequestStatus(Guid requestId, out string errorMessage)
		{
			HeadlessProcessingRequest request;
			lock (_processingRequests)
			if (_processingRequests.TryGetValue(requestId, out request))
			{
				errorMessage = request.ErrorMessage;
				return request.ProcessingStatus;
			}
			else
			{
				// Unknown ids, including ones already flushed, report NotRecognised rather than
				// throwing.
				errorMessage = ReportingResourceHelper.GetResourceString("HeadlessProcessingHelper_UnrecognisedRequestError");
				return HeadlessProcessingStatus.NotRecognised;
			}
		}

		/// <summary>
		/// Cleans requests from the processing list that are either completed, or submission failed.
		/// </summary>
		/// <returns>True if no requests remain in the processing list</returns>
		public static bool FlushFinishedRequests()
		{
			// Ids are collected first because removing entries while enumerating Values would
			// invalidate the enumerator.
			lock (_processingRequests)
			{
				List<Guid> requestsToFlush = new List<Guid>();
				foreach (HeadlessProcessingRequest request in _processingRequests.Values)
				{
					// Only terminal states are flushed. Queued, Submitting, Submitted and Processing
					// requests are kept.
					if (request.ProcessingStatus == HeadlessProcessingStatus.Completed ||
						request.ProcessingStatus == HeadlessProcessingStatus.CompletedWithWarnings ||
						request.ProcessingStatus == HeadlessProcessingStatus.ProcessingFailed ||
						request.ProcessingStatus == HeadlessProcessingStatus.SubmitFailed)
					{
						requestsToFlush.Add(request.RequestId);
					}
				}

				foreach (Guid requestId in requestsToFlush)
				{
					_processingRequests.Remove(requestId);
				}

				// Return true if there are no requests still being processed.
				return (_processingRequests.Count == 0);
			}
		}

		/// <summary>
		/// Marks the request as submitted.
		/// </summary>
		public static void SetSubmitCompleted()
		{
			HeadlessProcessingRequest request;
			lock (_processingRequests)
			if (_processingRequests.TryGetValue(_currentRequestId, out request))
			{
				request.ProcessingStatus = HeadlessProcessingStatus.Submitted;
			}
		}

		/// <summary>
		/// Marks the request as not submitted and sets and error message
		/// </summary>
		/// <param name="errorMessageKey">The resource string key for the error mesage.</param>
		public static void FailSubmission(String errorMessageKey)
		{
			HeadlessProcessingRequest request;
			lock (_processingRequests)
			if (_processingRequests.TryGetValue(_currentRequestId, out request))
			{
				// The message combines the scheme name with the looked-up reason text.
				request.ErrorMessage = string.Format(ReportingResourceHelper.GetResourceString("HeadlessProcessingHelper_SchemeFailedErrorFormat"),
					request.SchemeName, ReportingResourceHelper.GetResourceString(errorMessageKey));
				request.ProcessingStatus = HeadlessProcessingStatus.SubmitFailed;
				// Throwing here stops ProcessSchemeHeadless at the point of failure. If no current
				// request is found, nothing is thrown and the caller carries on.
				throw new HeadlessProcessingException(request.ErrorMessage);
			}
		}

		/// <summary>
		/// Marks the request as being processed.
		/// </summary>
		public static void SetProcessingStarted()
		{
			HeadlessProcessingRequest request;
			lock (_processingRequests)
			if (_processingRequests.TryGetValue(_currentRequestId, out request))
			{
				request.ProcessingStatus = HeadlessProcessingStatus.Processing;
				// This clears any earlier message, so warnings from the previous state do not leak
				// into the completion result.
				request.ErrorMessage = String.Empty;
			}
		}

		/// <summary>
		/// Handles and Post Processing warnings that occur during headless processing.  This will cause 
		/// the request to move to a completed with warnings state if it ends in a successful status
		/// </summary>
		/// <param name="warningMessage"></param>
		public static void AddProcessingWarning(string warningMessage)
		{
			HeadlessProcessingRequest request;
			lock (_processingRequests)
			if (_processingRequests.TryGetValue(_currentRequestId, out request))
			{
				// Warnings accumulate one per line. The first warning replaces an empty or
				// whitespace-only message.
				if (String.IsNullOrWhiteSpace(request.ErrorMessage))
				{
					request.ErrorMessage = warningMessage;
				}
				else
				{
					request.ErrorMessage = request.ErrorMessage + Environment.NewLine + warningMessage;
				}

				// Only an already Completed request is downgraded. In other states the text is
				// stored, and SetProcessingCompleted later turns it into CompletedWithWarnings.
				if (request.ProcessingStatus == HeadlessProcessingStatus.Completed)
				{
					request.ProcessingStatus = HeadlessProcessingStatus.CompletedWithWarnings;
				}
			}
		}

		/// <summary>
		/// Marks the request as successfully processed.
		/// </summary>
		public static void SetProcessingCompleted()
		{
			HeadlessProcessingRequest request;
			lock (_processingRequests)
			if (_processingRequests.TryGetValue(_currentRequestId, out request))
			{
				// A message left by AddProcessingWarning before delivery finished makes the result
				// CompletedWithWarnings.
				if (String.IsNullOrWhiteSpace(request.ErrorMessage))
				{
					request.ProcessingStatus = HeadlessProcessingStatus.Completed;
				}
				else
				{
					request.ProcessingStatus = HeadlessProcessingStatus.CompletedWithWarnings;
				}
			}
		}

		/// <summary>
		/// Marks the request as failed during processing and sets an error message
		/// </summary>
		/// <param name="errorMessage">The error message to show.</param>
		public static void SetProcessingFailed(string errorMessage)
		{
			HeadlessProcessingRequest request;
			lock (_processingRequests)
			if (_processingRequests.TryGetValue(_currentRequestId, out request))
			{
				request.ProcessingStatus = HeadlessProcessingStatus.ProcessingFailed;
				request.ErrorMessage = errorMessage;
			}
		}

		/// <summary>
		/// Moves the current processing request to whatever the relevant failed state is.  If 
		/// the current state is already a failed state then it just adds the error message to the current
		/// error message.
		/// </summary>
		/// <param name="errorMessage">The error message to add</param>
		public static void MoveToFailedState(string errorMessage)
		{
			HeadlessProcessingRequest request;
			lock (_processingRequests)
			if (_processingRequests.TryGetValue(_currentRequestId, out request))
			{
				switch (request.ProcessingStatus)
				{
					case HeadlessProcessingStatus.SubmitFailed:
					case HeadlessProcessingStatus.ProcessingFailed:
					{
						// An identical repeated message is not appended twice. A different one is
						// added on a new line.
						if (request.ErrorMessage != errorMessage)
						{
							request.ErrorMessage = string.Format("{0}{1}{2}", request.ErrorMessage, Environment.NewLine, errorMessage);
						}

						// The return skips the overwrite at the end, so the accumulated message is
						// kept.
						return;
					}
					case HeadlessProcessingStatus.Submitting:
					{
						request.ProcessingStatus = HeadlessProcessingStatus.SubmitFailed;
						break;
					}
					case HeadlessProcessingStatus.Processing:
					{
						request.ProcessingStatus = HeadlessProcessingStatus.ProcessingFailed;
						break;
					}
					// Any other state, such as Queued or Submitted, is treated as a processing
					// failure.
					default:
					{
						request.ProcessingStatus = HeadlessProcessingStatus.ProcessingFailed;
						break;
					}
				}

				request.ErrorMessage = errorMessage;
			}
		}

		/// <summary>
		/// Generates a headless processing request if this is a command line initiated process.
		/// </summary>
		/// <param name="scheme"></param>
		public static void GenerateCommandLineRequest(OutputScheme scheme)
		{
			// A request is only created when nothing else is tracked and no id is current. This
			// way an explicitly queued request is never shadowed.
			lock (_processingRequests)
			if (_processingRequests.Count == 0 && CurrentRequestId == Guid.Empty)
			{
				// The app has been started directly with a command line and no 
				// headless processing request exists.
				HeadlessProcessingRequest request = new HeadlessProcessingRequest(scheme.Name, null, null);
				AddRequest(request);
				CurrentRequestId = request.RequestId;
			}
		}
	}
}
