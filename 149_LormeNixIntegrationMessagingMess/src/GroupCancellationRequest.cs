/*
 * Payload listing group ids to cancel, with a message text and an additional response queue.
 */
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	public class GroupCancellationRequest : IPayloadData
	{
		public List<long> GroupIds { get; set; }
		public string Message { get; set; }
		public string AdditionalResponseQueue { get; set; }
	}
}
