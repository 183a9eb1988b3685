using LormeNix.IntegrationMessaging.Messages.PayloadDataDTOs.HelperDTOs;
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	// Summary:
	//     Request Scheduled Delivery Date for Job(s) or Batch(s)
	//     Message from Suite to Production.
	public class ProductionMBAScheduledDeliveryDateRequest : IPayloadData
	{
		// Summary:
		//     List of requested Job numbers and job references to get the Scheduled Delivery Date
		public List<MBAJobRequestedData> JobRequests { get; set; } = new List<MBAJobRequestedData>();
	}
}
