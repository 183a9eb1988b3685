using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message to request update to Requested Delivery Date(s)
	/// </summary>
	public class UpdateRequestedDeliveryDate : IPayloadData
	{
		/// <summary>
		/// Collection of dates
		/// </summary>
		public List<DateUpdateData> Dates { get; set; }
	}
}
