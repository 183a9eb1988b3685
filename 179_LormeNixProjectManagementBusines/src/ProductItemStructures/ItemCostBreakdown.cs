/*
 * Holds one cost line of an item: workload and its factor, work units, amount per work unit, unit
 * cost, work and labor types, and a calculation type that decides whether the line counts toward
 * markup and margin. Copying goes through CopyContentsTo. The copy constructor, which Clone calls,
 * uses it with notifications muted; CopyItemCostBreakdownContentsTo uses it while keeping the
 * target's identity. The _ignoreChangeNotifications flag is the state shared between
 * CopyContentsTo and the OnPropertyChanged override. Change detection compares fields one by one,
 * and ResolveDependencies points a copy at a remapped parent item.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using LormeNix.Administration.BusinessEntities;
using MaterialsLaborCostingConfiguration = LormeNix.Administration.BusinessEntities.MaterialsLaborCostingConfiguration;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using Resource = LormeNix.ProjectManagement.Resources.Resource;
using LormeNix.ProjectManagement.BusinessEntities.ProductServices;
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public class ItemCostBreakdown : BaseEntity, IParentId
    {
        #region Construction
        
        public ItemCostBreakdown()
            : base()
        {
        }

        /// <summary>
        /// LaborWorkTypesId has no setter, so this constructor, the full constructor and
        /// CopyContentsTo are the only ways to give it a value.
        /// </summary>
        public ItemCostBreakdown(Guid? laborWorkTypesId)
            : this()
        {
            _laborWorkTypesId = laborWorkTypesId;
        }

        /// <summary>
        /// Rebuilds a stored line by writing fields directly after chaining through the
        /// laborWorkTypesId constructor, so no setter runs and no change notification is raised.
        /// </summary>
        public ItemCostBreakdown(
            Guid id,
            long databaseId,
            Guid itemsId,
            long itemsDbId,
            Guid? laborWorkTypesId,
            string description,
            decimal workLoad,
            decimal workLoadFactor,
            decimal workUnits,
            decimal amountPerWorkUnit,
            decimal unitCost,
            string workType,
            string laborType,
            MaterialsLaborCostingConfiguration.CalculationType calculationType,
            string workTypeName,
            string costDefinition,
            bool isMaterialAdderCost,
            bool isOverhead,
            ItemCostBreakDownSourceType sourceType,
            string laborCostCategoryName,
            int listOrder,
            SqlBinary timeStamp)
            : this(laborWorkTypesId)
        {
            _id = id;
            _databaseId = databaseId;
            _itemsId = itemsId;
            _itemsDbId = itemsDbId;
            _description = description;
            _workLoad = workLoad;
            _workLoadFactor = workLoadFactor;
            _workUnits = workUnits;
            _amountPerWorkUnit = amountPerWorkUnit;
            _unitCost = unitCost;
            _workType = workType;
            _laborType = laborType;
            _calculationType = calculationType;
            _workTypeName = workTypeName;
            _costDefinition = costDefinition;
            _isMaterialAdderCost = isMaterialAdderCost;
            _isOverhead = isOverhead;
            _sourceType = sourceType;
            _laborCostCategoryName = laborCostCategoryName;
            _listOrder = listOrder;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Id and DatabaseId reach the base first. The context asks for a deep copy with change
        /// notifications ignored, so CopyContentsTo mutes this new instance while its setters fill
        /// every field. The entity cache is taken for the runtime type, so a subclass gets its own
        /// cache.
        /// </summary>
        protected ItemCostBreakdown(ItemCostBreakdown toCopy)
            : base(toCopy._id, toCopy._databaseId)
        {
            var context = new CopyToEntityContext(
                EntityCacheFactory.Instance.GetCache(GetType()),
                CopyMethod.Deep,
                CopyIgnoreFields.ChangeNotifications);

            toCopy.CopyContentsTo(context, this);
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// ListOrder, LaborCostCategoryName, WorkTypeName, WeightedRatio, ItemsId and ItemsDbId
        /// assign their fields directly, without Set and without any notification.
        /// </summary>
        public int ListOrder
        {
            get { return _listOrder; }
            set
            {
                _listOrder = value; 
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily",
            Justification = "Code analysis thinks this is initialized to null.")]
        public string LaborCostCategoryName
        {
            get
            {
                return _laborCostCategoryName;
            }
            set
            {
                _laborCostCategoryName = value; 
            }
        }

        /// <summary>
        /// SourceType and CalculationType raise their own notification, and only when the value
        /// really changes. The call goes through the OnPropertyChanged override, so it is dropped
        /// while CopyContentsTo runs.
        /// </summary>
        public ItemCostBreakDownSourceType SourceType
        {
            get
            {
                return _sourceType;
            }
            set
            {
                if (_sourceType != value)
                {
                    _sourceType = value;
                    OnPropertyChanged("SourceType");
                }
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                Set(ref _description, value);
            }
        }

        public decimal WorkLoad
        {
            get { return _workLoad; }
            set
            {
                Set(ref _workLoad, value);
            }
        }

        public decimal WorkLoadFactor
        {
            get { return _workLoadFactor; }
            set
            {
                Set(ref _workLoadFactor, value);
            }
        }

        public decimal WorkUnits
        {
            get { return _workUnits; }
            set
            {
                Set(ref _workUnits, value);
            }
        }

        public decimal AmountPerWorkUnit
        {
            get { return _amountPerWorkUnit; }
            set
            {
                Set(ref _amountPerWorkUnit, value);
            }
        }

        public decimal UnitCost
        {
            get { return _unitCost; }
            set
            {
                Set(ref _unitCost, value);
            }
        }

        /// <summary>
        /// WeightedRatio is taken by no constructor and is ignored by CheckIfHasChanges; it is
        /// carried only through CopyContentsTo.
        /// </summary>
        public double WeightedRatio
        {
            get { return _weightedRatio; }
            set { _weightedRatio = value; }
        }

        public string WorkType
        {
            get { return _workType; }
            set
            {
                Set(ref _workType, value);
            }
        }

        public string LaborType
        {
            get { return _laborType; }
            set
            {
                Set(ref _laborType, value);
            }
        }

        public string WorkTypeName
        {
            get { return _workTypeName; }
            set
            {
                _workTypeName = value; 
            }
        }

        public MaterialsLaborCostingConfiguration.CalculationType CalculationType
        {
            get { return _calculationType; }
            set
            {
                if (_calculationType != value)
                {
                    _calculationType = value;
                    OnPropertyChanged("CalculationType");
                }
            }
        }

        public string CostDefinition
        {
            get { return _costDefinition; }
            set
            {
                Set(ref _costDefinition, value);
            }
        }

        /// <summary>
        /// Whether the cost is an overhead, as the breakdown's DAC reads and stores it.
        /// </summary>
        public bool IsOverhead
        {
            get { return _isOverhead; }
            set { Set(ref _isOverhead, value); }
        }

        public bool IsMaterialAdderCost
        {
            get { return _isMaterialAdderCost; }
            set
            {
                Set(ref _isMaterialAdderCost, value);
            }
        }

        public Guid ItemsId
        {
            get { return _itemsId; }
            set { _itemsId = value; }
        }

        public long ItemsDbId
        {
            get { return _itemsDbId; }
            set
            {
                _itemsDbId = value;
            }
        }

        public Guid? LaborWorkTypesId
        {
            get { return _laborWorkTypesId; }
        }

        /// <summary>
        /// ParentId reads ItemsId, so remapping ItemsId in ResolveDependencies also changes the
        /// parent the copy reports.
        /// </summary>
        public Guid ParentId
        {
            get { return ItemsId; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// True unless CalculationType is None or WorkUnit; for example Cost gives true, while
        /// WorkUnit and None give false. IsCostIncludedInMargin applies the identical test, so the
        /// two always agree.
        /// </summary>
        public bool IsCostIncludedInMarkup()
        {
            return (CalculationType != MaterialsLaborCostingConfiguration.CalculationType.None) &&
                    (CalculationType != MaterialsLaborCostingConfiguration.CalculationType.WorkUnit);
        }

        public bool IsCostIncludedInMargin()
        {
            return (CalculationType != MaterialsLaborCostingConfiguration.CalculationType.None) &&
                    (CalculationType != MaterialsLaborCostingConfiguration.CalculationType.WorkUnit);
        }

        /// <summary>
        /// Excludes Cost and WorkUnit instead, so None gives true here but false in the two cost
        /// tests above.
        /// </summary>
        public bool IsWorkUnitsIncludedInMarkup()
        {
            return (CalculationType != MaterialsLaborCostingConfiguration.CalculationType.Cost) &&
                    (CalculationType != MaterialsLaborCostingConfiguration.CalculationType.WorkUnit);
        }
        #endregion

        #region Overrides of BaseEntity
        /// <summary>
        /// Performs a deep copy of this ItemCostBreakdown by calling the copy constructor
        /// </summary>
        public override object Clone()
        {
            // The copy keeps the same Id and DatabaseId as this instance.
            return new ItemCostBreakdown(this);
        }

        protected override bool? CopyContentsTo(
            CopyToEntityContext context, BaseEntity target)
        {
            // The direct cast throws InvalidCastException when the target is not an
            // ItemCostBreakdown.
            ItemCostBreakdown copiedItem = (ItemCostBreakdown)target;

            // Set before any property is assigned, so notifications raised by the setters below
            // are dropped when the context asks to ignore them.
            copiedItem._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);
            copiedItem.Id = _id;
            copiedItem.DatabaseId = _databaseId;
            copiedItem.HasChildChanged = HasChildChanged;
            copiedItem.TimeStamp = TimeStamp;
            copiedItem.Description = _description;
            copiedItem.WorkLoad = _workLoad;
            copiedItem.WorkLoadFactor = _workLoadFactor;
            copiedItem.WorkUnits = _workUnits;
            copiedItem.AmountPerWorkUnit = _amountPerWorkUnit;
            copiedItem.UnitCost = _unitCost;
            copiedItem.WeightedRatio = _weightedRatio;
            copiedItem.WorkType = _workType;
            copiedItem.LaborType = _laborType;
            copiedItem.WorkTypeName = _workTypeName;
            copiedItem.CalculationType = _calculationType;
            copiedItem.CostDefinition = _costDefinition;
            copiedItem.IsMaterialAdderCost = _isMaterialAdderCost;
            copiedItem.IsOverhead = _isOverhead;
            copiedItem.SourceType = _sourceType;
            copiedItem.LaborCostCategoryName = _laborCostCategoryName;
            copiedItem.ItemsId = _itemsId;
            copiedItem.ItemsDbId = _itemsDbId;
            // Written through the field because LaborWorkTypesId has no setter.
            copiedItem._laborWorkTypesId = _laborWorkTypesId;
            copiedItem.ListOrder = _listOrder;

            // Cleared whatever the context asked for, so the target raises notifications normally
            // once copying ends.
            copiedItem._ignoreChangeNotifications = false;
            return true;
        }

        /// <summary>
        /// Every notification is dropped while _ignoreChangeNotifications is true; CallerMemberName
        /// supplies the property name when a caller leaves it out.
        /// </summary>
        protected override void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            if (_ignoreChangeNotifications == false)
            {
                base.OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// A change found by the base wins at once, and a target that is not an ItemCostBreakdown
        /// counts as changed. Otherwise Id, the strings, the enums and IsMaterialAdderCost are
        /// compared exactly. The five decimals go through PrecisionHelper.IsWithinTolerance with an
        /// argument of 4 instead of exact equality. IsOverhead, ListOrder, WeightedRatio, ItemsId,
        /// ItemsDbId and LaborWorkTypesId are not part of the comparison.
        /// </summary>
        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            if (base.CheckIfHasChanges(context, target) == true)
            {
                return true;
            }

            var toCheck = target as ItemCostBreakdown;
            if (toCheck != null)
            {
                if (Id != target.Id ||
                    _description != toCheck._description ||
                    !PrecisionHelper.IsWithinTolerance(_workLoad, toCheck._workLoad, 4) ||
                    !PrecisionHelper.IsWithinTolerance(_workLoadFactor, toCheck._workLoadFactor, 4) ||
                    !PrecisionHelper.IsWithinTolerance(_workUnits, toCheck._workUnits, 4) ||
                    !PrecisionHelper.IsWithinTolerance(_amountPerWorkUnit, toCheck._amountPerWorkUnit, 4) ||
                    !PrecisionHelper.IsWithinTolerance(_unitCost, toCheck._unitCost, 4) ||
                    _workType != toCheck._workType ||
                    _laborType != toCheck._laborType ||
                    _workTypeName != toCheck._workTypeName ||
                    _calculationType != toCheck._calculationType ||
                    _costDefinition != toCheck._costDefinition ||
                    _isMaterialAdderCost != toCheck._isMaterialAdderCost ||
                    _sourceType != toCheck._sourceType ||
                    _laborCostCategoryName != toCheck._laborCostCategoryName)
                {
                    // labor costing values are different
                    return true;
                }

                return false;
            }

            // Reached for a null target or one of another type, because the as cast gave null.
            return true;
        }

        /// <summary>
        /// A cost line has no child entities, so it always reports an empty set of child changes.
        /// </summary>
        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context,
            BaseEntity other)
        {
            return new LinkedCollection<ChangedEntity>();
        }

        protected override void ResolveDependencies(
            BaseEntity copy,
            IDictionary<Guid, Guid> idDictionary)
        {
            // The base step runs first; only the parent link is adjusted below.
            base.ResolveDependencies(copy, idDictionary);

            ItemCostBreakdown copiedItem = (ItemCostBreakdown)copy;
            // Throws KeyNotFoundException if the parent item's guid is missing from idDictionary.
            copiedItem.ItemsId = idDictionary[_itemsId];
            // Zeroed so the copy is not tied to the source parent's database row.
            copiedItem.ItemsDbId = 0;
        }

        /// <summary>
        /// Copies every field into the target with notifications left on (CopyIgnoreFields.None),
        /// then puts back the target's own Id and DatabaseId. The target thus takes this line's
        /// values but keeps its identity, while its TimeStamp, ItemsId and ItemsDbId are still
        /// overwritten. The target must be an ItemCostBreakdown, or the cast in CopyContentsTo
        /// throws.
        /// </summary>
        public void CopyItemCostBreakdownContentsTo(BaseEntity target)
        {
            var idTemp = target.Id;
            var dbIdTemp = target.DatabaseId;
            var context = new CopyToEntityContext(
                EntityCacheFactory.Instance.GetCache<ItemCostBreakdown>(),
                CopyMethod.Deep,
                CopyIgnoreFields.None);

            CopyContentsTo(context, target);
            target.Id = idTemp;
            target.DatabaseId = dbIdTemp;
        }

        /// <summary>
        /// Local member to suppress layout notifications.  One such use would be within the
        /// CopyContentsTo method, as we do not want to send notifications from this code.
        /// </summary>
        [NonSerialized] private bool _ignoreChangeNotifications;
        private int _listOrder;

        #endregion

        private Guid _itemsId;
        private long _itemsDbId;
        private string _description;
        private decimal _workLoad;
        private decimal _workLoadFactor;
        private decimal _workUnits;
        private decimal _amountPerWorkUnit;
        private decimal _unitCost;
        private double _weightedRatio;
        private string _workType;
        private string _laborType;
        private string _workTypeName;
        private MaterialsLaborCostingConfiguration.CalculationType _calculationType;
        private string _costDefinition;
        private bool _isMaterialAdderCost;
        private bool _isOverhead;
        private ItemCostBreakDownSourceType _sourceType;
        private string _laborCostCategoryName;
        private Guid? _laborWorkTypesId;
    }
}
