using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message Production sends to Suite containing the requested Scheduled Delivery Date(s)
	/// </summary>
	public class MBAProductionScheduledDeliveryDateResponse : IPayloadData
	{
		/// <summary>
		/// Collection of dates
		/// </summary>
		public List<MBADateData> Dates { get; set; }
	}
}
