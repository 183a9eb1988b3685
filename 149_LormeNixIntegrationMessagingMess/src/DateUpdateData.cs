using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Helper Dates object containing data on dates
	/// </summary>
	public class DateUpdateData
	{
		/// <summary>
		/// Id of the group
		/// </summary>
		public Int64 GroupId { get; set; }

		/// <summary>
		/// Date to be updated
		/// </summary>
		public DateTime Date { get; set; }
	}
}
