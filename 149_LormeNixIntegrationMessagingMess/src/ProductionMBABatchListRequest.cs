using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	// Summary:
	//     Request for List of Batches for Job(s) found in Production
	//     Message from Suite to Production.
	public class ProductionMBABatchListRequest : IPayloadData
	{
		// Summary:
		//     List of requested Job numbers and jons referenves to get the Batch List
		public List<string> MBAJobNumbers { get; set; } = new List<string>();
	}
}
