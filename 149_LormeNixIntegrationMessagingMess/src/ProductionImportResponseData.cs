using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Response for Production Import Message
	/// </summary>
	public class ProductionImportResponseData
	{
		#region Properties

		/// <summary>
		/// Unique Id of the newly created production
		/// </summary>
		public long ProductionId { get; set; }

		/// <summary>
		/// Unique user supplied reference of the newly created production
		/// </summary>
		public string ProductionReference { get; set; }

		/// <summary>
		/// Unique Id of the newly created Group if the Group had been split.
		/// </summary>
		public long GroupId { get; set; }

		/// <summary>
		/// Any error messages that may have occurred
		/// </summary>
		public List<string> ErrorMessages { get; set; }

		#endregion
	}
}
