using LormeNix.ProductionShared.DataTransferObjects;
using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Project Import message
	/// </summary>
	public class ProductionProjectImport : IPayloadData
	{
		#region Properties

		/// <summary>
		/// Collection of Group objects being imported
		/// </summary>
		public List<GroupDTO> Groups { get; set; }

		#endregion
	}
}
