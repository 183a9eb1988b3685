using LormeNix.IntegrationMessaging.Messages.PayloadDataDTOs.HelperDTOs;
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	// Summary:
	//     Notification for List of Batches for Job(s) found in Production
	//     Message from Production to Suite.
	public class MBAProductionBatchListResponse : IPayloadData
	{
		/// <summary>
		/// Defaults to empty rather than null, as do the job number and both lists, so a reply with
		/// no batches or errors still deserializes with usable values.
		/// </summary>
		public string MBAJobReference { get; set; } = string.Empty;

		/// <summary>
		/// Errors go in ErrorMessages instead of failing the whole reply.
		/// </summary>
		public string MBAJobNumber { get; set; } = string.Empty;
		// Summary:
		//     List of Batches for Job(s) found in Production
		public List<MBABatchData> BatchList { get; set; } = new List<MBABatchData>();
		// Summary:
		//     List of error messages generated during the Batch list building per Job.
		public List<string> ErrorMessages { get; set; } = new List<string>();
	}
}
