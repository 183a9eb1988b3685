/*
 * Records that a group uses a stock lumber piece, with its container group, source item, quantity
 * and order. ResolveDependencies points a copy at new container, piece and item ids from an id map
 * and clears their database ids.
 */
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
	/// <summary>
	/// A piece represents the reference to a stock lumber component.
	/// </summary>
	public class GroupPiece : BaseEntity, IGroupItem
	{
		#region C'Tor

		public GroupPiece()
		{
		}

		/// <summary>
		/// pieceId and itemId are stored as given and exposed read-only, so only
		/// ResolveDependencies can change them later.
		/// </summary>
		public GroupPiece(Guid id, long? databaseId, Guid pieceId, long pieceDbId, string pieceName, Guid itemId, long itemDbId, Guid groupId,
							long groupDbId, int quantity, int order, GroupType containerGroupType)
		{
			_id = id;
			_databaseId = databaseId;
			_pieceId = pieceId;
			_pieceDbId = pieceDbId;
			_pieceName = pieceName;
			_itemId = itemId;
			_itemDbId = itemDbId;
			_containerId = groupId;
			_containerDbId = groupDbId;
			_quantity = quantity;
			_itemOrder = order;
			_containerGroupType = containerGroupType;
		}

		/// <summary>
		/// Same as the constructor above, plus the row's stored timestamp.
		/// </summary>
		public GroupPiece(Guid id, long? databaseId, Guid pieceId, long pieceDbId, string pieceName, Guid itemId, long itemDbId, Guid groupId,
							long groupDbId, int quantity, int order, GroupType containerGroupType, SqlBinary timestamp)
			: this(id, databaseId, pieceId, pieceDbId, pieceName, itemId, itemDbId, groupId, groupDbId, quantity, order, containerGroupType)
		{
			TimeStamp = timestamp;
		}

		#endregion C'Tor

		#region Fields

		private Guid _containerId;
		private long _containerDbId;
		private Guid _pieceId;
		private long _pieceDbId;
		private Guid _itemId;
		private long _itemDbId;
		private int _itemOrder;
		private int _quantity;
		private GroupType _containerGroupType;
		private string _pieceName;

		#endregion Fields

		#region Properties

		public Guid ContainerId
		{
			get { return _containerId; }
		}

		public Guid EntityId
		{
			get { return _id; }
		}

		public long ContainerDbId
		{
			get { return _containerDbId; }
			set { _containerDbId = value; }
		}

		/// <summary>
		/// The cast from the nullable database id throws InvalidOperationException while
		/// _databaseId is null.
		/// </summary>
		public long EntityDbId
		{
			get { return (long)_databaseId; }
		}

		public int Quantity
		{
			get { return _quantity; }
			// Set raises a change notification only through this property; the other setters
			// assign silently.
			set { Set(ref _quantity, value, () => Quantity); }
		}

		public int ItemOrder
		{
			get { return _itemOrder; }
			set { _itemOrder = value; }
		}

		public GroupType ContainerGroupType
		{
			get { return _containerGroupType; }
		}

		public Guid PieceId
		{
			get { return _pieceId; }
		}

		public long PieceDbId
		{
			get { return _pieceDbId; }
			set { _pieceDbId = value; }
		}

		public string PieceName
		{
			get { return _pieceName; }
		}

		public Guid ItemId
		{
			get { return _itemId; }
		}

		public long ItemDbId
		{
			get { return _itemDbId; }
			set { _itemDbId = value; }
		}

		/// <summary>
		/// Used by the entity interfaces.
		/// </summary>
		public Guid ParentId
		{
			get { return _containerId; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Writes the container, piece and item id fields directly, because those properties have
		/// no setters. All three ids must be keys in idDictionary, or KeyNotFoundException is
		/// thrown. The three matching database ids are then reset to 0.
		/// </summary>
		protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
		{
			base.ResolveDependencies(copy, idDictionary);

			GroupPiece typedCopy = (GroupPiece)copy;
			typedCopy._containerId = idDictionary[_containerId];
			typedCopy._pieceId = idDictionary[_pieceId];
			typedCopy._itemId = idDictionary[_itemId];
			typedCopy.ContainerDbId = 0;
			typedCopy.PieceDbId = 0;
			typedCopy.ItemDbId = 0;
		}

		#endregion Methods
	}
}
