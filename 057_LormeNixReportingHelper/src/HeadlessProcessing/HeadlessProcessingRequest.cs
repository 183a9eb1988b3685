using System;
using System.Collections.Generic;

using LormeNix.Reporting.BusinessEntities.Output;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.Helper.HeadlessProcessing
{
	/// <summary>
	/// Encapsulates the parameters used in generation of a headless processing request.
	/// </summary>
	public class HeadlessProcessingRequest
	{
		Guid _requestId;
		string _schemeName;
		DataContextPart _primaryContext;
		IEnumerable<DataContextPart> _secondaryContext;
		HeadlessProcessingStatus _processingStatus;
		string _errorMessage;

		/// <summary>
		/// Initializes the headless processing request
		/// </summary>
		/// <param name="schemeName">The scheme name to print</param>
		/// <param name="primaryContext">The primary context</param>
		/// <param name="secondaryContext">Any secondary contexts</param>
		public HeadlessProcessingRequest(string schemeName, DataContextPart primaryContext, IEnumerable<DataContextPart> secondaryContext)
		{
			// A new Guid for each instance keeps HeadlessProcessingHelper's dictionary keys
			// unique.
			_requestId = Guid.NewGuid();
			_schemeName = schemeName;
			_primaryContext = primaryContext;
			_secondaryContext = secondaryContext;
			// Every request starts out Queued. Its status then changes through
			// HeadlessProcessingHelper and the queue, not by itself.
			_processingStatus = HeadlessProcessingStatus.Queued;
		}

		/// <summary>
		/// A unique identifier for the request
		/// </summary>
		public Guid RequestId
		{
			get { return _requestId; }
		}

		/// <summary>
		/// The scheme name to process
		/// </summary>
		public string SchemeName
		{
			get { return _schemeName; }
		}

		/// <summary>
		/// The primary context for processing
		/// </summary>
		public DataContextPart PrimaryContext
		{
			get { return _primaryContext; }
		}

		/// <summary>
		/// Any secondary contexts for processing
		/// </summary>
		public IEnumerable<DataContextPart> SecondaryContext
		{
			get { return _secondaryContext; }
		}

		/// <summary>
		/// The status of the processing (NotRecognised, Queued, Submitting, SubmitFail, Submitted, Processing, ProcesingFailed, Completed
		/// </summary>
		public HeadlessProcessingStatus ProcessingStatus
		{
			get
			{
				return _processingStatus;
			}
			set
			{
				_processingStatus = value;
			}
		}

		/// <summary>
		/// The error message (in the event of a submit or process failure)
		/// </summary>
		public string ErrorMessage
		{
			get
			{
				return _errorMessage;
			}
			set
			{
				// A message may hold several lines: accumulated warnings or failure texts, one per
				// line.
				_errorMessage = value;
			}
		}
	}
}
