/*
 * Defines cost entities for materials: an abstract MaterialCost whose cost and price are stored in
 * internal units and shown in external units, plus cost categories and their assignments to
 * facilities. Conversions between the two unit forms go through two static methods, which pick a
 * per-volume, per-length or per-area unit from the costing unit base type and from whether the
 * material is a sheet. Setters raise change notifications for the values derived from them, so
 * changing Cost, Price, BasedUnitsType or Material also signals ExternalCost and ExternalPrice. Id
 * fields and linked objects are kept in step: setting an object link writes its Id, while the
 * database-loading constructors fill only the ids. Copy methods clone an entity and give it, and a
 * category's child records, fresh ids.
 */
using System;
using System.Data.SqlTypes;
using System.Globalization;
using LormeNix.Common;
using LormeNix.Foundation.Units;
using LormeNix.Foundation.UI.Converters;
using LormeNix.Foundation.Utilities;
using LormeNix.Infrastructure.Entity;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.MaterialManagement.BusinessEntities
{
    /// <summary>
    /// Material Cost
    /// </summary>
    [Serializable]
    public abstract class MaterialCost : CacheableEntity, IMaterialCost
    {
        #region Members

        /// <summary>
        /// Price and cost below are held in internal units; ExternalPrice and ExternalCost convert
        /// them on every read and write.
        /// </summary>
        protected float _price;
        protected bool _isOverriden;
        protected float _cost;
        protected Guid _costEffectiveDateId;
        /// <summary>
        /// Paired by the attribute with _costEffectiveDateId; the CostEffectiveDate setter writes
        /// the id whenever this object changes.
        /// </summary>
        [Associate("_costEffectiveDateId", true)]
        protected CostEffectiveDate _costEffectiveDate;
        protected CostingUnitBaseType _basedUnitsType;
        protected bool _isUsedForCosting;
        protected bool _isStocked;
        /// <summary>
        /// Starts as Quantity, so a cost built with the parameterless constructor is neither stock
        /// length nor aggregate.
        /// </summary>
        protected CostingMethods _costingMethod = CostingMethods.Quantity;
        private Guid _materialId;
        private Material _material;
        /// <summary>
        /// Cleared to null whenever the material link or material id changes, so a value set for
        /// one material does not carry over to another.
        /// </summary>
        private bool? _inInventory;
        #endregion Members;

        #region Constructors

        protected MaterialCost()
        {

        }

        /// <summary>
        /// Database-loading constructor: it writes fields directly, so no change notifications
        /// fire, and only the material and date ids are set while the linked objects stay null.
        /// </summary>
        protected MaterialCost(Guid materialCostId, CostingMethods costingMethod, float cost, float price, bool isUsedForCosting, bool isStocked, Guid materialId, Guid costEffectiveDateId, CostingUnitBaseType basedUnitsType, SqlBinary timestamp) : base(materialCostId)
        {
            _isUsedForCosting = isUsedForCosting;
            _isStocked = isStocked;
            _cost = cost;
            _price = price;
            _costingMethod = costingMethod;
            _materialId = materialId;
            _costEffectiveDateId = costEffectiveDateId;
            _basedUnitsType = basedUnitsType;
            TimeStamp = timestamp;
        }

        /// <summary>
        /// Builds a cost from live objects. parentMaterial is dereferenced for its Id, so a null
        /// material throws. The date and unit type go through their property setters, so the date
        /// id is synced and notifications fire.
        /// </summary>
        protected MaterialCost(CostingMethods costingMethod, float cost, float price, Material parentMaterial, CostEffectiveDate costEffectiveDate, CostingUnitBaseType basedUnitsType) :
            this()
        {
            _costingMethod = costingMethod;
            _cost = cost;
            _price = price;
            _materialId = parentMaterial.Id;
            _material = parentMaterial;
            CostEffectiveDate = costEffectiveDate;
            BasedUnitsType = basedUnitsType;
        }

        #endregion Constructors

        #region Public Properties.

        public float Cost
        {
            get { return _cost; }
            // ExternalCost is derived from _cost, so a real change to Cost must also signal it; no
            // event fires when Set reports no change.
            set { if (Set(ref _cost, value, () => Cost)) { OnPropertyChanged(() => ExternalCost); } }
        }

        public float Price
        {
            get { return _price; }
            set { if (Set(ref _price, value, () => Price)) { OnPropertyChanged(() => ExternalPrice); } }
        }

        public float ExternalCost
        {
            // The result depends on both BasedUnitsType and the material, because area costs use a
            // different unit for sheets. With a null material the non-sheet area unit is used.
            get { return ConvertToExternalUnit(_cost, BasedUnitsType, Material); }
            // The value typed in external units is converted back and stored through Cost, which
            // raises the Cost and ExternalCost notifications.
            set { Cost = ConvertToInternalUnit(value, BasedUnitsType, Material); }
        }

        public float ExternalPrice
        {
            get { return ConvertToExternalUnit(_price, BasedUnitsType, Material); }
            set { Price = ConvertToInternalUnit(value, BasedUnitsType, Material); }
        }

        public bool? InInventory
        {
            get { return _inInventory; }
            set
            {
                _inInventory = value;
            }
        }

        public IMaterial Material
        { 
            get { return _material; }
            set
            {
                // The cast requires the concrete Material type: any other IMaterial implementation
                // throws InvalidCastException, while null is accepted and clears the id to
                // Guid.Empty.
                _material = (Material)value; 
                _materialId = _material != null ? _material.Id : Guid.Empty;
                _inInventory = null;
                OnPropertyChanged(() => Material);
                // The external values are re-signalled because switching between a sheet and a
                // non-sheet material changes the area unit used for conversion.
                OnPropertyChanged(() => ExternalCost);
                OnPropertyChanged(() => ExternalPrice);
            }
        }

        public Guid MaterialId
        {
            get { return _materialId; }
            private set
            {
                Set(ref _materialId, value, () => MaterialId);
                // Drops the linked object when it no longer matches the new id, so Material never
                // points to a different material than MaterialId.
                if (_material != null && _material.Id != _materialId)
                {
                    _material = null;
                }
                _inInventory = null;
                OnPropertyChanged(() => ExternalCost);
                OnPropertyChanged(() => ExternalPrice);
            }
        }

        public Guid CostEffectiveDateId
        {
            get { return _costEffectiveDateId; }
            set { Set(ref _costEffectiveDateId, value, () => CostEffectiveDateId); }
        }

        public CostEffectiveDate CostEffectiveDate
        {
            get { return _costEffectiveDate; }
            internal set
            {
                // The id is rewritten only when Set reports a change; a null date sets the id to
                // Guid.Empty.
                if (Set(ref _costEffectiveDate, value, () => CostEffectiveDate))
                {
                    _costEffectiveDateId = _costEffectiveDate == null ? Guid.Empty : _costEffectiveDate.Id;
                }
            }
        }

        public CostingMethods CostingMethod { get { return _costingMethod; } }

        /// <summary>
        /// Uses an exact comparison, so a value carrying StockLength together with another flag
        /// does not count as stock length.
        /// </summary>
        public bool IsStockLength { get { return _costingMethod == CostingMethods.StockLength; } }

        /// <summary>
        /// CostingMethods is combined as flags, so this tests for the Aggregate bit alone; for
        /// example Aggregate | Quantity counts as aggregate.
        /// </summary>
        public bool IsAggregate { get { return (_costingMethod & CostingMethods.Aggregate) == CostingMethods.Aggregate; } }

        public string CostingBasedUnitDisplay
        {
            get
            {
                var converter = new EnumToDisplayConverter();
                // The converter is given the current UI culture. The as-cast yields null if the
                // converter returns anything other than a string.
                return converter.Convert(BasedUnitsType, null, typeof(CostingUnitBaseType), CultureInfo.CurrentCulture) as string;
            }
        }

        /// <summary>
        /// The interface exposes the Materials.Common enum, so the local value is mapped through
        /// ToUnitBaseType on each read.
        /// </summary>
        LormeNix.Materials.Common.CostingUnitBaseType IMaterialCost.BasedUnitsType => BasedUnitsType.ToUnitBaseType();

        public CostingUnitBaseType BasedUnitsType
        {
            get { return _basedUnitsType; }
            set
            {
                // Besides the display text, the external cost and price depend on the unit type,
                // because it selects the conversion unit.
                if (Set(ref _basedUnitsType, value, "BasedUnitsType"))
                {
                    OnPropertyChanged(() => CostingBasedUnitDisplay);
                    OnPropertyChanged(() => ExternalCost); 
                    OnPropertyChanged(() => ExternalPrice);
                }
            }
        }

        public bool IsUsedForCosting
        {
            get { return _isUsedForCosting; }
            set { Set(ref _isUsedForCosting, value, () => IsUsedForCosting); }
        }

        public bool IsStocked
        {
            get { return _isStocked; }
            set { Set(ref _isStocked, value, () => IsStocked); }
        }
        #endregion Public Properties.

        #region Internal Methods.

        internal MaterialCost Copy()
        {
            // The clone gets a new id so it can be stored as a separate record; every other field
            // is whatever ShallowClone carries over.
            var copy = (MaterialCost)ShallowClone();
            copy._id = Guid.NewGuid();
            return copy;
        }

        /// <summary>
        /// Copies one costing field from src, chosen by property name. It writes backing fields
        /// directly, so no change notifications are raised. Derived values, display text and
        /// parent-managed links are matched but left alone, and unknown names are ignored silently.
        /// Overrides can handle the fields of derived classes.
        /// </summary>
        internal virtual void SetCostingProperty(MaterialCost src, string propertyName)
        {
            // Names are compared with GetPropertyName, so renaming a property keeps these checks
            // in step.
            if (propertyName == GetPropertyName(() => Cost))
            {
                _cost = src._cost;
            }
            else if (propertyName == GetPropertyName(() => Price))
            {
                _price = src._price;
            }
            else if (propertyName == GetPropertyName(() => IsUsedForCosting))
            {
                _isUsedForCosting = src._isUsedForCosting;
            }
            else if (propertyName == GetPropertyName(() => IsStocked))
            {
                _isStocked = src._isStocked;
            }
            else if (propertyName == GetPropertyName(() => BasedUnitsType))
            {
                _basedUnitsType = src._basedUnitsType;
            }
            else if (propertyName == GetPropertyName(() => ExternalCost) ||
                     propertyName == GetPropertyName(() => ExternalPrice) ||
                     propertyName == GetPropertyName(() => BasedUnitsType) ||
                     propertyName == GetPropertyName(() => CostingBasedUnitDisplay)
                )
            {
                // do nothing.
            }
            else if (propertyName == GetPropertyName(() => MaterialId) ||
                     propertyName == GetPropertyName(() => Material) ||
                     propertyName == GetPropertyName(() => CostEffectiveDateId) ||
                     propertyName == GetPropertyName(() => CostEffectiveDate))
            {
                // Handled by the parent.
            }
        }
        
        #endregion Public Methods.

        #region Public Static Methods

        public static float ConvertToExternalUnit(float internalValue, CostingUnitBaseType costingBasedUnit, IMaterial mat)
        {
            // Any base type not listed below, i.e. other than Board, Bundle, Lineal or Area,
            // leaves the value unconverted; for example 12.5 comes back as 12.5, narrowed back to
            // float.
            var internalFloat = (double) internalValue;
            // Board and Bundle share one per-volume unit: per thousand board feet.
            if ((costingBasedUnit == CostingUnitBaseType.Board) || (costingBasedUnit == CostingUnitBaseType.Bundle))
            {
                var unit = (ExternalUnit<PricePerVolumeMeasurementUnit>)ExternalUnits.PerThousandFeetBoardMeasure.ToExternalUnit();
                internalFloat = UnitsAPI.ConvertToExternal(internalValue, unit.MeasurementUnit);
            }
            else if (costingBasedUnit == CostingUnitBaseType.Lineal)
            {
                var unit = (ExternalUnit<PricePerLengthMeasurementUnit>)ExternalUnits.PerThousandLinealFeet.ToExternalUnit();
                internalFloat = UnitsAPI.ConvertToExternal(internalValue, unit.MeasurementUnit);
            }
            else if (costingBasedUnit == CostingUnitBaseType.Area)
            {
                ExternalUnit<PricePerAreaMeasurementUnit> unit;
                // Sheet materials use the sheet-applied per-hundred-square-feet unit; all other
                // materials, including a null mat, use the imperial one.
                if (mat is ISheet)
                {
                    unit = (ExternalUnit<PricePerAreaMeasurementUnit>)ExternalUnits.PerHundredSquareFeetSheetApplied.ToExternalUnit();
                }
                else
                {
                    unit = (ExternalUnit<PricePerAreaMeasurementUnit>)ExternalUnits.PerHundredSquareFeetImperial.ToExternalUnit();
                }
                internalFloat = UnitsAPI.ConvertToExternal(internalValue, unit.MeasurementUnit);
            }
            return (float) internalFloat;
        }

        /// <summary>
        /// Inverse of ConvertToExternalUnit with the same choice of unit, so a value converted out
        /// and back returns to its start apart from float rounding.
        /// </summary>
        public static float ConvertToInternalUnit(float externalValue, CostingUnitBaseType costingBasedUnit, IMaterial mat)
        {
            var externalDouble = (double) externalValue;
            if ((costingBasedUnit == CostingUnitBaseType.Board) || (costingBasedUnit == CostingUnitBaseType.Bundle))
            {
                var unit = (ExternalUnit<PricePerVolumeMeasurementUnit>)ExternalUnits.PerThousandFeetBoardMeasure.ToExternalUnit();
                externalDouble = UnitsAPI.ConvertToInternal(externalValue, unit.MeasurementUnit);
            }
            else if (costingBasedUnit == CostingUnitBaseType.Lineal)
            {
                var unit = (ExternalUnit<PricePerLengthMeasurementUnit>)ExternalUnits.PerThousandLinealFeet.ToExternalUnit();
                externalDouble = UnitsAPI.ConvertToInternal(externalValue, unit.MeasurementUnit);
            }
            else if (costingBasedUnit == CostingUnitBaseType.Area)
            {
                ExternalUnit<PricePerAreaMeasurementUnit> unit;

                if (mat is ISheet)
                {
                    unit = (ExternalUnit<PricePerAreaMeasurementUnit>)ExternalUnits.PerHundredSquareFeetSheetApplied.ToExternalUnit();
                }
                else
                {
                    unit = (ExternalUnit<PricePerAreaMeasurementUnit>)ExternalUnits.PerHundredSquareFeetImperial.ToExternalUnit();
                }
                externalDouble = UnitsAPI.ConvertToInternal(externalValue, unit.MeasurementUnit);
            }
            return (float) externalDouble;
        }

        #endregion Public Static Methods
    }


    /// <summary>
    /// Material Cost Category entity.
    /// </summary>
    [Serializable]
    public class MaterialCostCategory : CacheableEntity, IMaterialCostCategory, IConfigurationBlockItem
    {
        /// <summary>
        /// Used as the change-notification name raised by the Name setter.
        /// </summary>
        public const string PropertyName = "Name";

        #region Member Fields

        private string _name;
        private string _description;
        private string _note;
        private bool _isDefault;
        private Guid _configurationBlockId;

        [Associate("_configurationBlockId", true)]
        private IConfigurationBlock _configurationBlock;

        /// <summary>
        /// Both child collections are created once and are read-only references; callers change
        /// their contents, not the collections themselves.
        /// </summary>
        private readonly EntityCollection<FacilityMaterialCostCategory> _facilityMaterialCostCategories = new EntityCollection<FacilityMaterialCostCategory>();
        private readonly EntityCollection<CostEffectiveDate> _costEffectiveDates = new EntityCollection<CostEffectiveDate>();
        #endregion
        #region Constructors

        public MaterialCostCategory()
        {
        }

        /// <summary>
        /// A material cost category is linked to a configuration block as a default value.
        /// </summary>
        [Obsolete]
        public MaterialCostCategory(Guid configurationBlockId)
        {
            // Sets only the id; the ConfigurationBlock link stays null.
            _configurationBlockId = configurationBlockId;
        }

        public MaterialCostCategory(string name, IConfigurationBlock block)
        {
            _name = name;
            _configurationBlock = block;
            // block is dereferenced here, so passing null throws.
            _configurationBlockId = block.Id;
        }

        /// <summary>
        /// Costing entity initializing using an identifier.
        /// </summary>
        /// <param name="materialCostCategoriesId">Identifier corresponding to the database record.</param>
        /// <param name="name">Scoping name of the entity </param>
        /// <param name="description">Description</param>
        /// <param name="note">Note</param>
        /// <param name="isDefault">Indicates default setting</param>
        /// <param name="configurationBlockId">Unit system identification</param>
        /// <param name="timestamp">Timestamp holding the last update on the corresponding database table record.</param>
        public MaterialCostCategory(Guid materialCostCategoriesId,
            string name, string description, string note, bool isDefault, 
            Guid configurationBlockId, SqlBinary timestamp)
            : base(materialCostCategoriesId)
        {
            _name = name;
            _description = description;
            _note = note;
            _isDefault = isDefault;
            _configurationBlockId = configurationBlockId;
            TimeStamp = timestamp;
        }
        #endregion

        /// <summary>
        /// Exposes the base Guid value as the <see cref="IMaterialCostCategory"/> identifier.
        /// </summary>
        Guid IMaterialCostCategory.Id
        {
            // Returns the base entity id field directly.
            get { return _id; }
        }

        #region Public Properties
        /// <summary>
        /// Gets or sets the name for an object that implements the
        /// <see cref="IMaterialCostCategory"/> interface.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set
            {
                // The raw value is compared with the stored trimmed value. Setting " Oak " when
                // "Oak" is stored still counts as a change: it stores "Oak" again and raises the
                // event.
                if (value != _name)
                {
                    // A null value is stored as an empty string. If the field is already null,
                    // assigning null counts as no change and the field stays null.
                    _name = string.Empty;
                    if (value != null)
                    {
                        _name = value.Trim();
                    }
                    OnPropertyChanged(PropertyName);
                }
            }
        }

        /// <summary>
        /// Gets or sets the description for an object that implements the
        /// <see cref="IMaterialCostCategory"/> interface.
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (value != _description)
                {
                    // Same trimming and null handling as Name: a null becomes an empty string.
                    _description = string.Empty;
                    if (value != null)
                    {
                        _description = value.Trim();
                    }
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// Gets or sets the note for an object that implements the
        /// <see cref="IMaterialCostCategory"/> interface.
        /// </summary>
        public string Note
        {
            get { return _note; }
            set
            {
                if (value != _note)
                {
                    // Same trimming and null handling as Name.
                    _note = string.Empty;
                    if (value != null)
                    {
                        _note = value.Trim();
                    }
                    OnPropertyChanged("Note");
                }
            }
        }

        /// <summary>
        /// Gets or sets a flag indicating if the entity is flagged as a default or not.
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
            set
            {
                if (value != _isDefault)
                {
                    _isDefault = value;
                    OnPropertyChanged("IsDefault");
                }
            }
        }

        /// <summary>
        /// Gets or sets the identifier corresponding to the database record
        /// containing the unit system used by this entity.
        /// </summary>
        public Guid ConfigurationBlockId
        {
            get { return _configurationBlockId; }
            set
            {
                if (_configurationBlockId != value)
                {
                    _configurationBlockId = value;
                    OnPropertyChanged("ConfigurationBlockId");
                }
            }
        }

        /// <summary>
        /// Returns the configuration block associated using the
        /// <see cref="ConfigurationBlockId" /> property.
        /// </summary>
        [Parent]
        public IConfigurationBlock ConfigurationBlock
        {
            get { return _configurationBlock; }
            internal set
            {
                // Compares references, not ids, so assigning a different object with the same id
                // still raises the change.
                if (!ReferenceEquals(_configurationBlock, value))
                {
                    _configurationBlock = value;
                    // Assigning null leaves ConfigurationBlockId at its previous value instead of
                    // clearing it.
                    if (_configurationBlock != null)
                    {
                        _configurationBlockId = _configurationBlock.Id;
                    }
                    OnPropertyChanged("ConfigurationBlock");
                }
            }
        }

        /// <summary>
        /// Gets the collection of Facilities where this Material Cost Category is used.
        /// </summary>
        public EntityCollection<FacilityMaterialCostCategory> MaterialCostCategoryFacilities
        {
            // These facility assignments link this category to facilities; Copy rewrites their ids
            // and category id.
            get { return _facilityMaterialCostCategories; }
        }

        /// <summary>
        /// Gets the collection of Cost Effective Dates of this Material Cost Category.
        /// </summary>
        public EntityCollection<CostEffectiveDate> CostEffectiveDates
        {
            get { return _costEffectiveDates; }
        }

        #endregion Public Properties

        #region Internal Methods.

        internal MaterialCostCategory Copy()
        {
            // The copy's id is set before the loops so the facility assignments below receive the
            // new category id.
            var copy = (MaterialCostCategory) Clone();
            copy.Id = Guid.NewGuid();
            foreach (var cef in copy.CostEffectiveDates)
            {
                // Each cost-effective date gets a fresh id and is pointed back to the copy, so the
                // copied children refer to the new category and not to the source.
                cef.Id = Guid.NewGuid();
                cef.MaterialCostCategory = copy;
            }
            foreach (var f in copy.MaterialCostCategoryFacilities)
            {
                f.Id = Guid.NewGuid();
                // Only the foreign-key id is set here, because the facility assignment holds no
                // category object.
                f.MaterialCostCategoriesId = copy.Id;
            }
            return copy;
        }

        #endregion Public Methods.
    }

    /// <summary>
    /// Assignment of a material cost category to a facility.
    /// </summary>
    [Serializable]
    public class FacilityMaterialCostCategory : CacheableEntity, IParentId
    {
        #region Members

        private bool _isDefault;
        private Guid _facilityId;
        private DateTime? _effectiveDate;

        #endregion Members

        #region Public Properties

        public Guid FacilityId
        {
            get { return _facilityId; }
            set { Set(ref _facilityId, value, "FacilityId"); }
        }

        /// <summary>
        /// Plain auto-property: unlike the other properties it raises no change notification.
        /// </summary>
        public Guid MaterialCostCategoriesId { get; set;  }

        public bool IsDefault
        {
            get { return _isDefault; }
            set { Set(ref _isDefault, value, "IsDefault"); }
        }

        public DateTime? EffectiveDate
        {
            get { return _effectiveDate; }
            set { Set(ref _effectiveDate, value, "EffectiveDate"); } 
        }

        public Guid ParentId
        {
            // Through IParentId the facility is reported as the parent, so this is the facility
            // id, not the category id.
            get { return _facilityId; }
        }

        #endregion Public Properties

        /// <summary>
        /// Constructor.
        /// </summary>
        public FacilityMaterialCostCategory()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FacilityMaterialCostCategory(Guid facilityId, Guid materialCostCategoriesId)
            : this()
        {
            // Goes through the FacilityId setter, so a change notification fires during
            // construction.
            FacilityId = facilityId;
            MaterialCostCategoriesId = materialCostCategoriesId;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FacilityMaterialCostCategory(Guid facilityId, Guid materialCostCategoriesId, bool isDefault, DateTime? effectiveDate)
            : this()
        {
            FacilityId = facilityId;
            MaterialCostCategoriesId = materialCostCategoriesId;
            // The default flag and date are written to the fields directly, so only FacilityId
            // raises a notification in this constructor.
            _isDefault = isDefault;
            _effectiveDate = effectiveDate;

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FacilityMaterialCostCategory(Guid id, Guid facilityId, Guid materialCostCategoriesId, bool isDefault, SqlBinary timeStamp, DateTime? effectiveDate)
            : base (id)
        {
            // Database-loading constructor: it takes the stored id and timestamp from the caller.
            FacilityId = facilityId;
            MaterialCostCategoriesId = materialCostCategoriesId;
            _isDefault = isDefault;
            TimeStamp = timeStamp;
            _effectiveDate = effectiveDate;
        }
    }

    /// <summary>
    /// The Obsolete attribute has its error flag set, so any code that references this class fails
    /// to compile.
    /// </summary>
    [Serializable]
    [Obsolete("Class is not used but is left to support opening some very old AP jobs.", true)]
    internal class MaterialCostCategoryFacility
    {
        public MaterialCostCategoryFacility() {}
    }

    /// <summary>
    /// Concrete cost for materials not costed by stock length; its costing method is Quantity,
    /// optionally combined with Aggregate.
    /// </summary>
    [Serializable]
    public class NonStockLengthMaterialCost : MaterialCost
    {
        public NonStockLengthMaterialCost()
        {
        }

        /// <summary>
        /// (database loading constructor)
        /// </summary>
        public NonStockLengthMaterialCost(Guid materialCostId, CostingMethods costingMethod, float cost, float price, bool isUsedForCosting, bool isStocked, Guid materialId, Guid costEffectiveDateId, CostingUnitBaseType basedUnitsType, SqlBinary timestamp) : base (materialCostId, costingMethod, cost, price, isUsedForCosting, isStocked, materialId, costEffectiveDateId, basedUnitsType, timestamp)
        {
        }

        /// <summary>
        /// The isAggregate flag is turned into a method: true gives Aggregate | Quantity, false
        /// gives Quantity alone.
        /// </summary>
        public NonStockLengthMaterialCost(bool isUsedForCosting, float cost, float price, Material parentMaterial, CostEffectiveDate costEffectiveDate, CostingUnitBaseType basedUnitsType, bool isAggregate) :
            base(isAggregate ? CostingMethods.Aggregate | CostingMethods.Quantity : CostingMethods.Quantity, cost, price, parentMaterial, costEffectiveDate, basedUnitsType)
        {
            // The base constructor for live objects takes no costing flag, so it is written to the
            // field here, with no change notification.
            _isUsedForCosting = isUsedForCosting;
        }
    }
}
