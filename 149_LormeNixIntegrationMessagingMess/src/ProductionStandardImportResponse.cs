using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Response for Production Standard Import Message
	/// </summary>
	public class ProductionStandardImportResponse : IPayloadData
	{
		#region Properties

		/// <summary>
		/// Details of every saved production
		/// </summary>
		public List<ProductionImportResponseData> ImportResponseDatas { get; set; }

		/// <summary>
		/// Any error messages that may have occurred
		/// </summary>
		public List<string> ErrorMessages { get; set; }

		#endregion
	}
}
