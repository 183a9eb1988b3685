/*
 * Envelope that carries raw payload bytes between parties, with sender and recipient names and a
 * type id.
 */
using LormeNix.IntegrationMessaging.Messages;
using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	public class IntegrationMessage : IIntegrationMessage
	{
		#region Properties

		public Guid Id { get; set; }

		public String SenderName { get; set; }

		public String RecipientName { get; set; }

		/// <summary>
		/// PayloadParser uses this id to pick the function that decodes Data, and returns null for
		/// an unmapped id.
		/// </summary>
		public Guid MessageTypeId { get; set; }

		public Byte[] Data { get; set; }

		#endregion

		#region Constructor
		public IntegrationMessage()
		{ }

		#endregion
	}
}
