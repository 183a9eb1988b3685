using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	// Summary:
	//     Represents a single MBA job or batch
	public class MBADateData
	{
		// Summary:
		//     ID of the batch
		public long ProductionId { get; set; }
		//
		// Summary:
		//     Date for Job or batch
		public DateTime Date { get; set; }
		//
		// Summary:
		//     Reference of this Job or batch
		public string MBAJobReference { get; set; } = string.Empty;
		//
		// Summary:
		//     Job number of this Job or batch
		public string MBAJobNumber { get; set; } = string.Empty;
	}
}
