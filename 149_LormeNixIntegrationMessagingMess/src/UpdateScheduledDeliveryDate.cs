using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message to request update to Scheduled Delivery Date(s)
	/// </summary>
	public class UpdateScheduledDeliveryDate : IPayloadData
	{
		/// <summary>
		/// Collection of dates
		/// </summary>
		public List<DateUpdateData> Dates { get; set; }
	}
}
