using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	// Summary:
	//     Notifies 3rd party of Milestone data for Production Group(s)
	public class GroupMilestonesNotification : IPayloadData
	{
		// Summary:
		//     Collection of group milestones
		public List<GroupMilestone> Milestones { get; set; }
	}
}
