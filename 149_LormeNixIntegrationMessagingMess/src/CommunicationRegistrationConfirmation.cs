using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message sent out by Suite Connect to confirm the registration of a Queue
	/// </summary>
	public class CommunicationRegistrationConfirmation : IPayloadData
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
		/// Have the Queue Destinations been confirmed.
		/// </summary>
		public bool Confirmed { get; set; }

		/// <summary>
		/// Queue Application Type Id that the system is confirming
		/// </summary>
		public Guid ApplicationTypeId { get; set; }

		#endregion
	}
}
