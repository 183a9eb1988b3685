using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Details of a Queue Registration
	/// </summary>
	public class CommunicationRegistrationInfo : IPayloadData
	{
		#region Properties

		/// <summary>
		/// Queue Owner.
		/// </summary>
		public string QueueOwner { get; set; }

		/// <summary>
		/// Queue Name.
		/// </summary>
		public string Queue { get; set; }

		/// <summary>
		/// Queue Application Type Id
		/// </summary>
		public Guid ApplicationTypeId { get; set; }

		#endregion
	}
}
