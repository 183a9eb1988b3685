using System;
using System.Collections.Generic;
using LormeNix.Reporting.ReportEngine.Core;
using LormeNix.Reporting.Services.PageProcessingService.Processing;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
	/// <summary>
	/// Event arguments for delivery events that indicate additional attachments are ready for processing.
	/// </summary>
	public class AdditionalAttachmentsDeliveryEventArgs : BaseDeliveryEventArgs
	{
		/// <summary>
		/// All four values are set once in the constructor and exposed read-only. The attachment
		/// list is kept as the caller's reference, so later changes the caller makes to that list
		/// are visible here.
		/// </summary>
		private Guid _impliedOutputReportId;
		private List<string> _additionalAttachments;
		private Page _attachmentPage;
		private bool _isLastPage;

		/// <summary>
		/// Create an instance of the <see cref="AdditionalAttachmentsDeliveryEventArgs"/> class.
		/// </summary>
		/// <param name="state">The <see cref="DeliveryState"/> that triggered the event.</param>
		/// <param name="jobId">The ID of the job being processed.</param>
		/// <param name="schemeId">The ID of the output scheme being processed.</param>
		/// <param name="impliedOutputReportId">The ID of the implied output report.</param>
		/// <param name="additionalAttachments">The list of additional attachments to process.</param>
		/// <param name="attachmentPage">The page objects to be added as additional attachments.</param>
		/// <param name="isLastPage">A value that indicates this is the last page of a link output.</param>
		public AdditionalAttachmentsDeliveryEventArgs(
			DeliveryState state,
			Guid jobId,
			Guid schemeId,
			Guid impliedOutputReportId,
			List<string> additionalAttachments,
			Page attachmentPage,
			bool isLastPage)
			: base(state, jobId, schemeId)
		{
			// The base constructor has already stored the state, job ID and scheme ID by the time
			// these fields are assigned.
			_impliedOutputReportId = impliedOutputReportId;
			_additionalAttachments = additionalAttachments;
			_attachmentPage = attachmentPage;
			_isLastPage = isLastPage;
		}

		/// <summary>
		/// The ID of the implied output report.
		/// </summary>
		public Guid ImpliedOutputReportId { get { return _impliedOutputReportId; } }

		/// <summary>
		/// The page to use when outputting the link attachments.
		/// </summary>
		public Page AttachmentPage { get { return _attachmentPage; } }

		/// <summary>
		/// Whether the currently processed link output is the last one.
		/// </summary>
		public bool IsLastPage { get { return _isLastPage; } }
	}
}
