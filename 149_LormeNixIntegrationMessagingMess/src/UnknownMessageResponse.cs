using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message for notifying the sender if the intended recipients don't recognise a message
	/// </summary>
	public class UnknownMessageResponse : IPayloadData
	{
		#region Properties

		/// <summary>
		/// Id of the messages that was not recognised
		/// </summary>
		public Guid MessageId { get; set; }

		/// <summary>
		/// MessageTypeId of the unrecognised message
		/// </summary>
		public Guid UnknownMessageTypeId { get; set; }

		#endregion
	}
}
