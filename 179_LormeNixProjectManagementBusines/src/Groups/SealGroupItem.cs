using System;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
	/// <summary>
	/// The seal group item.
	/// </summary>
	public class SealGroupItem : GroupItem
	{
		/// <summary>
		/// Backing field for ReferenceNumber, which raises a change through Set.
		/// </summary>
		private string _referenceNumber;

		/// <summary>
		/// Constructor used for new entities.
		/// </summary>
		/// <param name="groupId">The group id.</param>
		/// <param name="groupDbId">The group database id.</param>
		/// <param name="itemId">The item id.</param>
		/// <param name="itemDbId">The item database id.</param>
		/// <param name="referenceNumber">The reference number.</param>
		/// <param name="itemName">The item name.</param>
		/// <param name="order">The order.</param>
		public SealGroupItem(Guid groupId, long groupDbId, Guid itemId, long itemDbId, string referenceNumber, string itemName, int order)
		{
			// A new item has no database id or timestamp yet; it takes only its ids, the reference
			// number, the name and the order.
			ContainerId = groupId;
			ContainerDbId = groupDbId;
			ItemId = itemId;
			ItemDbId = itemDbId;
			_referenceNumber = referenceNumber;
			ItemName = itemName;
			ItemOrder = order;
			// This marks the item as belonging to a seal group. The database constructor passes
			// the same value to the base.
			ContainerGroupType = GroupType.SealGroup;
		}

		/// <summary>
		/// Constructor used to load from database.
		/// </summary>
		/// <param name="id">This entities id.</param>
		/// <param name="databaseId">This entities database id.</param>
		/// <param name="groupId">The group id.</param>
		/// <param name="groupDbId">The group database id.</param>
		/// <param name="itemId">The item id.</param>
		/// <param name="itemDbId">The item database id.</param>
		/// <param name="referenceNumber">The reference number.</param>
		/// <param name="itemName">The item name.</param>
		/// <param name="order">The order.</param>
		/// <param name="timestamp">The timestamp.</param>
		public SealGroupItem(Guid id, long databaseId, Guid groupId, long groupDbId, Guid itemId, long itemDbId, string referenceNumber, string itemName, int order, SqlBinary timestamp) : 
			base( id, databaseId, groupId, groupDbId, itemId, itemDbId, order, 0, GroupType.SealGroup, timestamp )
		{
			// The base constructor gets 0 for the position that follows the order, and ItemName is
			// set only at construction.
			_referenceNumber = referenceNumber;
			ItemName = itemName;
		}

		/// <summary>
		/// Gets or sets the reference number.	 
		/// </summary>
		public string ReferenceNumber
		{
			get { return _referenceNumber; }
			// Set raises the "ReferenceNumber" change only when Set decides the value differs.
			set { Set<string>(ref _referenceNumber, value, "ReferenceNumber"); }
		}

		/// <summary>
		/// Gets the item name.
		/// </summary>
		public string ItemName { get; }
	}
}
