/*
 * Payload sending group milestone records; Milestones starts as an empty list, not null.
 */
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	public class ProductionMBAJobMilestonesNotification : IPayloadData
	{
		public List<GroupMilestone> Milestones { get; set; } = new List<GroupMilestone>();
	}
}
