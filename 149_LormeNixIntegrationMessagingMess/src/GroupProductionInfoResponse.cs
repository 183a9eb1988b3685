using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Response message to Production containing the requested <see cref="GroupProductionInfo"/>
	/// </summary>
	public class GroupProductionInfoResponse : IPayloadData
	{
		/// <summary>
		/// Collection of <see cref="GroupProductionInfo"/>
		/// </summary>
		public List<GroupProductionInfo> GroupProductionInfos { get; set; }
	}
}
