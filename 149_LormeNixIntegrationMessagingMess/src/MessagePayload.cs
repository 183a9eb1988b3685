using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Object which contains the data for the message
	/// </summary>
	public class MessagePayload : IMessagePayload
	{
		#region Properties

		/// <summary>
		/// Unique Id of the type of message, should be the same for all identical parties
		/// </summary>
		public Guid MessageTypeId { get; set; }

		/// <summary>
		/// the data included with the object as a byte array
		/// </summary>
		public byte[] Data { get; set; }
		#endregion 
	}
}
