using LormeNix.ProductionShared.DataTransferObjects;
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	// Summary:
	//     Message for Importing MBA Jobs (Groups)
	//     Message from Suite to Production.
	public class MBAProductionJobDataImport : IPayloadData
	{
		// Summary:
		//     Colleciton of Groups and their Data.
		public List<GroupDTO> Groups { get; set; } = new List<GroupDTO>();
	}
}
