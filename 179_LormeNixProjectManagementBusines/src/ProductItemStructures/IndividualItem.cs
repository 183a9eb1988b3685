#region Using Directives

using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.Integration.FramingModel;
using LormeNix.MaterialManagement.BusinessInterfaces;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.ItemCostingPricing;
using LormeNix.ProjectManagement.BusinessEntities.Orders;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Xml.Serialization;
using LormeNix.Defaults;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;

#endregion Using Directives

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// <summary>
    /// Represents an individual item.
    /// </summary>
    [Serializable]
    public class IndividualItem : Item, IPriceableItem, IItemDataProvider, IAggregateItem, IImageDecorator, IGetMaterial
    {
        #region Constants

        /// <summary>
        /// Must match the name of the backing field below; it is used as the label for breakdown
        /// child changes.
        /// </summary>
        private const string ItemCostBreakDownsFieldName = "_itemCostBreakDowns";

        #endregion

        #region Private Data


        private string                      _fastening;
        private float                       _calculatedQuantity;
        private float                       _wastageQuantity;
        private Guid?                       _supportedItemsId;
        private Guid?                       _aggregateSetId;
        private Guid?                       _itemParentId;
        private long?                       _aggregateSetDbId;
        private Guid?                       _laborCostSchemeId;
        private EntityCollection<ItemCostBreakdown> _itemCostBreakDowns;
        private FrameLocation? _beamLocation;
        /// <summary>
        /// The cached wrapper is not serialized. It is rebuilt from _itemCostBreakDowns when next
        /// read.
        /// </summary>
        [NonSerialized]
        private IReadOnlyList<ItemCostBreakdown> _readonlyItemCostBreakDowns;

        #endregion Private Data

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualItem" /> class.
        /// </summary>
        public IndividualItem()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualItem" />  class.
        /// </summary>
        /// <param name="id">The id.</param>
        public IndividualItem(Guid id)
            : this()
        {
            _id = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualItem" /> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="databaseId">The database id.</param>
        /// <param name="name">The name.</param>
        /// <param name="itemType">Type of the item.</param>
        /// <param name="description">The description.</param>
        /// <param name="note">The note.</param>
        /// <param name="manualCategory">The manual category.</param>
        /// <param name="userQuantity">The user quantity.</param>
        /// <param name="calculatedQuantity">The calcuated quantity.</param>
        /// <param name="wastageQuantity">The wastage quantity.</param>
        /// <param name="manualCostChangeStatus">Statys deternining if the items manual cost has changed.</param>
        /// <param name="applicationCategoriesId">The ID of the application category to which this item belongs.</param>
        /// <param name="setsId">The sets id.</param>
        /// <param name="structuresId">The structures id.</param>
        /// <param name="orderTransactionId">The order transaction id.</param>
        /// <param name="setsDbId">The sets database id.</param>
        /// <param name="structuresDbId">The structures database id.</param>
        /// <param name="orderTransactionDbId">The order transaction database id.</param>
        /// <param name="itemSettingsId">The item settings id.</param>
        /// <param name="reportGroupId">The reporting group id.</param>
        /// <param name="materialCostCategoryId">The material cost category id.</param>
        /// <param name="actualVolume">The actual volume.</param>
        /// <param name="nominalVolume">The nominal volume.</param>
        /// <param name="aggregateSetId">The aggregate set id.</param>
        /// <param name="createdTime"> The time of creation (as read/returned by SQL. Used also a unique identifier for MS SQL timestamps).</param>
        /// <param name="timeStamp"> The MS SQL row version to use for concurrency.</param>
        /// <param name="aggregateSetDbId">The aggregate set database id.</param>
        /// <param name="nameSuffix">Suffix to add to the item's name</param>
        /// <param name="isSpecialOrder">Flags whether this item was created for a special order</param>
        /// <param name="isPackageItem">Flags whether this item is a package</param>
        /// <param name="weight">What is the weight of this item</param>
        /// <param name="shippingVolume">What is the shipping volume of this item</param>
        /// <param name="changeoverValueId">Id of the changeover value to use for this item</param>
        /// <param name="laborCostSchemesId">Id of laborCostScheme created for this item</param>
        public IndividualItem(
            Guid id,
            long databaseId,
            string name,
            byte itemType,
            string description,
            string note,
            string manualCategory,
            float userQuantity,
            float calculatedQuantity,
            float wastageQuantity,
            ManualCostChangeStatus manualCostChangeStatus,
            Guid? applicationCategoriesId,
            Guid? setsId,
            Guid structuresId,
            Guid orderTransactionId,
            long? setsDbId,
            long structuresDbId,
            long orderTransactionDbId,
            Guid? itemSettingsId,
            Guid? reportGroupId,
            Guid? materialCostCategoryId,
            double actualVolume,
            double nominalVolume,
            Guid? aggregateSetId,
            long createdTime,
            SqlBinary timeStamp,
            long? aggregateSetDbId,
            SimpleDesignStatus? designStatus,
            MarkupCalculationMethod markupCalculationMethod,
            string nameSuffix,
            bool isSpecialOrder,
            bool isPackageItem,
            double weight,
            double shippingVolume,
            Guid changeoverValueId,
            Guid? laborCostSchemesId,
            bool isBOMItem)
            : base(id, databaseId, name, itemType, description, note, userQuantity, manualCostChangeStatus,
            applicationCategoriesId, setsId, structuresId, orderTransactionId, setsDbId, structuresDbId,
            orderTransactionDbId, itemSettingsId, reportGroupId, materialCostCategoryId, actualVolume,
            nominalVolume, timeStamp, createdTime, manualCategory, designStatus, markupCalculationMethod, nameSuffix,
            isSpecialOrder, isPackageItem, weight, shippingVolume, changeoverValueId, isBOMItem)
        {
            // The collection is created before the fields are assigned, so every constructor ends
            // up with an empty, non-null breakdown collection.
            Initialize();

            _calculatedQuantity = calculatedQuantity;
            _wastageQuantity = wastageQuantity;
            _aggregateSetId = aggregateSetId;
            _aggregateSetDbId = aggregateSetDbId;
            _laborCostSchemeId = laborCostSchemesId;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IndividualItem" /> class.
        /// </summary>
        /// <param name="toCopy">To copy.</param>
        protected IndividualItem(IndividualItem toCopy)
            : base(toCopy)
        {

        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the BeamLocation.
        /// </summary>
        /// <value>The BeamLocation or locations.</value>
        public FrameLocation? BeamLocation
        {
            get { return _beamLocation; }
            set { Set(ref _beamLocation, value); }
        }
        
        /// <summary>
        /// Gets the first piece of the item.
        /// </summary>
        /// <value>The first piece.</value>
        public Piece Piece
        {
            // This is null when the item has no pieces.
            get { return Pieces.FirstOrDefault(); }
        }

        /// <summary>
        /// Get the items material
        /// </summary>
        /// <value>The material of the item.</value>
        public IMaterialProduct Material
        {
            // Reading this with no pieces returns null, because Piece is null.
            get { return Piece?.Material; }
        }

        /// <summary>
        /// Gets or sets the fastening.
        /// </summary>
        /// <value>The fastening.</value>
        public string Fastening
        {
            get { return _fastening; }
            set { Set(ref _fastening, value); }
        }

        /// <summary>
        /// Gets or sets the calculated quantity.
        /// </summary>
        /// <value>The calculated quantity.</value>
        public float CalculatedQuantity
        {
            get { return _calculatedQuantity; }
            set
            {
                if (Set(ref _calculatedQuantity, value))
                {
                    // TotalQuantity has no field of its own, so the change must be raised here so
                    // bindings on the total refresh.
                    OnPropertyChanged(() => TotalQuantity);
                }
            }
        }

        /// <summary>
        /// Gets or sets wastage quantity.
        /// </summary>
        /// <value>The wastage quantity.</value>
        public float WastageQuantity
        {
            get { return _wastageQuantity; }
            set
            {
                if (Set(ref _wastageQuantity, value))
                {
                    // Same rule as for CalculatedQuantity: wastage is part of the total, so the
                    // total's change is raised when wastage changes.
                    OnPropertyChanged("TotalQuantity");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether [is child of item].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is child of item]; otherwise, <c>false</c>.
        /// </value>
        public bool IsChildOfItem
        {
            // An item counts as a child exactly when a parent id is set.
            get { return _itemParentId.HasValue; }
        }

        /// <summary>
        /// Gets or sets the supported items id.
        /// </summary>
        /// <value>The supported items id.</value>
        public Guid? SupportedItemsId
        {
            get { return _supportedItemsId; }
            set { Set(ref _supportedItemsId, value); }
        }

        /// <summary>
        /// Gets a value indicating whether this item is part of an aggregate.
        /// </summary>
        public bool IsAggregated
        {
            // Membership in an aggregate depends only on the Guid id; AggregateSetDbId is not
            // checked.
            get { return _aggregateSetId.HasValue; }
        }

        /// <summary>
        /// Gets or sets the item parent id.
        /// </summary>
        /// <value>The item parent id.</value>
        public Guid? ItemParentId
        {
            get { return _itemParentId; }
            set { Set(ref _itemParentId, value); }
        }

        /// <summary>
        /// Gets or sets the total quantity.
        /// </summary>
        /// <value>The total quantity.</value>
        public override float TotalQuantity
        {
            // Total is the sum of three parts: user 2 + calculated 5 + wastage 1 gives 8. Only the
            // user part is stored for it.
            get { return UserQuantity + _calculatedQuantity + _wastageQuantity; }
            set
            {
                // Skipping an equal value avoids writing UserQuantity again, and float rounding in
                // the subtraction could make that write change the stored value slightly.
                if (TotalQuantity != value)
                {
                    // Setting the total puts the whole difference into UserQuantity, so calculated
                    // and wastage stay as they are. With calculated 5 and wastage 1, setting 10
                    // makes UserQuantity 4; setting 3 makes it -3, and nothing here stops a
                    // negative value.
                    UserQuantity = value - _calculatedQuantity - _wastageQuantity;
                }
            }
        }

        /// <summary>
        /// Gets or sets the aggregate set id.
        /// </summary>
        /// <value>The aggregate set id.</value>
        public Guid? AggregateSetId
        {
            get { return _aggregateSetId; }
            set { Set(ref _aggregateSetId, value); }
        }

        /// <summary>
        /// Gets or sets the aggregate set database id.
        /// </summary>
        /// <value>
        /// The aggregate set database id.
        /// </value>
        public long? AggregateSetDbId
        {
            get { return _aggregateSetDbId; }
            set { Set(ref _aggregateSetDbId, value); }
        }

        /// <summary>
        /// Gets the truss design value. This is the value used during aggregation.
        /// </summary>
        public int TrussDesign
        {
            // Every individual item always counts as 1 for aggregation.
            get { return 1; }
        }

        /// <summary>
        /// Gets the Id of the LaborCostScheme created for this item
        /// </summary>
        public Guid? LaborCostSchemeId
        {
            get
            {
                return _laborCostSchemeId;
            }
            // Only this assembly can set the scheme id; copying goes through this setter.
            internal set
            {
                Set(ref _laborCostSchemeId, value);
            }
        }

        /// <summary>
        /// Gets or sets the item cost breakdown collection.
        /// </summary>
        /// <value>
        /// The item cost breakdown collection.
        /// </value>        
        [XmlIgnore]
        internal EntityCollection<ItemCostBreakdown> ItemCostBreakDownCollection
        {
            get { return _itemCostBreakDowns; }
            set
            {
                _itemCostBreakDowns = value;

                // The change is only raised when a wrapper was handed out; otherwise no reader is
                // holding the old view.
                if (_readonlyItemCostBreakDowns != null)
                {
                    //next time that someone requests the read-only version, it will be regenerated
                    //using the new collection that we just set.
                    _readonlyItemCostBreakDowns = null;
                    OnPropertyChanged(nameof(ItemCostBreakDowns));
                }
            }
        }

        #endregion

        #region Public Properties from IPriceableItem

        /// <summary>
        /// Gets the item cost breakdowns.
        /// </summary>
        /// <value>
        /// The item cost breakdowns.
        /// </value>
        [XmlIgnore]//avoid serialization of readonly generated list.
        public IReadOnlyList<ItemCostBreakdown> ItemCostBreakDowns
        {
            get
            {
                // The read-only wrapper is built lazily and cached. It is not serialized, so after
                // deserialization it is null and gets rebuilt from the collection on first use.
                // While the collection is null this returns null.
                if (_readonlyItemCostBreakDowns == null && ItemCostBreakDownCollection != null)
                {
                    // The wrapper is a live view over the collection, so later adds and removes
                    // show through it without rebuilding. Only replacing the whole collection
                    // needs a new wrapper.
                    _readonlyItemCostBreakDowns = new ReadOnlyObservableCollection<ItemCostBreakdown>(ItemCostBreakDownCollection);
                }
                return _readonlyItemCostBreakDowns;
            }
        }

        /// <summary>
        /// Gets the aggregate set database id.
        /// </summary>
        /// <value>
        /// The aggregate set database id.
        /// </value>
        long? IPriceableItem.AggregateSetDbId
        {
            get { return _aggregateSetDbId; }
        }

        /// <summary>
        /// Gets the aggregate set id.
        /// </summary>
        /// <value>
        /// The aggregate set id.
        /// </value>
        Guid? IPriceableItem.AggregateSetId
        {
            get { return _aggregateSetId; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new IndividualItem(this);
        }

        /// <summary>
        /// Retrieves polygon members associated with this item.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IPolygonMember> GetPolygonMembers()
        {
            // Pieces without a non-component member are skipped, so the result can be empty.
            return GetAllPieces().Where(p => p.NonComponentMember != null)
                .Select(p => p.NonComponentMember);
        }

        /// <summary>
        /// Does this item use the ItemColors from the FieldFramedSettings?
        /// </summary>
        public bool IsColorInFieldFramedItem
        {
            get
            {
                // Only the two manufactured types are excluded; every other item type uses the
                // field-framed colors.
                return this.ItemType != ItemAndPieceType.Manufactured && this.ItemType != ItemAndPieceType.ManufacturedComposite;
            }
        }
        #endregion

        #region Private Methods

        private void Initialize()
        {
            // initialize the item cost breakdown collection
            ItemCostBreakDownCollection = new EntityCollection<ItemCostBreakdown>();
        }

        /// <summary>Called by <see cref="CopyTo(CopyToEntityContext, BaseEntity)" />.</summary>
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            // The base copies the shared Item fields first. Its result is ignored and this always
            // returns true.
            base.CopyContentsTo(context, target);

            IndividualItem copiedEntity = (IndividualItem)target;

            //turn ON ignoreNotifications if specified in copy-to context.
            copiedEntity._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);

            copiedEntity.Fastening = _fastening;
            copiedEntity.CalculatedQuantity = _calculatedQuantity;
            copiedEntity.WastageQuantity = _wastageQuantity;
            copiedEntity.SupportedItemsId = _supportedItemsId;
            copiedEntity.AggregateSetId = _aggregateSetId;
            copiedEntity.ItemParentId = _itemParentId;
            copiedEntity.AggregateSetDbId = _aggregateSetDbId;
            copiedEntity.LaborCostSchemeId = _laborCostSchemeId;
            copiedEntity.BeamLocation = _beamLocation;
            // The breakdowns are deep-cloned so the copy can edit its own breakdowns without
            // touching this item's.
            copiedEntity._itemCostBreakDowns = _itemCostBreakDowns.DeepCloneList();
            // The copied wrapper would still point at the old collection, so it is cleared and
            // rebuilt on demand over the cloned list.
            copiedEntity._readonlyItemCostBreakDowns = null; //copy will regenerate readonly collections on-demand.
            // Notifications are always turned back on after the copy, whatever the context asked
            // for.
            copiedEntity._ignoreChangeNotifications = false;

            return true;
        }

        /// <summary>Called by <see cref="ChangedEntity.CheckIfChanged(ChangeDetectionContext, BaseEntity)">ChangedEntity.CheckIfChanged</see>,
        /// to do comparison of one IEntity to another (target) IEntity.</summary>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // Only a definite true from the base ends the check early. False or null still goes on
            // to compare the fields declared here.
            if (base.CheckIfHasChanges(context, target) == true) { return true; }

            // A target that is not an IndividualItem, including null, counts as changed (the
            // return at the end).
            var other = target as IndividualItem;
            if (other != null)
            {
                // Quantities are compared within the quantity tolerance, so float rounding noise
                // is not reported as a change. The other fields need an exact match.
                // AggregateSetDbId is not compared.
                if (_fastening != other._fastening
                    || PrecisionHelper.IsWithinTolerance(_calculatedQuantity, other._calculatedQuantity, PrecisionHelper.PropertyType.Quantity) == false
                    || PrecisionHelper.IsWithinTolerance(_wastageQuantity, other._wastageQuantity, PrecisionHelper.PropertyType.Quantity) == false
                    || _supportedItemsId != other._supportedItemsId
                    || _aggregateSetId != other._aggregateSetId
                    || _itemParentId != other._itemParentId
                    || _laborCostSchemeId != other._laborCostSchemeId
                    || _beamLocation != other._beamLocation)
                {
                    return true;
                }

                // The cost breakdowns are only compared with the Specific detection method. Other
                // methods report no change once the fields above match.
                if (context.ChangeDetectionMethod == ChangeDetectionMethod.Deep)
                {
                    //I'm putting this here for target comparison scenarios.  The rest of the fields are very standard and handled by other methods.
                    return ChangedEntityHelper.HasChanges(context, ItemCostBreakDownCollection, other.ItemCostBreakDownCollection);
                }
                return false;
            }
            return true;
        }

        /// <summary>Called by <see cref="BaseEntity.GetChanges" />.</summary>
        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            LinkedCollection<ChangedEntity> result;

            // When other is not an IndividualItem, the base's child changes are skipped too and an
            // empty collection is returned.
            if (BaseEntity.TryCastToEntityType(other, out IndividualItem otherItem))
            {
                // The base may return null, so an empty collection stands in before the breakdown
                // changes are added.
                result = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();
                // The field-name constant labels these child changes with the name of the backing
                // field.
                AddChildChanges(result, context, ItemCostBreakDownsFieldName, ItemCostBreakDownCollection, otherItem.ItemCostBreakDownCollection);
            }
            else
            {
                result = new LinkedCollection<ChangedEntity>();
            }

            return result;
        }

        /// <summary>
        /// Called by <see cref="ApplyChanges" /> when entity has encountered possible dependent values in an exception.  Our sub-class
        /// needs to perform proper resolution here.
        /// </summary>
        /// <param name="copy">The copied version of <see cref="EntityData" /> that is used in the exception.</param>
        /// <param name="idDictionary">Dictionary of IDs that are replacing the error values (as a result of resolution).</param>
        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            base.ResolveDependencies(copy, idDictionary);

            ((IndividualItem)copy).ItemCostBreakDownCollection =
                new EntityCollection<ItemCostBreakdown>(ItemCostBreakDownCollection.Select(icb => (ItemCostBreakdown)icb.GetCopy(idDictionary)).ToArray());
        }

        #endregion Private Methods
    }
}
