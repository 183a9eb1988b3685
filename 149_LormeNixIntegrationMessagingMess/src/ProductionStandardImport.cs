using LormeNix.ProductionShared.DataTransferObjects;
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Production standard Import message
	/// </summary>
	public class ProductionStandardImport : IPayloadData
	{
		#region Properties

		/// <summary>
		/// Collection of Group objects being imported
		/// </summary>
		public List<GroupDTO> Groups { get; set; }

		#endregion
	}
}
