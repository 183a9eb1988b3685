using System.Collections.Generic;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Notifiaction for the modified item(s) for the group(s)
	/// </summary>
	public class ItemsModifiedNotification : IPayloadData
	{
		/// <summary>
		/// Collection of modified item
		/// </summary>
		public List<ModifiedItem> Items { get; set; }
	}
}
