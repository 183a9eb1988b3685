/*
 * Payload reporting on a group cancellation: the group ids, a message and whether it completed.
 */
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	public class GroupCancellationResponse : IPayloadData
	{
		public List<long> GroupIds { get; set; }
		public string Message { get; set; }
		public bool CancellationCompleted { get; set; }
	}
}
