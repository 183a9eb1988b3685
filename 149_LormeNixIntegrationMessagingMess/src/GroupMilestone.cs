using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	// Summary:
	//     Represents the milestone data of a group
	public class GroupMilestone
	{
		// Summary:
		//     Id of group that has the modified date
		public long GroupId { get; set; }
		//
		// Summary:
		//     Date of when item was modified
		public DateTime DateModified { get; set; }
		//
		// Summary:
		//     Modification type of the change
		public Guid ModificationTypeId { get; set; }
		//
		// Summary:
		//     Reference that was stored with the group
		public string MBADataField { get; set; } = string.Empty;
		//
		// Summary:
		//     Job number that was stored with the group
		public string MBAJobNumber { get; set; } = string.Empty;
	}
}
