using System;
using System.Collections.Generic;

namespace LormeNix.Management.Reporting.Entities
{
	/// <summary>
	/// This class represents item information for the Management Reporting module only.  This class should not be used in UI components and other modules.
	/// </summary>
	public class ItemInfo
	{
		#region private fields

		/// <summary>
		/// ItemInfo has only a parameterless constructor. Every field keeps its type default, zero,
		/// null or Guid.Empty, until a setter assigns it.
		/// </summary>
		private long _itemsId;
		private int _quantity;
		private int _sortOrder;
		/// <summary>
		/// This structure id is a Guid, while the other entities in this module use long structure
		/// ids, so the two must not be compared directly.
		/// </summary>
		private Guid _structureId;
		private string _structureFilePath;
		/// <summary>
		/// The framing model entity id list is never created here. It stays null until assigned,
		/// and the setter keeps the caller's list, not a copy.
		/// </summary>
		private List<Guid> _framingModelEntityIds;
		private DataItems.ItemType _itemType;
		private string _product;
		private string _itemName;
		private long _setId;
		private long _bandingPackId;
		private int _bandingPackOrder;
		/// <summary>
		/// The delivery group and production group ids are nullable, so an item may belong to
		/// neither group.
		/// </summary>
		private long? _structureDeliveryGroupId;
		private long? _structureProdGroupId;

		#endregion

		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemInfo" /> class.
		/// </summary>
		public ItemInfo()
        {
        }

        #endregion

        #region public properties

        /// <summary>
		/// Gets or sets the items id.
		/// </summary>
		public long ItemsId
        {
			get { return _itemsId; }
			set { _itemsId = value; }
        }

        /// <summary>
		/// Gets or sets the quantity.
		/// </summary>
		public int Quantity
        {
            get { return _quantity; }
            set { _quantity = value; }
        }

        /// <summary>
        /// The sort order is a plain int, default zero. Items never given a value all tie at zero.
        /// </summary>
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

		/// <summary>
		/// Gets or sets the type of the data item.
		/// </summary>
		/// <value>The type of the data item.</value>
		public DataItems.ItemType ItemType
        {
			get { return _itemType; }
			set { _itemType = value; }
        }

        /// <summary>
		/// Gets or sets the structure id.
		/// </summary>
		public Guid StructureId
        {
			get { return _structureId; }
			set { _structureId = value; }
		}

		#endregion

		/// <summary>
		/// Gets or sets the structure's framing model entity Ids.
		/// </summary>
		public List<Guid> FramingModelEntityIds
		{
			get
			{
				return _framingModelEntityIds;
			}
			set
			{
				_framingModelEntityIds = value;
			}
		}

        /// <summary>
        /// Gets or sets the structure file path.
        /// </summary>
        /// <value>The structure file path.</value>
        public string StructureFilePath
        {
            get { return _structureFilePath; }
            set { _structureFilePath = value; }
        }

		/// <summary>
		/// Gets or sets the product.
		/// </summary>
		/// <value>The product.</value>
		public string Product
		{
			get { return _product; }
			set { _product = value; }
		}

		/// <summary>
		/// Gets or sets the name of the item.
		/// </summary>
		/// <value>The name of the item.</value>
		public string ItemName
		{
			get { return _itemName; }
			set { _itemName = value; }
		}

		/// <summary>
		/// Gets or sets the set id.
		/// </summary>
		/// <value>The set id.</value>
		public long SetsId
        {
            get { return _setId; }
            set { _setId = value; }
        }

        /// <summary>
        /// The banding pack id and order both default to zero when they have not been set.
        /// </summary>
        public long BandingPackId
        {
            get { return _bandingPackId; }
            set { _bandingPackId = value; }
        }

        public int BandingPackOrder
        {
            get { return _bandingPackOrder; }
            set { _bandingPackOrder = value; }
        }

        /// <summary>
        /// Gets or sets the delivery group id.
        /// </summary>
        /// <value>The delivery group id.</value>
        public long? StructureDeliveryGroupId
        {
            get { return _structureDeliveryGroupId; }
            set { _structureDeliveryGroupId = value; }
        }

        /// <summary>
        /// Gets or sets the production group id.
        /// </summary>
        /// <value>The production group id.</value>
        public long? StructureProdGroupId
        {
            get { return _structureProdGroupId; }
            set { _structureProdGroupId = value; }
        }
    }
}
