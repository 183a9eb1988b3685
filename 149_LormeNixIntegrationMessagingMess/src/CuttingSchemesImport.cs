using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Message for Importing Cutting Schemes
	/// </summary>
	public class CuttingSchemesImport : IPayloadData
	{
		/// <summary>
		/// Collection of Cutting Scheme names.
		/// </summary>
		public List<CuttingScheme> CuttingSchemes { get; set; }
	}
}
