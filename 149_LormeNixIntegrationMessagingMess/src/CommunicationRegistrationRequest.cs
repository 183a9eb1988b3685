using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message sent by Suite Connect to confirm the identity of a Queue
	/// </summary>
	public class CommunicationRegistrationRequest : IPayloadData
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
		/// Full version of Application Type ID
		/// </summary>
		public Guid ApplicationTypeId { get; set; }

		#endregion
	}
}
