using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Request for information pertaining to Production Groups
	/// </summary>
	public class GroupProductionInfoRequest : IPayloadData
	{
		/// <summary>
		/// List of IDs referencing Productions Groups that need to be checked
		/// </summary>
		public List<long> GroupIds { get; set; }
	}
}
