using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Reporting.ReportEngine.DataContext;

namespace LormeNix.Reporting.Services.PageProcessingService.Processing
{
	/// <summary>
	/// Provides a common base class for all events raised by the <see cref="PageProcessingBC"/> class.
	/// </summary>
	public class BaseDeliveryEventArgs : EventArgs
	{
		/// <summary>
		/// All three values are fixed at construction and exposed read-only.
		/// </summary>
		private DeliveryState _state;
		private Guid _jobId;
		private Guid _outputSchemeId;

		/// <summary>
		/// The state of the event that was being raised.
		/// </summary>
		public DeliveryState State { get { return _state; } }

		/// <summary>
		/// The ID of the job associated with the event.
		/// </summary>
		public Guid JobId { get { return _jobId; } }

		/// <summary>
		/// The ID of the output scheme associated with the event.
		/// </summary>
		public Guid OutputSchemeId { get { return _outputSchemeId; } }

		/// <summary>
		/// Create a base class instance for event arguments.
		/// </summary>
		/// <param name="state">The event state being notified.</param>
		/// <param name="jobId">The job ID associated with the event notification.</param>
		/// <param name="schemeId">The ID of the output scheme associated with the event notification.</param>
		protected BaseDeliveryEventArgs(DeliveryState state, Guid jobId, Guid schemeId)
		{
			_state = state;
			_jobId = jobId;
			_outputSchemeId = schemeId;
		}

		/// <summary>
		/// Because an output execution failure can leave the selection state empty or undefined we need
		/// to create a fall-back empty instance if required.
		/// </summary>
		/// <param name="context">The value cached from the render instruction.</param>
		/// <returns>A valid <see cref="DataContextPart"/> instance.</returns>
		protected static IList<DataContextPart> GetSafeContextSelection(IEnumerable<DataContextPart> context)
		{
			// ToArray takes a snapshot, so later changes to the source sequence are not seen. A
			// null context yields one shared zero-length array, which nothing can be written into.
			return context != null ? context.ToArray() : _emptyContext;
		}

		/// <summary>
		/// The instance of the empty array we can use when not context was defined.
		/// </summary>
		private static readonly DataContextPart[] _emptyContext = new DataContextPart[0];
	}
}
