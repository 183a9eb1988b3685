using System;

namespace LormeNix.IntegrationMessaging.Messages
{
	/// <summary>
	/// Helper Mortal Item class for containing data on Mortal Group item
	/// </summary>
	public class ModifiedItem
	{
		/// <summary>
		/// Id of the group
		/// </summary>
		public Int64 GroupId { get; set; }

		/// <summary>
		/// Id of the item
		/// </summary>
		public Int64 ItemId { get; set; }

		/// <summary>
		/// Date of the modified Item
		/// </summary>
		public DateTime DateModified { get; set; }

		/// <summary>
		/// Type of item's modification
		/// </summary>
		public Guid ModificationTypeId { get; set; }

		/// <summary>
		/// Quantity for the moduified item
		/// </summary>
		public Int32 Quantity { get; set; }
	}
}
