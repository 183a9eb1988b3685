using LormeNix.IntegrationMessaging.Messages.PayloadDataDTOs.HelperDTOs;
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	// Summary:
	//     Message for request of data for production job(s).
	//     Message from Suite to Production.
	public class ProductionMBAJobDataRequest : IPayloadData
	{
		// Summary:
		//     List of requested Job numbers and job references
		public List<MBAJobRequestedData> JobRequests { get; set; } = new List<MBAJobRequestedData>();
	}
}
