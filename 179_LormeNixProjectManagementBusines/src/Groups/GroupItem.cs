/*
 * Link entity that places one item inside a container group. Both the container and the item are
 * identified by Guid and by database id, and the link also holds an order within the container, a
 * project-level order and a quantity. It carries the container's group type, an optional
 * associated group item database id, an optional model entities id, an owner type and a pricing
 * flag. The long constructor rebuilds a stored link, and its trailing parameters are optional,
 * defaulting to order 0 and null. On copy, ResolveDependencies remaps the container and item Guids
 * through the id dictionary and clears both database ids.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    [Serializable]
	public class GroupItem : BaseEntity, IGroupItem, IOrderable, ICopyable, IPriceableGroupItem, IPriceableGroupMember, IParentId
	{
        private Guid _containerId;
        private Guid _itemId;
        private long _containerDbId;
        private long _itemDbId;
        private int _itemOrder;
        private int _projectGroupItemOrder;
        private int _quantity;
        private GroupType _containerGroupType;
        private long? _associatedGroupItemDbId;
        private LormeNix.ProjectManagement.BusinessEntities.TransactionGroupItemOwnerType _ownerType;        

        private Guid? _modelEntitiesId;

        /// <summary>
        /// Starts true on every instance; no constructor sets it, so loaded items also read true
        /// until it is assigned.
        /// </summary>
        private bool _pricingIncludeNotDistributed = true;

		public GroupItem()
			: base()
		{            
		}

        public GroupItem( Guid id )
            : base( id )
        {
        }

        /// <summary>
        /// Fields are written directly rather than through Set, so loading stored values passes
        /// through no setter logic.
        /// </summary>
        public GroupItem(Guid id
            , long databaseId
            , Guid containerId
            , long containerDbId
            , Guid itemId
            , long itemDbId
            , int order
            , int quantity
            , GroupType containerGroupType
            , SqlBinary timestamp
            , int projectGroupItemOrder = 0
            , long? associatedGroupItemDbId = null
            , Guid? modelEntitiesId = null)
            : base( id )
        {
            _id = id;
            _containerId = containerId;
            _itemId = itemId;
            _databaseId = databaseId;
            _containerDbId = containerDbId;
            _itemDbId = itemDbId;
            _itemOrder = order;
            _quantity = quantity;
            _containerGroupType = containerGroupType;
            TimeStamp = timestamp;
            _projectGroupItemOrder = projectGroupItemOrder;
            _associatedGroupItemDbId = associatedGroupItemDbId;
            _modelEntitiesId = modelEntitiesId;
        }

        /// <summary>
        /// This setter, like those of PricingIncludeNotDistributed, OwnerType and
        /// ContainerGroupType, assigns the field directly instead of going through Set.
        /// </summary>
        public long? AssociatedGroupItemDbId
        {
            get
            {
                return _associatedGroupItemDbId;
            }
            set
            {
                _associatedGroupItemDbId = value;
            }
        }

        public bool PricingIncludeNotDistributed
        {
            get
            {
                return _pricingIncludeNotDistributed;
            }
            set
            {
                _pricingIncludeNotDistributed = value;
            }
        }

        public LormeNix.ProjectManagement.BusinessEntities.TransactionGroupItemOwnerType OwnerType
        {
            get
            {
                return _ownerType;
            }
            set
            {
                _ownerType = value;
            }
        }

        public Guid ItemId
        {
            get
            {
                return _itemId;
            }
            set
            {
                Set(ref _itemId, value, "ItemId");
            }
        }

        public long ItemDbId
        {
            get
            {
                return _itemDbId;
            }
            set
            {
                Set(ref _itemDbId, value, "ItemDbId");
            }
        }

        public int Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                Set(ref _quantity, value, "Quantity");
            }
        }

        public GroupType ContainerGroupType
        {
            get
            {
                return _containerGroupType;
            }
            set
            {
                _containerGroupType = value;
            }
        }

        public int ProjectGroupItemOrder
        {
            get
            {
                return _projectGroupItemOrder;
            }
            set
            {
                Set( ref _projectGroupItemOrder, value, "ProjectGroupItemOrder" );
            }
        }

        public Guid ContainerId
        {
            get
            {
                return _containerId;
            }
            set
            {
                Set(ref _containerId, value, "ContainerId");
            }
        }

        /// <summary>
        /// Hides the base EntityId and returns this link's own _id, not the id of the item it
        /// places (ItemId).
        /// </summary>
        public new Guid EntityId
        {
            get
            {
                return _id;
            }
        }

        public long ContainerDbId
        {
            get
            {
                return _containerDbId;
            }
            set
            {
                Set(ref _containerDbId, value, "ContainerDbId");
            }
        }

        /// <summary>
        /// Casts _databaseId to long; it hides the base EntityDbId for callers typed as GroupItem.
        /// </summary>
        public new long EntityDbId
        {
            get
            {
                return (long)_databaseId;
            }
        }

        public int ItemOrder
        {
            get
            {
                return _itemOrder;
            }
            set
            {
                Set(ref _itemOrder, value, "ItemOrder");
            }
        }

        /// <summary>
        /// The containing group serves as the parent; there is no setter here, so it changes only
        /// through ContainerId.
        /// </summary>
        public Guid ParentId
        {
            get
            {
                return _containerId;
            }
        }

        public Guid? ModelEntitiesId
        {
            get { return _modelEntitiesId; }

            set { Set(ref _modelEntitiesId, value, "ModelEntitiesId"); }
        }

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);

            GroupItem c = (GroupItem)copy;
            c._containerId = idDictionary[ContainerId];
            c._itemId = idDictionary[_itemId];
            // Database ids are zeroed through the setters, while the container Guid above was
            // written straight to its field.
            c.ContainerDbId = 0;
            c.ItemDbId = 0;
        }

        /// <summary>
        /// A group item that names only itself, its container and its item (no order, quantity,
        /// container group type or time stamp), as the production groups of part 156 build one to
        /// tell the tracking points of an item that left its group.
        /// </summary>
        public GroupItem(Guid id, long databaseId, Guid containerId, long containerDbId, Guid itemId, long itemDbId)
            : this(id, databaseId, containerId, containerDbId, itemId, itemDbId, 0, 0, default(GroupType), SqlBinary.Null)
        {
        }
    }
}
