/*
 * Holds one priced, trackable product entry that sits under a structure or, when a set id is
 * present, under a set, along with its pieces, pricings, tracking points, framing model
 * references, scheduling units and user-defined values. The data access layer builds instances
 * through the long constructors, which write fields directly, while editing code goes through
 * property setters that trim text, round weight and turn empty Guids into null before calling the
 * base Set helper. Cloning runs the copy constructor into CopyContentsTo, which silences change
 * notifications while it deep-copies the child collections. Change detection compares scalar
 * fields within tolerances and, for deep checks, the child collections. ResolveDependencies
 * re-points a copy's parent ids through an id map and clears its database links.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SqlTypes;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using LormeNix.Administration.BusinessEntities.TrackingPoints;
using LormeNix.Common.BusinessEntities.Formulas;
using LormeNix.Common.BusinessEntities.FramingModel;
using LormeNix.Common.BusinessEntities.OperationsCostsManagement;
using LormeNix.Common.BusinessEntities.UserDefinedFields;
using LormeNix.Defaults;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Utilities.Collections;
using LormeNix.Infrastructure.Entity;
using LormeNix.ProjectManagement.BusinessEntities.FramingModel;
using LormeNix.ProjectManagement.BusinessEntities.GeneralCostingPricingConfiguration;
using LormeNix.ProjectManagement.BusinessEntities.Scheduling;
using LormeNix.ProjectManagement.BusinessEntities.Shared;
using LormeNix.ProjectManagement.BusinessEntities.TrackingPoints;
using LormeNix.ProjectManagement.Resources;
using LormeNix.Common.BusinessEntities.SystemConfiguration;
using LormeNix.Common.BusinessEntities.FilterConfiguration;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    [Serializable]
    public partial class Item : CacheableEntity, ITrackableEntity, IManagementBusinessObject, IUserDefinedValuesAccessible, IPriceableItem, IParentId
    {
        /// <summary>
        /// Creates an empty item: every child collection that is not set inline below is created
        /// here, so none of them is null after construction.
        /// </summary>
        public Item()
        {
            _pricings = new EntityCollection<Pricing>();
            _pieces = new EntityCollection<Piece>();
            _trackingPoints = new EntityCollection<TrackingPoint>();
            _framingModelReferences = new EntityCollection<FramingModelReference>();
            _userDefinedValues = new EntityCollection<UserDefinedValue>();
            // Creation time is stored as UTC ticks; database loads overwrite it, and
            // ResolveDependencies resets it on a copy.
            _createdTime = DateTimeHelper.UtcNowInTicks;

            // Starts new items with the shared default changeover id, so ChangeoverValueId is not
            // Guid.Empty before it is assigned.
            _changeoverValueId = Constant.DefaultChangeoverValueId;
        }

        /// <summary>
        /// Used for a brand-new item that has an id but no database row yet; all other state comes
        /// from the parameterless constructor.
        /// </summary>
        public Item(Guid id) : this()
        {
            // new object
            _id = id;
        }

        /// <summary>
        /// Assigns fields directly instead of going through the property setters, so loaded text is
        /// not cut to 50 characters and empty Guids are not turned into null; only weight is
        /// rounded here, the same way its setter rounds it.
        /// </summary>
        public Item(Guid id, long databaseId, string name, byte itemType,
            string description, string note, float userQuantity, ManualCostChangeStatus manualCostChangeStatus,
            Guid? applicationCategoryId, Guid? setsId, Guid structuresId, Guid orderTransactionId, long? setsDbId, long structuresDbId,
            long orderTransactionDbId, Guid? itemSettingsId, Guid? reportGroupId, Guid? assemblyWorkStationId, Guid? materialCostCategoryId,
            double actualVolume, double nominalVolume, long createdTime, SqlBinary timeStamp, SimpleDesignStatus? designStatus,
            MarkupCalculationMethod markupCalculationMethod, string nameSuffix, bool isSpecialOrder, bool isPackageItem, double weight,
            double shippingVolume, Guid changeoverValueId, bool isBOMItem)
            : this(id)
        {
            // populate from database - called from Data Access Layer
            _name = name;
            // Converts the stored byte by parsing its decimal text, so a byte of 3 becomes the
            // string "3" and then the enum member whose value is 3; Enum.Parse accepts numeric
            // text even when no member is defined for that number.
            _itemType = (ItemAndPieceType)Enum.Parse(typeof(ItemAndPieceType), itemType.ToString());
            _description = description;
            _note = note;
            _userQuantity = userQuantity;
            _manualCostChangeStatus = manualCostChangeStatus;
            _applicationCategoryId = applicationCategoryId;
            _setId = setsId;
            _structureId = structuresId;
            _orderTransactionId = orderTransactionId;
            _setDbId = setsDbId;
            _structureDbId = structuresDbId;
            _orderTransactionDbId = orderTransactionDbId;
            _itemSettingsId = itemSettingsId;
            _reportGroupId = reportGroupId;
            _assemblyWorkStationId = assemblyWorkStationId;
            _materialCostCategoryId = materialCostCategoryId;
            _actualVolume = actualVolume;
            _nominalVolume = nominalVolume;
            _createdTime = createdTime;

            _databaseId = databaseId;
            // TimeStamp is set through the inherited property rather than a field of this class.
            TimeStamp = timeStamp;
            _designStatus = designStatus;
            _markupCalculationMethod = markupCalculationMethod;
            _nameSuffix = nameSuffix;
            _isSpecialOrder = isSpecialOrder;
            _isPackageItem = isPackageItem;
            _isBOMItem = isBOMItem;
            // Rounds to four decimals so a loaded weight compares the same way as one set through
            // Weight, for example 12.345678 becomes 12.3457.
            _weight = Math.Round(weight, 4);
            _shippingVolume = shippingVolume;
            _changeoverValueId = changeoverValueId;
        }

        /// <summary>
        /// Adds a manual category to the load path and passes null for the assembly work station,
        /// so items built this way never have one.
        /// </summary>
        public Item(Guid id, long databaseId, string name, byte itemType,
                   string description, string note, float userQuantity, ManualCostChangeStatus manualCostChangeStatus,
                   Guid? applicationCategoryId, Guid? setsId, Guid structuresId, Guid orderTransactionId, long? setsDbId, long structuresDbId,
                   long orderTransactionDbId, Guid? itemSettingsId, Guid? reportGroupId, Guid? materialCostCategoryId,
                   double actualVolume, double nominalVolume, SqlBinary timeStamp, long createdTime, string manualCategory, SimpleDesignStatus? designStatus,
                   MarkupCalculationMethod markupCalculationMethod, string nameSuffix, bool isSpecialOrder, bool isPackageItem,
                   double weight, double shippingVolume, Guid changeoverValueId, bool isBOMItem)
            : this(id, databaseId, name, itemType, description, note, userQuantity, manualCostChangeStatus, applicationCategoryId,
                   setsId, structuresId, orderTransactionId, setsDbId, structuresDbId, orderTransactionDbId, itemSettingsId,
                   reportGroupId, null, materialCostCategoryId, actualVolume, nominalVolume, createdTime, timeStamp, designStatus, markupCalculationMethod,
                   nameSuffix, isSpecialOrder, isPackageItem, weight, shippingVolume, changeoverValueId, isBOMItem)
        {
            _manualCategory = manualCategory;
        }
        /// <summary>
        /// Same load path as the first database constructor, plus the lumber, plate and total piece
        /// counts that the other one leaves at zero.
        /// </summary>
        public Item(Guid id, long databaseId, string name, byte itemType,
                    string description, string note, float userQuantity, ManualCostChangeStatus manualCostChangeStatus,
                    Guid? applicationCategoryId, Guid? setsId, Guid structuresId, Guid orderTransactionId, long? setsDbId, long structuresDbId,
                    long orderTransactionDbId, Guid? itemSettingsId, Guid? reportGroupId, Guid? assemblyWorkStationId, Guid? materialCostCategoryId,
                    double actualVolume, double nominalVolume, long createdTime, SqlBinary timeStamp, int lumberPieces, int platePieces, int totalPieces,
                    SimpleDesignStatus? designStatus, MarkupCalculationMethod markupCalculationMethod, string nameSuffix,
                    bool isSpecialOrder, bool isPackageItem, double weight, double shippingVolume, Guid changeoverValueId, bool isBOMItem)
           : this(id)
        {
            // populate from database - called from Data Access Layer
            _name = name;
            _itemType = (ItemAndPieceType)Enum.Parse(typeof(ItemAndPieceType), itemType.ToString());
            _description = description;
            _note = note;
            _userQuantity = userQuantity;
            _manualCostChangeStatus = manualCostChangeStatus;
            _applicationCategoryId = applicationCategoryId;
            _setId = setsId;
            _structureId = structuresId;
            _orderTransactionId = orderTransactionId;
            _setDbId = setsDbId;
            _structureDbId = structuresDbId;
            _orderTransactionDbId = orderTransactionDbId;
            _itemSettingsId = itemSettingsId;
            _reportGroupId = reportGroupId;
            _assemblyWorkStationId = assemblyWorkStationId;
            _materialCostCategoryId = materialCostCategoryId;
            _actualVolume = actualVolume;
            _nominalVolume = nominalVolume;
            _createdTime = createdTime;

            _databaseId = databaseId;
            // Piece counts are stored as given and are not recomputed from the Pieces collection
            // anywhere in this class.
            _lumberPieceCount = lumberPieces;
            _platePieceCount = platePieces;
            _totalPieceCount = totalPieces;
            TimeStamp = timeStamp;
            _designStatus = designStatus;
            _markupCalculationMethod = markupCalculationMethod;
            _nameSuffix = nameSuffix;

            _isSpecialOrder = isSpecialOrder;
            _isPackageItem = isPackageItem;
            _isBOMItem = isBOMItem;
            _weight = Math.Round(weight, 4);
            _shippingVolume = shippingVolume;
            _changeoverValueId = changeoverValueId;
        }

        /// <summary>
        /// Keeps the source's id and database id through the base constructor, then copies
        /// everything else; Clone relies on this constructor.
        /// </summary>
        protected Item(Item toCopy) : base(toCopy._id, toCopy._databaseId)
        {
            // copy constructor - used to make a copy of the object
            var copyContext = new CopyToEntityContext(EntityCacheFactory.Instance.GetCache(GetType()), CopyMethod.Deep, CopyIgnoreFields.ChangeNotifications);
            // Runs a deep copy against the entity cache for the runtime type and sets the flag
            // that suppresses change notifications while the fields are copied.
            toCopy.CopyContentsTo(copyContext, this);
        }

        // -------------------------
        // BEGIN Public Properties
        // -------------------------

        public bool IsPackageItem
        {
            get { return _isPackageItem; }
            set { Set(ref _isPackageItem, value, "IsPackageItem"); }
        }

        public bool IsBOMItem
        {
            get { return _isBOMItem; }
            set { Set(ref _isBOMItem, value, "IsBOMItem"); }
        }

        public EntityCollection<UserDefinedValue> UserDefinedValues
        {
            get { return _userDefinedValues; }
        }

        public BusinessObjectType BusinessObjectType
        {
            get { return BusinessObjectType.Item; }
        }

        /// <summary>
        /// Name is limited to 50 characters on assignment, so a 60-character value keeps its first
        /// 50; a null value is stored unchanged.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (value != null && value.Length > 50)
                {
                    value = value.Substring(0, 50);
                }
                Set(ref _name, value, "Name");
            }
        }

        /// <summary>
        /// NameSuffix follows the same 50-character limit as Name.
        /// </summary>
        public string NameSuffix
        {
            get { return _nameSuffix; }
            set
            {
                if (value != null && value.Length > 50)
                {
                    value = value.Substring(0, 50);
                }
                Set(ref _nameSuffix, value, "NameSuffix");
            }
        }

        public ItemAndPieceType ItemType
        {
            get { return _itemType; }
            set { Set(ref _itemType, value, "ItemType"); }
        }

        /// <summary>
        /// Maps the item type to a display label: Undefined, Manufactured and ManufacturedComposite
        /// give the manufactured text, ServiceItem gives the service text, and every other type
        /// falls through to field framed.
        /// </summary>
        public string FabricationType
        {
            get
            {
                if (_itemType == ItemAndPieceType.Undefined || _itemType == ItemAndPieceType.Manufactured ||
                    _itemType == ItemAndPieceType.ManufacturedComposite)
                {
                    return Resource.FabricatedTypeEnum_Manufactured;
                }
                if (_itemType == ItemAndPieceType.ServiceItem)
                {
                    return Resource.FabricatedTypeEnum_Service;
                }
                return Resource.FabricatedTypeEnum_FieldFramed;
            }
        }

        /// <summary>
        /// Description is limited to 50 characters the same way as Name, while Note below has no
        /// length limit.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (value != null && value.Length > 50)
                {
                    value = value.Substring(0, 50);
                }
                Set(ref _description, value, "Description");
            }
        }

        public string Note
        {
            get
            {
                return _note;
            }
            set
            {
                Set(ref _note, value, "Note");
            }
        }

        /// <summary>
        /// Returns the note with its rich-text markup removed; the stored note keeps the markup.
        /// </summary>
        public string NoteValue
        {
            get { return FlowDocumentXmlHandler.ParsePlainTextFromRichText(_note); }
        }

        /// <summary>
        /// Mirrors UserQuantity here, and derived types may override it with a different total.
        /// </summary>
        public virtual float TotalQuantity
        {
            get { return UserQuantity; }
            set { UserQuantity = value; }
        }

        public float UserQuantity
        {
            get { return _userQuantity; }
            set
            {
                // Raises a second notification for TotalQuantity only when Set reports that the
                // quantity actually changed, because TotalQuantity reads from UserQuantity.
                if (Set(ref _userQuantity, value, "UserQuantity"))
                {
                    OnPropertyChanged(() => TotalQuantity);
                }
            }
        }

        public double ActualVolume
        {
            get { return _actualVolume; }
            set { Set(ref _actualVolume, value, "ActualVolume"); }
        }

        public double NominalVolume
        {
            get { return _nominalVolume; }
            set { Set(ref _nominalVolume, value, "NominalVolume"); }
        }

        public double Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                // Rounding before Set means 2.00004 and 2.0000 both store 2.0, so a change below
                // four decimals does not count as a change.
                var roundedValue = Math.Round(value, 4);
                Set(ref _weight, roundedValue, "Weight");
            }
        }

        public double ShippingVolume
        {
            get { return _shippingVolume; }
            set { Set(ref _shippingVolume, value, "ShippingVolume"); }
        }

        public object ItemImage
        {
            get { return _itemImage; }
            set { Set(ref _itemImage, value, "ItemImage"); }
        }

        public ManualCostChangeStatus ManualCostChangeStatus
        {
            get { return _manualCostChangeStatus; }
            set { Set(ref _manualCostChangeStatus, value, "ManualCostChangeStatus"); }
        }

        public Guid? ApplicationCategoryId
        {
            get { return _applicationCategoryId; }
            set { Set(ref _applicationCategoryId, value, "ApplicationCategoryId"); }
        }

        public Guid? SetId
        {
            get { return _setId; }
            set { Set(ref _setId, value, "SetId"); }
        }

        public Guid OrderTransactionId
        {
            get { return _orderTransactionId; }
            set { Set(ref _orderTransactionId, value, "OrderTransactionId"); }
        }

        /// <summary>
        /// This and the two database-id properties below assign their fields directly and raise no
        /// change notification.
        /// </summary>
        public long? SetDbId
        {
            get
            {
                return _setDbId;
            }
            set
            {
                if (_setDbId != value)
                {
                    _setDbId = value;
                }
            }
        }

        public long OrderTransactionDbId
        {
            get
            {
                return _orderTransactionDbId;
            }
            set
            {
                if (_orderTransactionDbId != value)
                {
                    _orderTransactionDbId = value;
                }
            }
        }

        public long StructureDbId
        {
            get
            {
                return _structureDbId;
            }
            set
            {
                if (_structureDbId != value)
                {
                    _structureDbId = value;
                }
            }
        }

        /// <summary>
        /// True only when the item belongs neither to a set nor to an option.
        /// </summary>
        public bool IsChildOfStructure
        {
            get { return !IsChildOfSet && !IsChildOfOption; }
        }

        /// <summary>
        /// Set membership is decided only by whether SetId has a value.
        /// </summary>
        public bool IsChildOfSet
        {
            get { return _setId.HasValue; }
        }

        /// <summary>
        /// Plain field property: changing it raises no notification, though CheckIfHasChanges still
        /// compares it.
        /// </summary>
        public bool IsRebuild
        {
            get { return _isRebuild; }
            set { _isRebuild = value; }
        }

        public bool IsSpecialOrder
        {
            get { return _isSpecialOrder; }
            set { Set(ref _isSpecialOrder, value, () => IsSpecialOrder); }
        }

        public decimal? UnitSellingPrice
        {
            get { return _unitSellingPrice; }
            set { Set(ref _unitSellingPrice, value, "UnitSellingPrice"); }
        }

        public EntityCollection<Piece> Pieces
        {
            get { return _pieces; }
        }

        /// <summary>
        /// Treats the first pricing record as the item's pricing and returns null when there are
        /// none.
        /// </summary>
        public Pricing Pricing
        {
            get
            {
                if (_pricings.Count <= 0)
                {
                    return null;
                }
                return _pricings[0];
            }
        }

        /// <summary>
        /// Returns a new read-only wrapper over the same list on every read, so callers can see the
        /// pricings but cannot add or remove them; internal code uses GetPricings for that.
        /// </summary>
        [XmlIgnore]
        public IReadOnlyList<Pricing> Pricings
        {
            get
            {
                return new ReadOnlyObservableCollection<Pricing>(_pricings);
            }
        }

        [XmlIgnore]
        public EntityCollection<TrackingPoint> TrackingPoints
        {
            get { return _trackingPoints; }
        }

        public EntityCollection<FramingModelReference> FramingModelReferences
        {
            get { return _framingModelReferences; }
        }

        /// <summary>
        /// Manual bill of material category when not using full design.
        /// </summary>
        public string ManualCategory
        {
            get { return _manualCategory; }
            set { SetString(ref _manualCategory, value, true, "ManualCategory"); }
        }

        public Guid? FormulaId
        {
            get { return _formulaId; }
            set { Set(ref _formulaId, value, "FormulaId"); }
        }

        public Formula Formula
        {
            get { return _formula; }
            set
            {
                // Keeps FormulaId in step when the formula changes; assigning null clears
                // FormulaId as well.
                if (Set(ref _formula, value, "Formula"))
                {
                    FormulaId = value?.Id;
                }
            }
        }

        public Guid? ItemSettingsId
        {
            get { return _itemSettingsId; }
            set { Set(ref _itemSettingsId, value, "ItemSettingsId"); }
        }

        public Guid? ReportGroupId
        {
            get { return _reportGroupId; }
            set
            {
                // An empty Guid is stored as null, so "no report group" has a single form; the
                // next two ids follow the same rule.
                if (value == Guid.Empty)
                    value = null;
                Set(ref _reportGroupId, value, "ReportGroupId");
            }
        }

        public Guid? AssemblyWorkStationId
        {
            get { return _assemblyWorkStationId; }
            set
            {
                if (value == Guid.Empty)
                    value = null;
                Set(ref _assemblyWorkStationId, value, "AssemblyWorkStationId");
            }
        }


        public Guid? MaterialCostCategoryId
        {
            get { return _materialCostCategoryId; }
            set
            {
                if (value == Guid.Empty)
                    value = null;
                Set(ref _materialCostCategoryId, value, "MaterialCostCategoryId");
            }
        }

        /// <summary>
        /// The parent type is Structure unless SetId has a value, in which case it is Set, matching
        /// ParentId below.
        /// </summary>
        public Type ParentType
        {
            get { return !IsChildOfSet ? typeof(Structure) : typeof(Set); }
        }

        public Guid StructureId
        {
            get { return _structureId; }
            set { Set(ref _structureId, value, "StructureId"); }
        }

        public EntityCollection<SchedulingUnit> SchedulingUnitsCollection
        {
            get { return _schedulingUnitsCollection; }
        }

        public long CreatedTime
        {
            get { return _createdTime; }
        }

        /// <summary>
        /// The ID for the parent of the item which is the set id if applicable or structure id otherwise
        /// </summary>
        public virtual Guid ParentId
        {
            // Prefers the set id over the structure id, so an item in set S under structure T
            // reports S.
            get
            {
                return SetId ?? StructureId;
            }
        }

        /// <summary>
        /// The total number of plate pieces in the item
        /// </summary>
        public int PlatePieceCount
        {
            get { return _platePieceCount; }
            set { Set(ref _platePieceCount, value, "PlatePieceCount"); }
        }

        /// <summary>
        /// The total number of lumber pieces in the item
        /// </summary>
        public int LumberPieceCount
        {
            get { return _lumberPieceCount; }
            set { Set(ref _lumberPieceCount, value, "LumberPieceCount"); }
        }

        /// <summary>
        /// The total number of lumber and plate pieces in the item
        /// </summary>
        public int TotalPieceCount
        {
            get { return _totalPieceCount; }
            set { Set(ref _totalPieceCount, value, "TotalPieceCount"); }
        }

        public virtual SimpleDesignStatus? DesignStatus
        {
            get { return _designStatus; }
            set { Set(ref _designStatus, value, "DesignStatus"); }
        }

        public MarkupCalculationMethod MarkupCalculationMethod
        {
            get { return _markupCalculationMethod; }
            set { Set(ref _markupCalculationMethod, value, "MarkupCalculationMethod"); }
        }

        // IPriceableItem
        public PricingLevel PricingGroupLevel { get { return PricingLevel.Item; } }

        public ApplicationSelectionListItem ChangeoverValueSelectionListItem
        {
            get
            {
                return _changeoverValueSelectionListItem;
            }
            set
            {
                // When a different, non-null list item is assigned, its Id is also written
                // straight into _changeoverValueId; assigning null leaves the id unchanged.
                if (Set(ref _changeoverValueSelectionListItem, value, "ChangeoverValueSelectionListItem") &&
                    _changeoverValueSelectionListItem != null)
                {
                    // The id field is written directly, so this path raises no ChangeoverValueId
                    // notification.
                    _changeoverValueId = _changeoverValueSelectionListItem.Id;
                }
            }
        }

        public Guid ChangeoverValueId
        {
            get { return _changeoverValueId; }
            set
            {
                Set(ref _changeoverValueId, value, "ChangeoverValueId");
            }
        }

        public string StructureAuditDescription
        {
            get { return _structureAuditDescription; }
            set { _structureAuditDescription = value; }
        }

        public string AuditDescription
        {
            get
            {
                // Builds text such as "Wall A - <reference label> #12" from the name, a resource
                // label and the structure's audit text.
                return String.Format("{0} - {1} #{2}", _name, Resource.ReferencePropertyName, StructureAuditDescription);
            }
        }
        #region IPriceableEntity Members

        IPricingRecord IPriceableEntity.Pricing
        {
            get { return Pricing; }
        }

        #endregion

        #region IPriceableItem Members

        /// <summary>
        /// An item never reports an aggregate set, so both aggregate identifiers of the interface
        /// are always null.
        /// </summary>
        long? IPriceableItem.AggregateSetDbId => null;

        Guid? IPriceableItem.AggregateSetId => null;
        #endregion

        #region IUserDefinedValuesAccessible Members

        IList<UserDefinedValue> IUserDefinedValuesAccessible.UserDefinedValues
        {
            get { return _userDefinedValues; }
        }

        #endregion
        // -------------------------
        // END Public Properties
        // -------------------------

        /// <summary>
        /// Clones the item
        /// </summary>
        public override object Clone()
        {
            // Goes through the copy constructor, so the result gets deep copies of the child
            // collections.
            return new Item(this);
        }

        // -------------------------
        // BEGIN other Public methods
        // -------------------------

        public virtual long ParentDbId
        {
            // Uses the set's database id when present and otherwise the structure's, the same
            // preference that ParentId applies to Guids.
            get { return SetDbId ?? StructureDbId; }
        }

        /// <summary>
        /// Virtual so derived items can return more than the directly held pieces; here it is just
        /// the pieces collection.
        /// </summary>
        public virtual IEnumerable<Piece> GetAllPieces()
        {
            return _pieces;
        }

        /// <summary>
        /// Gives internal callers the editable pricing collection behind the read-only Pricings
        /// view.
        /// </summary>
        internal EntityCollection<Pricing> GetPricings()
        {
            return _pricings;
        }

        // -------------------------
        // END other Public methods
        // -------------------------

        // -------------------------
        // BEGIN Copy/Clone Methods
        // -------------------------
        protected override bool? CopyContentsTo(CopyToEntityContext context, BaseEntity target)
        {
            var copy = (Item)target;
            // The flag is read by the OnPropertyChanged override, so notifications that pass
            // through it while the setters below run are dropped when the context asks for that.
            copy._ignoreChangeNotifications = context.CopyIgnoreFields.HasFlag(CopyIgnoreFields.ChangeNotifications);

            // Identity and change state are copied first so the copy represents the same entity.
            copy.Id = _id;
            copy.DatabaseId = _databaseId;
            copy.HasChildChanged = HasChildChanged;

            copy.TimeStamp = TimeStamp;
            copy.Name = _name;
            copy.NameSuffix = _nameSuffix;
            copy.ItemType = _itemType;
            copy.Description = _description;
            copy.Note = _note;
            copy.ManualCategory = _manualCategory;
            copy.UserQuantity = _userQuantity;
            copy.ActualVolume = _actualVolume;
            copy.NominalVolume = _nominalVolume;
            copy.Weight = _weight;
            copy.ShippingVolume = _shippingVolume;
            copy.ManualCostChangeStatus = _manualCostChangeStatus;
            copy.ApplicationCategoryId = _applicationCategoryId;
            copy.SetId = _setId;
            copy.StructureId = _structureId;
            copy.OrderTransactionId = _orderTransactionId;
            copy.SetDbId = _setDbId;
            copy.StructureDbId = _structureDbId;
            copy.OrderTransactionDbId = _orderTransactionDbId;
            copy.FormulaId = _formulaId;
            copy.UnitSellingPrice = _unitSellingPrice;
            copy.IsRebuild = _isRebuild;
            copy.IsSpecialOrder = _isSpecialOrder;
            copy.ItemSettingsId = _itemSettingsId;
            copy.ReportGroupId = _reportGroupId;
            copy.MaterialCostCategoryId = _materialCostCategoryId;
            copy.AssemblyWorkStationId = _assemblyWorkStationId;
            // Written to the field because CreatedTime has no setter.
            copy._createdTime = _createdTime;
            copy.TotalPieceCount = _totalPieceCount;
            copy.LumberPieceCount = _lumberPieceCount;
            copy.PlatePieceCount = _platePieceCount;
            copy.DesignStatus = _designStatus;
            copy.MarkupCalculationMethod = _markupCalculationMethod;
            copy.IsPackageItem = _isPackageItem;
            copy.IsBOMItem = _isBOMItem;
            // The list item must come before ChangeoverValueId: its setter overwrites the id with
            // the item's Id, and the next line then restores the source's own id.
            copy.ChangeoverValueSelectionListItem = _changeoverValueSelectionListItem;
            copy.ChangeoverValueId = _changeoverValueId;

            // Formula is assigned after FormulaId, so if the source has a formula, the Formula
            // setter may overwrite FormulaId with that formula's Id.
            copy.Formula = _formula;
            // Child collections are replaced with deep clones rather than shared, so edits to the
            // copy's pieces or pricings do not reach the source.
            copy._pieces = _pieces.DeepCloneList();
            copy._pricings = _pricings.DeepCloneList();
            copy._trackingPoints = _trackingPoints.DeepCloneList();
            copy._framingModelReferences = _framingModelReferences.DeepCloneList();
            copy._schedulingUnitsCollection = _schedulingUnitsCollection.DeepCloneList();
            copy._userDefinedValues = _userDefinedValues.DeepCloneList();
            // Assigns the same image object to the copy rather than duplicating it; Formula above
            // is shared the same way.
            copy.ItemImage = _itemImage;

            // Turns notifications back on so the copy behaves normally once copying ends.
            copy._ignoreChangeNotifications = false;
            return true;
        }

        /// <summary>
        /// Notifications are suppressed only while _ignoreChangeNotifications is set, which
        /// CopyContentsTo does for the length of a copy.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (!_ignoreChangeNotifications)
            {
                base.OnPropertyChanged(propertyName);
            }
        }

        // -------------------------
        // END Copy/Clone Methods
        // -------------------------

        protected override bool? CheckIfHasChanges(ChangeDetectionContext context, BaseEntity target)
        {
            // A change reported by the base class settles the result before any field here is
            // compared.
            if (base.CheckIfHasChanges(context, target) ?? false)
                return true;

            if (target is Item other)
            {
                // Floating-point fields are compared within a tolerance for each kind of value, so
                // tiny rounding differences in quantity, volume or weight do not count as changes.
                if (Id != target.Id ||
                _name != other._name ||
                _itemType != other._itemType ||
                _description != other._description ||
                _note != other._note ||
                !PrecisionHelper.IsWithinTolerance(_userQuantity, other._userQuantity, PrecisionHelper.PropertyType.Quantity) ||
                _manualCostChangeStatus != other._manualCostChangeStatus ||
                _applicationCategoryId != other._applicationCategoryId ||
                _isRebuild != other._isRebuild ||
                _formulaId != other._formulaId ||
                _reportGroupId != other._reportGroupId ||
                _assemblyWorkStationId != other._assemblyWorkStationId ||
                _materialCostCategoryId != other._materialCostCategoryId ||
                _itemSettingsId != other._itemSettingsId ||
                !PrecisionHelper.IsWithinTolerance(_actualVolume, other._actualVolume, PrecisionHelper.PropertyType.Volume) ||
                !PrecisionHelper.IsWithinTolerance(_nominalVolume, other._nominalVolume, PrecisionHelper.PropertyType.Volume) ||
                !PrecisionHelper.IsWithinTolerance(_weight, other._weight, PrecisionHelper.PropertyType.Regular) ||
                !PrecisionHelper.IsWithinTolerance(_shippingVolume, other._shippingVolume, PrecisionHelper.PropertyType.Volume) ||
                _designStatus != other._designStatus ||
                _markupCalculationMethod != other._markupCalculationMethod ||
                _nameSuffix != other._nameSuffix ||
                _isSpecialOrder != other._isSpecialOrder ||
                _changeoverValueId != other._changeoverValueId)
                {
                    return true;
                }

                // Only deep detection compares child collections: pieces, pricings, tracking
                // points, framing model references and user-defined values.
                if (context.ChangeDetectionMethod == ChangeDetectionMethod.Deep)
                {
                    // use DatabaseId for determining equality
                    if (ChangedEntityHelper.HasChanges(context, _pieces, other._pieces) ||
                        ChangedEntityHelper.HasChanges(context, _pricings, other._pricings) ||
                        ChangedEntityHelper.HasChanges(context, _trackingPoints, other._trackingPoints) ||
                        ChangedEntityHelper.HasChanges(context, _framingModelReferences, other._framingModelReferences) ||
                        ChangedEntityHelper.HasChanges(context, _userDefinedValues, other._userDefinedValues))
                    {
                        return true;
                    }
                }
            }
            else
            {
                // A target that is not an Item always counts as changed.
                return true;
            }
            return false;
        }

        protected override LinkedCollection<ChangedEntity> GetChangesFromChildren(ChangedEntityContext context, BaseEntity other)
        {
            LinkedCollection<ChangedEntity> children;

            // Collects child changes only when the other entity can be treated as an Item;
            // otherwise the result is an empty list.
            if (TryCastToEntityType(other, out Item poco))
            {
                // Starts from the base class's child changes, or a new list when the base returns
                // none.
                children = base.GetChangesFromChildren(context, other) ?? new LinkedCollection<ChangedEntity>();

                // The string keys are the private field names, the same text kept in Constant
                // below, so renaming a field means updating both.
                AddChildChanges(children, context, "_pieces", _pieces, poco?._pieces);
                AddChildChanges(children, context, "_pricings", _pricings, poco?._pricings);
                AddChildChanges(children, context, "_trackingPoints", _trackingPoints, poco?._trackingPoints);
                AddChildChanges(children, context, "_framingModelReferences", _framingModelReferences, poco?._framingModelReferences);
                AddChildChanges(children, context, "_schedulingUnitsCollection", _schedulingUnitsCollection, poco?._schedulingUnitsCollection);
                AddChildChanges(children, context, "_formula", _formula, poco?._formula);
                AddChildChanges(children, context, "_userDefinedValues", _userDefinedValues, poco?._userDefinedValues);
            }
            else
            {
                children = new LinkedCollection<ChangedEntity>();
            }

            return children;
        }


        protected override void ResolveDependencies(BaseEntity copy, IDictionary<Guid, Guid> idDictionary)
        {
            // The base class runs first, then this override re-links the copy to the new ids of
            // its parents and children.
            base.ResolveDependencies(copy, idDictionary);

            var copyPoco = (Item)copy;
            // A copy gets a new creation time instead of keeping the source's.
            copyPoco._createdTime = DateTimeHelper.UtcNowInTicks;
            // Maps old parent ids to new ones through the dictionary; an id that is missing from
            // the dictionary makes the lookup throw KeyNotFoundException, while a null SetId stays
            // null.
            copyPoco.SetId = SetId == null ? (Guid?)null : idDictionary[SetId.Value];
            copyPoco.StructureId = idDictionary[StructureId];
            copyPoco.OrderTransactionId = idDictionary[_orderTransactionId];

            // Database ids are cleared to null or zero, which leaves the copy with no database
            // links to the source's parent rows.
            copyPoco.SetDbId = null;
            copyPoco.StructureDbId = 0;
            copyPoco.OrderTransactionDbId = 0;

            // Each child is copied with the same id map so the copied children point at the new
            // parents; every collection is rebuilt as a new collection.
            copyPoco._trackingPoints = new EntityCollection<TrackingPoint>(TrackingPoints.Select(tp => (TrackingPoint)tp.GetCopy(idDictionary)).ToArray());
            copyPoco._pricings = new EntityCollection<Pricing>(Pricings.Select(pr => (Pricing)pr.GetCopy(idDictionary)).ToArray());
            copyPoco._schedulingUnitsCollection = new EntityCollection<SchedulingUnit>(SchedulingUnitsCollection.Select(sch => (SchedulingUnit)sch.GetCopy(idDictionary)).ToArray());
            copyPoco._pieces = new EntityCollection<Piece>(Pieces.Select(p => (Piece)p.GetCopy(idDictionary)).ToArray());
            copyPoco._framingModelReferences = new EntityCollection<FramingModelReference>(FramingModelReferences
                .Select(fmr => (FramingModelReference)fmr.GetCopy(idDictionary)).ToArray());

            copyPoco._userDefinedValues = new EntityCollection<UserDefinedValue>(_userDefinedValues.
                Select(udv => (UserDefinedValue)udv.GetCopy(idDictionary)).ToArray());
        }

        /// <summary>
        /// String values here must match the private field names and the Name property, as
        /// GetChangesFromChildren uses the same names.
        /// </summary>
        public static class Constant
        {
            // Constants with hardcoded values are used for mapping business entities to database or other external resources.
            // This allows to easily track cross references when hardcoded values change.

            public const string NamePropertyName = "Name";

            public const string FormulaFieldName = "_formula";
            public const string PiecesFieldName = "_pieces";
            public const string TrackingPointsFieldName = "_trackingPoints";
            public const string FramingModelReferencesFieldName = "_framingModelReferences";
            public const string SchedulingUnitsFieldName = "_schedulingUnitsCollection";
            public const string PricingsFieldName = "_pricings";
            public const string UserDefinedValuesFieldName = "_userDefinedValues";
            /// <summary>
            /// Changeover id given to every item made through the parameterless constructor.
            /// </summary>
            public static readonly Guid DefaultChangeoverValueId = new Guid("A44C383B-1AFA-44B5-8244-F53D30F6CEB7");
        }

        #region private fields

        private string _name, _nameSuffix;
        private ItemAndPieceType _itemType;
        private string _description;
        private string _note;
        /// <summary>
        /// Excluded from serialization, so a deserialized item starts with notifications enabled.
        /// </summary>
        [NonSerialized]
        protected bool _ignoreChangeNotifications;
        private string _manualCategory;
        private float _userQuantity;
        private double _actualVolume;
        private double _nominalVolume;
        private double _weight;
        private double _shippingVolume;

        private ManualCostChangeStatus _manualCostChangeStatus;
        private Guid? _applicationCategoryId;
        private Guid? _setId;
        private Guid _structureId;
        private Guid _orderTransactionId;
        private long? _setDbId;
        private long _structureDbId;
        private long _orderTransactionDbId;
        private Guid? _formulaId;
        private Formula _formula;
        private EntityCollection<Piece> _pieces;
        private EntityCollection<Pricing> _pricings;
        private EntityCollection<TrackingPoint> _trackingPoints;
        /// <summary>
        /// Created inline because the parameterless constructor does not create this collection.
        /// </summary>
        private EntityCollection<SchedulingUnit> _schedulingUnitsCollection = new EntityCollection<SchedulingUnit>();
        private EntityCollection<FramingModelReference> _framingModelReferences;
        private EntityCollection<UserDefinedValue> _userDefinedValues = new EntityCollection<UserDefinedValue>();

        private object _itemImage;
        private decimal? _unitSellingPrice;
        private bool _isRebuild, _isSpecialOrder;

        private Guid? _itemSettingsId;
        private Guid? _reportGroupId;
        private Guid? _materialCostCategoryId;
        private Guid? _assemblyWorkStationId;

        /// <summary>
        /// UTC ticks, taken from DateTimeHelper when the object is created or copied, or loaded
        /// from the database.
        /// </summary>
        private long _createdTime;
        private int _totalPieceCount;
        private int _lumberPieceCount;
        private int _platePieceCount;
        private SimpleDesignStatus? _designStatus;
        private MarkupCalculationMethod _markupCalculationMethod;
        private bool _isPackageItem;
        private bool _isBOMItem;
        private string _structureAuditDescription;
        /// <summary>
        /// Paired with _changeoverValueId, which the list item's setter keeps in step.
        /// </summary>
        [Associate("_changeoverValueId")]
        private ApplicationSelectionListItem _changeoverValueSelectionListItem;
        private Guid _changeoverValueId;
        #endregion
    }
}
