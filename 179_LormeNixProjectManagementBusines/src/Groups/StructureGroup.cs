using System;
using LormeNix.Infrastructure.Entity;
using LormeNix.Common.BusinessEntities.ExchangeIntegration;
using System.Data.SqlTypes;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.ManagementApp.Interfaces.Production;
using LormeNix.Foundation.Utilities.Collections;
using System.Collections.Generic;
using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.Shared;

namespace LormeNix.ProjectManagement.BusinessEntities.Groups
{
    /// <summary>
    /// Class representing a group of a structure.
    /// </summary>
    [Serializable]
    public abstract class StructureGroup : Group, IGroupItem
    {
        #region Private Fields

        private Guid? _selectionListsId;

        [Associate("_selectionListsId")]
        private ApplicationSelectionListItem _selectionListItem;

        private ProductionStatus _productionStatus;
        private string _productionReference;
        private string _productionProjectReference;
        private long _productionProjectId;

        private ItemSummaries _itemSummaries;

        private long? _shiftDbId;

        private OrderedEntityCollection<IOrderable> _groupItems = new OrderedEntityCollection<IOrderable>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureGroup"/> class.
        /// </summary>
        /// <param name="groupType">Type of the group.</param>
        protected StructureGroup(GroupType groupType) : base(groupType)
        {
            _itemSummaries = new ItemSummaries();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureGroup"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="groupType">Type of the group.</param>
        protected StructureGroup(Guid id, GroupType groupType) : base(id, groupType)
        {
            _itemSummaries = new ItemSummaries();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureGroup"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="databaseId">The database id.</param>
        /// <param name="containerId">The container id.</param>
        /// <param name="containerDbId">The container database id.</param>
        /// <param name="groupType">Type of the group.</param>
        /// <param name="reference">The reference.</param>
        /// <param name="description">The description.</param>
        /// <param name="note">The note.</param>
        /// <param name="order">The item/assembly order.</param>
        /// <param name="selectionListsId">The selection list id.</param>
        /// <param name="createdTime">The created time.</param>
        /// <param name="timestamp">The timestamp.</param>
        /// <param name="productionStatus">The production status.</param>
        /// <param name="productionReference">The production reference</param>
        /// <param name="productionProjectReference">The reference of the project on a remote system</param>
        /// <param name="productionProjectId">The id of the project on a remote system</param>
        protected StructureGroup(Guid id, long databaseId, Guid containerId, long containerDbId, GroupType groupType,
            string reference, string description, string note, int order, Guid? selectionListsId, long createdTime,
            SqlBinary timestamp, ProductionStatus productionStatus,
            string productionReference, string productionProjectReference, long productionProjectId, long? shiftDbId = null)
            : base(id, databaseId, containerId, containerDbId, groupType, reference, description, note, order,
            createdTime, timestamp)
        {
            TimeStamp = timestamp;
            _selectionListsId = selectionListsId;
            _productionStatus = productionStatus;
            _productionReference = productionReference;
            _productionProjectReference = productionProjectReference;
            _productionProjectId = productionProjectId;
            _shiftDbId = shiftDbId;
            _itemSummaries = new ItemSummaries();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the group items.
        /// </summary>
        /// <value>The group items.</value>
        public override IEntityCollection GroupItems { get { return _groupItems; } }

        /// <summary>
        /// Gets or sets the id of the selection list.
        /// </summary>
        /// <value>The id of the selection list.</value>
        public Guid? SelectionListsId
        {
            get { return _selectionListsId; }
            set { Set(ref _selectionListsId, value, nameof(SelectionListsId)); }
        }

        /// <summary>
        /// Gets or sets the selection list item.
        /// </summary>
        /// <value>The selection list item.</value>
        public ApplicationSelectionListItem SelectionListItem
        {
            get { return _selectionListItem; }
            set
            {
                // Setting a null item or one with an empty Guid clears both the item and
                // SelectionListsId, keeping the two in step.
                if (_selectionListItem != value)
                {
                    if (value != null && value.Id != Guid.Empty)
                    {
                        _selectionListItem = value;
                        _selectionListsId = value.Id;
                    }
                    else
                    {
                        _selectionListItem = null;
                        _selectionListsId = null;
                    }

                    OnPropertyChanged(() => SelectionListItem);
                }
            }
        }

        public ProductionStatus ProductionStatus
        {
            get { return _productionStatus; }
            set { Set(ref _productionStatus, value, nameof(ProductionStatus)); }
        }

        public string ProductionReference
        {
            get { return _productionReference; }
            set { SetString(ref _productionReference, value, true, nameof(ProductionReference)); }
        }

        public string ProductionProjectReference
        {
            get { return _productionProjectReference; }
            set { SetString(ref _productionProjectReference, value, true, nameof(ProductionProjectReference)); }
        }

        /// <summary>
        /// Gets the id of the container this group belongs to
        /// </summary>
        /// <value>The container id.</value>
        public Guid ContainerId
        {
            get { return GroupContainerId; }
            set { GroupContainerId = value; }
        }

        /// <summary>
        /// Gets the id of this entity.
        /// </summary>
        /// <value>The id of this entity.</value>
        public Guid EntityId
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the database id of the container this group belongs to
        /// </summary>
        /// <value>The container DatabaseId.</value>
        public long ContainerDbId
        {
            get { return GroupContainerDbId; }
            set { GroupContainerDbId = value; }
        }

        /// <summary>
        /// Gets the database id of this entity
        /// </summary>
        public long EntityDbId
        {
            // Throws when the entity has no database id yet.
            get { return _databaseId.Value; }
        }

        public ItemSummaries ItemSummaries
        {
            get { return _itemSummaries; }
        }

        /// <summary>
        /// Gets or sets the database id of the shift.
        /// </summary>
        public long? ShiftDbId
        {
            get { return _shiftDbId; }
            set { Set(ref _shiftDbId, value, nameof(ShiftDbId)); }
        }

        #endregion

        #region Public Overrides

        #region Nested type: GroupItemComparer

        /// <summary>
        /// Equality by EntityId only; used to decide which items were added or removed.
        /// </summary>
        private class GroupItemIdComparer : IEqualityComparer<IGroupItem>
        {
            #region IEqualityComparer<IGroupItem> Members

            public bool Equals(IGroupItem x, IGroupItem y)
            {
                return x.EntityId == y.EntityId;
            }

            public int GetHashCode(IGroupItem obj)
            {
                return obj.EntityId.GetHashCode();
            }

            #endregion
        }

        /// <summary>
        /// Equality by EntityId and ItemOrder, plus Quantity when both are GroupItem or both are
        /// GroupPiece; other types compare on id and order only.
        /// </summary>
        private class GroupItemComparer : IEqualityComparer<IGroupItem>
        {
            #region IEqualityComparer<IGroupItem> Members

            public bool Equals(IGroupItem x, IGroupItem y)
            {
                bool flag = x.EntityId == y.EntityId &&
                    x.ItemOrder == y.ItemOrder;

                if (flag)
                {
                    GroupItem groupItemX = x as GroupItem;
                    GroupItem groupItemY = y as GroupItem;
                    if (groupItemX != null && groupItemY != null)
                        return groupItemX.Quantity == groupItemY.Quantity;

                    GroupPiece groupPieceX = x as GroupPiece;
                    if (groupPieceX != null)
                    {
                        GroupPiece groupPieceY = y as GroupPiece;
                        if (groupPieceY != null)
                            return groupPieceX.Quantity == groupPieceY.Quantity;
                    }
                }

                return flag;
            }

            public int GetHashCode(IGroupItem obj)
            {
                // The hash uses only id and order, so items that differ in quantity alone still
                // land in the same bucket and are told apart by Equals.
                return obj.EntityId.GetHashCode() ^ obj.ItemOrder.GetHashCode();
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Diffs the group items of this group against the clone's; any field other than the group
        /// items, a clone that is not a StructureGroup, or a clone holding a banding pack not yet
        /// saved (no database id) falls back to the base diff.
        /// </summary>
        protected override LinkedCollection<ChangedEntity> GetChangesFromEntityCollectionField(ChangedEntityContext context,
            BaseEntity cloneStructureGroup)
        {
            StructureGroup cloneStructureGroupEntity = cloneStructureGroup as StructureGroup;
            if (context.FieldName != nameof(_groupItems) || cloneStructureGroupEntity == null || cloneStructureGroupEntity._groupItems.Any(i => i is BandingPack && !((BaseEntity)i).DatabaseId.HasValue))
            {
                return base.GetChangesFromEntityCollectionField(context, cloneStructureGroup);
            }
            else
            {
                //We have to handle the case where we need to create group item (BandingPack) for the client here on the server
                //We have to be sure to set the container ids so that they aren't saved as blank. If the container ids are blank then you
                //Will end up with an issue where the msg id mapping will not withstand an invoke on the new group items
                LinkedCollection<ChangedEntity> result = new LinkedCollection<ChangedEntity>();
                var sourceItems = cloneStructureGroupEntity._groupItems.Cast<IGroupItem>();
                var destinationItems = _groupItems.Cast<IGroupItem>();
                // correct orders from server to client
                for (int i = 0; i < cloneStructureGroupEntity._groupItems.Count(); i++)
                {
                    // Renumbers the clone's items by position (0, 1, 2, ...) before comparing, so
                    // that GroupItemComparer, which matches on order, sees the positions rather
                    // than whatever orders were stored.
                    cloneStructureGroupEntity._groupItems[i].ItemOrder = i;
                }

                // Items are matched by EntityId alone here: present only in this group means
                // added, present only in the clone means removed.
                var toAdd = destinationItems.Except(sourceItems,new GroupItemIdComparer());
                var toRemove = sourceItems.Except(destinationItems, new GroupItemIdComparer());
                // Updates are the items present on both sides whose id, order or quantity differ;
                // items already counted as added are excluded first.
                var toUpdate = destinationItems.Except(toAdd).Except(sourceItems, new GroupItemComparer());

                foreach (BaseEntity add in toAdd)
                {

                    BandingPack destinationBandingPack = add as BandingPack;
                    if (destinationBandingPack != null)
                    {
                        //Assign the new group id, this should be the same value as on the client
                        destinationBandingPack.ContainerId = ContainerId;
                        destinationBandingPack.ContainerDbId = ContainerDbId;
                        result.Add(CreateBandingPackChange(add, context));
                    }
                    else
                    {
                        result
                            .Append(add.GetChanges(context, null), true);
                    }
                }

                foreach (BaseEntity remove in toRemove)
                {
                    if (remove is BandingPack)
                    {
                        result.Add(CreateBandingPackChange(remove, context));
                    }
                    else
                    {
                        // Removals are reported through a flipped context because the item exists
                        // only in the clone.
                        result
                            .Append(remove.GetChanges(context.CreateFlippedContext(), null), true);
                    }
                }

                foreach (BaseEntity groupItem in toUpdate)
                {
                    // Matches by id only, so the source is found even when order or quantity
                    // changed.
                    var sourceEntity = sourceItems.FirstOrDefault(g => g.EntityId == groupItem.Id) as BaseEntity;
                    LinkedCollection<ChangedEntity> itemResults = groupItem.GetChanges(context, sourceEntity);
                    // A banding pack among the update results is flagged so its container changes
                    // are sent along with it.
                    var destinationBandingPack = itemResults.FirstOrDefault(c => c.Entity is BandingPack);
                    if (destinationBandingPack != null)
                    {
                        ((BandingPack)destinationBandingPack.Entity).HasGroupContainerChanges = true;
                    }
                    result.Append(itemResults, true);
                }
                return result;
            }
        }

        /// <summary>
        /// Every banding pack change is flagged and recorded as Applied, whether it was added or
        /// removed.
        /// </summary>
        private ChangedEntity CreateBandingPackChange(BaseEntity groupItem, ChangedEntityContext context)
        {
            ((BandingPack) groupItem).HasGroupContainerChanges = true;
            return ChangedEntityHelper.CreateChangedEntity(context, groupItem, ChangedStatus.Modified);
        }

        public override object GetCopy(IDictionary<Guid, Guid> idDictionary)
        {
            StructureGroup result = (StructureGroup)(base.GetCopy(idDictionary));
            // A copy always starts as NotStarted, whatever the status of the source.
            result.ProductionStatus = ProductionStatus.None;
            return result;
        }

        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);
            StructureGroup copyOfGroup = (StructureGroup)copy;
            // Every item must be ICopyable; otherwise the copy fails instead of dropping items
            // silently.
            if (_groupItems.Any(item => !(item is ICopyable)))
                throw new NotImplementedException("Item in StructureGroup is not ICopyable. Please implement copy for this new type");

            copyOfGroup._groupItems = new OrderedEntityCollection<IOrderable>(_groupItems
                .OfType<ICopyable>()
                .Select(gi => (IOrderable)gi.GetCopy(idDictionary)).ToArray());
        }

        #endregion
    }
}
