using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Response for Production Project Import Message
	/// </summary>
	public class ProductionProjectImportResponse : IPayloadData
	{
		#region Properties

		/// <summary>
		/// Unique Id of the newly created Production Project
		/// </summary>
		public long ProductionProjectId { get; set; }

		/// <summary>
		/// Unique user supplied reference of the newly created Production Project
		/// </summary>
		public string ProductionProjectReference { get; set; }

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
