using System;
using LormeNix.Reporting.Services.PageProcessingService.Processing;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
    /// <summary>
    /// Event arguments for all non-error delivery events.
    /// </summary>
	public class DeliveryEventArgs : BaseDeliveryEventArgs
	{
		/// <summary>
		/// Only the non-error events carry the scheme name. It is stored exactly as passed in,
		/// including null.
		/// </summary>
		private string _schemeName;

        /// <summary>
        /// The name of the output scheme that is currently being processed.
        /// </summary>
        public string SchemeName { get { return _schemeName; } }

        /// <summary>
        /// Create an instance of the <see cref="DeliveryEventArgs"/> class.
        /// </summary>
        /// <param name="state">The <see cref="DeliveryState"/> that triggered the event.</param>
        /// <param name="jobId">The ID of the job being processed.</param>
        /// <param name="schemeId">The ID of the output scheme being processed.</param>
        /// <param name="schemeName">The name of the ouput scheme being processed.</param>
        public DeliveryEventArgs(DeliveryState state, Guid jobId, Guid schemeId, string schemeName)
            : base(state, jobId, schemeId)
		{
			_schemeName = schemeName;
		}
    }
}
