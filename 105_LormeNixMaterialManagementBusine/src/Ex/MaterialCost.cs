/*
 * Holds one material's cost and price for a costing effective date, keeping each amount twice:
 * once in internal units and once in the external units of its UnitBaseHandle, with each setter
 * converting one form into the other. The static Create overloads choose the concrete subclass
 * from the costing method. The constructors derive the unit handle from the key's unit type and
 * from whether the material category's shape is flat. Subclasses supply validity, the backing
 * entity and material, the stock and costing flags, and the UpdateInternal steps that the public
 * Update methods call after writing the raw cost and price.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using LormeNix.MaterialManagement.BusinessEntities;
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using erp = LormeNix.MaterialManagement.BusinessEntities;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;

namespace LormeNix.MaterialManagement.BusinessModel.Ex
{
    public abstract class MaterialCost
    {
        /// <summary>
        /// Identity of this cost: its effective date, material, costing method, unit type and
        /// entity id; Id, MaterialId and the initial unit handle are all read from it.
        /// </summary>
        private readonly MaterialCostKey _key;

        private float _cost;

        private float _price;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal MaterialCost(MaterialCostKey key, CostEffectiveDateModel parent) {
            _key = key;
            // _parent must be assigned before the lookup below, because Parent reads this field.
            _parent = parent;

            // Walks four Parent levels up from the effective-date model to reach the material
            // category cache, indexed by the category in the material key; the category's
            // flat-shape test goes to UnitBaseHandle.Get together with the key's unit type.
            var matCat = Parent.Parent.Parent.Parent.MaterialCategoryCache[_key.MaterialKey.MaterialCategoryKey];
            _unitBase = UnitBaseHandle.Get(_key.UnitBaseType, matCat.Shape == ShapeType.Flat);
        }

        /// <summary>
        /// This is the constructor for pseudo MaterialCosts, which are used in Material Substitutions
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        internal MaterialCost(IMaterialModel material, UnitBaseHandle basedUnit, CostingMethod costingMethod) {
            // Builds its own key with a fresh entity id from Guid.NewGuid, so each pseudo cost
            // gets a distinct Id; no parent is set, so Parent is null, the category lookup of the
            // other constructors is skipped, the given unit handle is used as is, and cost and
            // price start at zero.
            var effKey = new EffectiveDateKey(Guid.Empty);
            _key = new MaterialCostKey(effKey, material.MaterialKey, costingMethod, basedUnit.Type, Guid.NewGuid());
            _unitBase = basedUnit;
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected MaterialCost(MaterialCost materialCost, CostEffectiveDateModel costEffectiveDateModel)
        {
            // The copy keeps the source's key, entity id included, but attaches to the new
            // effective-date model and recomputes the unit handle through that model's category
            // cache; cost and price are not copied by this constructor.
            _key = materialCost.Key;
            _parent = costEffectiveDateModel;

            var matCat = Parent.Parent.Parent.Parent.MaterialCategoryCache[_key.MaterialKey.MaterialCategoryKey];
            _unitBase = UnitBaseHandle.Get(_key.UnitBaseType, matCat.Shape == ShapeType.Flat);
        }

        public MaterialCostKey Key
        {
            get { return _key; }
        }

        public Guid Id {
            get { return _key.EntityID; }
        }

        public Guid MaterialId {
            get { return _key.MaterialKey.EntityID; }
        }

        /// <summary>
        /// Setting Cost refreshes ExternalCost through the unit handle, and ExternalCost's setter
        /// does the reverse, so the pair stays in step whichever side is written; Price and
        /// ExternalPrice work the same way.
        /// </summary>
        public float Cost {
            get { return _cost; }
            protected set {
                _cost = value;
                _externalCost = _unitBase.ConvertToExternalUnit(_cost);
            }
        }

        public float Price {
            get { return _price; }
            protected set {
                _price = value;
                _externalPrice = _unitBase.ConvertToExternalUnit(_price);
            }
        }

        private UnitBaseHandle _unitBase;
        public UnitBaseHandle UnitBase {
            get { return _unitBase; }
            // Swapping the unit handle keeps the internal cost and price and recomputes both
            // external values in the new unit.
            protected set { _unitBase = value;
                _externalCost = _unitBase.ConvertToExternalUnit(_cost);
                _externalPrice = _unitBase.ConvertToExternalUnit(_price);
            }
        }

        private float _externalCost;
        public float ExternalCost {
            get { return _externalCost; }
            set { _externalCost = value; _cost = _unitBase.ConvertToInternalUnit(_externalCost); }
        }

        private float _externalPrice;
        public float ExternalPrice {
            get { return _externalPrice; }
            set { _externalPrice = value; _price = _unitBase.ConvertToInternalUnit(_externalPrice); }
        }

        private readonly CostEffectiveDateModel _parent;
        internal CostEffectiveDateModel Parent {
            get { return _parent; }
        }

        [SuppressMessage("Microsoft.Security", "CA2113:SecureLateBindingMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        public static MaterialCost Create(MaterialCostKey key, CostEffectiveDateModel parentModel)
        {
            // Example: a key whose CostingMethod is StockLength yields a StockLengthMaterialCost;
            // any value outside the three known methods throws ArgumentOutOfRangeException.
            switch (key.CostingMethod) {
                case CostingMethod.Normal:
                return new NonStockLengthMaterialCost(key, parentModel);
                case CostingMethod.StockLength:
                return new StockLengthMaterialCost(key, parentModel);
                case CostingMethod.Aggregate:
				return new AggregateMaterialCost(key, parentModel);
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unknown Costing Method {0}.", key.CostingMethod));
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2113:SecureLateBindingMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        public static MaterialCost Create(ProductCostHandle productCost, CostEffectiveDateModel parentModel)
        {
            switch (productCost.CostingMethod) {
                case CostingMethod.Normal:
                    return new NonStockLengthMaterialCost(productCost, parentModel);
                case CostingMethod.StockLength:
                    // A product cost alone cannot build a stock-length cost; that case needs a
                    // LengthCostHandle through the three-argument overload.
                    throw new InvalidOperationException("CostingMethod.StockLength not supported - use Create(LengthCostHandle...) version instead");
                case CostingMethod.Aggregate:
                    return new AggregateMaterialCost(productCost, parentModel);
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unknown Costing Method {0}.", productCost.CostingMethod));
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2113:SecureLateBindingMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        public static MaterialCost Create(LengthCostHandle lengthCost, ProductCostHandle productCost, CostEffectiveDateModel parentModel)
        {
            // Always builds a stock-length cost, without checking the product cost's costing
            // method.
            return new StockLengthMaterialCost(lengthCost, productCost, parentModel);
        }

        [SuppressMessage("Microsoft.Security", "CA2113:SecureLateBindingMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        public static MaterialCost Create(erp.NonStockLengthMaterialCost mc, ProductCostHandle productCost, CostEffectiveDateModel parentModel)
        {
            // Same dispatch as the product-cost overload, with the existing entity passed along;
            // stock length again needs the overload that takes a LengthCostHandle.
            switch (productCost.CostingMethod) {
                case CostingMethod.Normal:
                    return new NonStockLengthMaterialCost(mc, productCost, parentModel);
                case CostingMethod.StockLength:
                    throw new InvalidOperationException("CostingMethod.StockLength not supported - use Create(StockLengthMaterialCost mc, LengthCostHandle...) version instead");
                case CostingMethod.Aggregate:
                    return new AggregateMaterialCost(mc, productCost, parentModel);
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unknown Costing Method {0}.", productCost.CostingMethod));
            }
        }

        [SuppressMessage("Microsoft.Security", "CA2113:SecureLateBindingMethods")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        public static MaterialCost Create(erp.StockLengthMaterialCost mc, LengthCostHandle lengthCost, CostEffectiveDateModel parentModel)
        {
            return new StockLengthMaterialCost(mc, lengthCost, parentModel);
        }
        public CostingUnitBaseType CostingBasedUnit {
			get { return UnitBase.Type; }
            // Setting goes through BasedUnits, which, unlike the constructors, ignores the
            // category's shape; UnitBase's setter then recomputes the external amounts.
            set { UnitBase = BasedUnits(value); }
        }

        /// <summary>
        /// Helper for subclasses that builds a MaterialCostKey, with the material key made from the
        /// category id first and then the material id.
        /// </summary>
        protected static MaterialCostKey ToKey(Guid entityId, Guid materialId, Guid matCatId, CostingUnitBaseType basedUnitsType, CostingMethod costingMethod, EffectiveDateKey effectiveDateKey)
        {
            var materialKey = new MaterialKey(matCatId, materialId);
            return new MaterialCostKey(effectiveDateKey, materialKey, costingMethod, basedUnitsType, entityId);
        }

        public abstract bool IsValid {
            get;
        }

        public abstract erp.MaterialCost Entity {
            get;
        }

        public abstract IMaterialModel Material {
            get;
        }

        public void Update(erp.MaterialCost materialCost)
        {
            // Writes the fields directly rather than through Cost and Price, so these assignments
            // leave ExternalCost and ExternalPrice untouched before UpdateInternal runs.
            _cost = materialCost.Cost; 
            _price = materialCost.Price;
            UpdateInternal(materialCost);
        }

        public void Update(float cost, float price, bool isStocked, bool isUsedForCosting, CostingUnitBaseType basedUnitsType)
        {
            _cost = cost; 
            _price = price;
            UpdateInternal(cost, price, isStocked, isUsedForCosting, basedUnitsType);
        }

        public abstract bool IsNormal { get; }

        public abstract bool IsStockLength { get; }

        public abstract bool IsAggregate { get; }

        public abstract bool IsStocked { get; }

        public abstract bool IsUsedForCosting { get; }

        public static UnitBaseHandle BasedUnits(CostingUnitBaseType basedUnit) {
            switch (basedUnit) {
				case CostingUnitBaseType.Actual_Volume: {
						return UnitBaseHandle.Actual_Volume;
					}
				case CostingUnitBaseType.Area: {
						// Area maps to the AreaSmall handle.
						return UnitBaseHandle.AreaSmall;
					}
				case CostingUnitBaseType.Box: {
						return UnitBaseHandle.Box;
					}
				case CostingUnitBaseType.Length: {
						return UnitBaseHandle.Length;
					}
				case CostingUnitBaseType.Nominal_Volume: {
						return UnitBaseHandle.Nominal_Volume;
					}
				case CostingUnitBaseType.None: {
						return UnitBaseHandle.None;
					}
				case CostingUnitBaseType.Piece: {
						return UnitBaseHandle.Piece;
					}
				case CostingUnitBaseType.Weight: {
						return UnitBaseHandle.Weight;
					}
                // Unrecognised values fall back to None rather than throwing.
                default:
                    return UnitBaseHandle.None;
            }
        }

        public abstract void Clear();

        /// <summary>
        /// Copy to another EffectiveDateModel. Note that the parent must be explicitly set.
        /// </summary>
        public abstract MaterialCost CopyTo(CostEffectiveDateModel effectiveDate);

        /// <summary>
        /// Each overload is called by the matching Update method after the cost and price fields
        /// have been written.
        /// </summary>
        protected abstract void UpdateInternal(erp.MaterialCost materialCost);
        protected abstract void UpdateInternal(float cost, float price, bool isStocked, bool isUsedForCosting, CostingUnitBaseType basedUnitsType);
    }
}
