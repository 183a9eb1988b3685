/*
 * Wraps one material's product cost record as a bindable row, showing cost and price in an
 * external unit while the record stores them in an internal unit. The Cost and Price setters round
 * to two decimals, convert the value back through the current unit base, write it into the
 * ProductCostHandle and raise PropertyChanged, while IsUsedForCosting and IsStocked read and write
 * the record directly. Changing UnitBase converts the stored values to the new unit through
 * MaterialApi's converter, using the lazily built material dimension, and then reloads Cost and
 * Price from the record. A second constructor builds an aggregate entry on top of the first, with
 * its own id, name and quantity and the material recorded as parent.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.ModelAccess;
using LormeNix.Materials.API;
using System;
using System.ComponentModel;
using LormeNix.Common.DataAccess;

namespace LormeNix.Materials.View
{
    public sealed class SingleCostInfo : HandleBase, ICostInfo, INotifyPropertyChanged
    {
        private readonly MaterialCategoryHandle _materialCategory;
        private readonly MaterialHandle _material;
        private MaterialDimension _dimension;
        private readonly ProductCostHandle _productCost;
        private readonly Guid _id;
        private readonly Guid _idParentMaterial;
        private object _image;
        private readonly string _name;
        private float _costExternal;
        private float _priceExternal;
        private UnitBaseHandle _unitBase;
        private int _quantity;

        public MaterialCategoryHandle MaterialCategory { get { return _materialCategory; } }
        public MaterialHandle Material { get { return _material; } }
        /// <summary>
        /// Built from the category and the shared data handle on first access and cached after
        /// that; in this class only unit base conversion in SetUnitBase reads it.
        /// </summary>
        public MaterialDimension Dimension { get { return _dimension ?? (_dimension = MaterialCategory.CreateDimension(_material, MMSController.DataHandle)); } }
        public Guid Id { get { return _id; } }
        public Guid ParentMaterialID { get { return _idParentMaterial; } }
        public object Image
        {
            get { return _image; }
            set
            {
                if (value != _image)
                {
                    _image = value;
                    OnPropertyChanged("Image");
                }
            }
        }
        public string Name { get { return _name; } }
        public float Cost
        {
            get { return _costExternal; }
            set
            {
                // Rounding comes before the comparison, so a value of 2.004 against a stored 2.0
                // counts as no change and causes neither a write nor a notification.
                float newValue = (float)Math.Round(value, 2);
                if (newValue != _costExternal)
                {
                    _costExternal = newValue;
                    // The record keeps the internal-unit value, while the field keeps the rounded
                    // external value that is shown.
                    _productCost.Cost = _unitBase.ConvertToInternalUnit(_costExternal);
                    OnPropertyChanged("Cost");
                }
            }
        }
        public float Price
        {
            get { return _priceExternal; }
            set
            {
                float newValue = (float)Math.Round(value, 2);
                if (newValue != _priceExternal)
                {
                    _priceExternal = newValue;
                    _productCost.Price = _unitBase.ConvertToInternalUnit(_priceExternal);
                    OnPropertyChanged("Price");
                }
            }
        }
        public UnitBaseHandle UnitBase
        {
            get { return _unitBase; }
            set
            {
                if (value == null)
                    return;

                // Choosing a unit of the record's current type returns before any notification, so
                // re-selecting the same unit does nothing.
                if (value.Type == _productCost.UnitBaseType)
                    return;  // No change in unit base.

                // If conversion fails, _unitBase keeps the old handle, but PropertyChanged still
                // fires so that bindings read back the unchanged handle.
                if (SetUnitBase(value))
                    _unitBase = value;

                OnPropertyChanged("UnitBase");

                // The record may have been rewritten by SetUnitBase, so Cost and Price are
                // reloaded from it to show the numbers in the new unit.
                Cost = _unitBase.ConvertToExternalUnit(_productCost.Cost);
                Price = _unitBase.ConvertToExternalUnit(_productCost.Price);
            }
        }
        public string CostingBasedUnitDisplay { get { return _unitBase.DisplayName; } }
        public bool IsUsedForCosting
        {
            get { return _productCost.IsUsedForCosting; }
            set
            {
                if (value != _productCost.IsUsedForCosting)
                {
                    _productCost.IsUsedForCosting = value;
                    OnPropertyChanged("IsUsedForCosting");
                }
            }
        }
        public bool IsStocked
        {
            get { return _productCost.IsStocked; }
            set
            {
                if (value != _productCost.IsStocked)
                {
                    _productCost.IsStocked = value;
                    OnPropertyChanged("IsStocked");
                }
            }
        }
        public int Quantity
        {
            get { return _quantity; }
            set
            {
                if (value != _quantity)
                {
                    _quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }
        public CostingMethod CostingMethod { get { return _productCost.CostingMethod; } }

        public SingleCostInfo(MaterialCategoryHandle materialCategory, MaterialHandle material, ProductCostHandle productCost)
        {
            _materialCategory = materialCategory ?? throw new ArgumentNullException("materialCategory");
            _material = material ?? throw new ArgumentNullException("material");
            _productCost = productCost ?? throw new ArgumentNullException("productCost");
            _id = _material.Id;
            _idParentMaterial = Guid.Empty;
            _name = _material.Name;
            _unitBase = GetUnitBaseHandle();

            // Going through the setters rounds the values and writes them back to the record in
            // internal units.
            Cost = _unitBase.ConvertToExternalUnit(_productCost.Cost);
            Price = _unitBase.ConvertToExternalUnit(_productCost.Price);
            // A single material counts as one; the aggregate constructor replaces this value.
            _quantity = 1;
        }

        public SingleCostInfo(Guid idAggregate, string name, int quantity, MaterialCategoryHandle materialCategory, MaterialHandle material, ProductCostHandle productCost)
            : this(materialCategory, material, productCost)
        {
            // The chained constructor runs first, so these assignments overwrite its id, name and
            // quantity, and a non-empty ParentMaterialID marks the entry as part of an aggregate.
            _id = idAggregate;
            _idParentMaterial = _material.Id;
            _name = name;
            _quantity = quantity;
        }

        private UnitBaseHandle GetUnitBaseHandle()
        {
            // Per-area units are allowed only when the category's shape is Arch.
            bool isUnitPerAreaAllowed = _materialCategory.ShapeItem.Shape == ShapeType.Arch;
            return UnitBaseHandle.Get(_productCost.UnitBaseType, isUnitPerAreaAllowed);
        }

        private bool SetUnitBase(UnitBaseHandle newUnitBase)
        {
            // A unit of the same type, or None, counts as success without touching the record, and
            // the caller then stores the new handle.
            if (_productCost.UnitBaseType == newUnitBase.Type || newUnitBase == UnitBaseHandle.None)
                return true;

            UnitBaseHandle oldUnitBase = GetUnitBaseHandle();
            // With no old unit there is nothing to convert, so only the unit type is switched.
            if(oldUnitBase == UnitBaseHandle.None)
            {
                _productCost.UnitBaseType = newUnitBase.Type;
                return true;
            }

            float length = this.Dimension.Length;
            bool result = false;
            // A zero cost has no price-to-cost ratio to keep, so only the price is converted; this
            // also avoids dividing by zero below.
            if (_productCost.Cost == 0)
            {
                if (MaterialApi.Instance.CostPerConverter(out float newCost, newUnitBase, _productCost.Price, oldUnitBase, this.Dimension, length, 1))
                {
                    _productCost.Price = newCost;
                    _productCost.UnitBaseType = newUnitBase.Type;
                    result = true;
                }
            }
            else
            {
                if (MaterialApi.Instance.CostPerConverter(out float newCost, newUnitBase, _productCost.Cost, oldUnitBase, this.Dimension, length, 1))
                {
                    // Keeps the markup: cost 10 and price 15 give a ratio of 1.5, so a converted
                    // cost of 4 leads to a price of 6.
                    float priceMarkupMultiplier = _productCost.Price / _productCost.Cost;
                    _productCost.Cost = newCost;
                    _productCost.Price = _productCost.Cost * priceMarkupMultiplier;
                    _productCost.UnitBaseType = newUnitBase.Type;
                    result = true;
                }
            }

            // False means the converter failed and the record was left unchanged.
            return result;
        }

        public void ChangeCost(ChangeCostingAction action, float change)
        {
            // The result goes through the Cost setter, so it is rounded, converted and written to
            // the record.
            Cost = action.ApplyChange(Cost, change);
        }

        public void ChangePrice(ChangeCostingAction action, float change)
        {
            Price = action.ApplyChange(Price, change);
        }

        public void ChangePriceBasedOnCost(ChangeCostingAction action, float change)
        {
            // Applies the change to the current cost rather than to the old price and stores the
            // result as the new price.
            Price = action.ApplyChange(Cost, change);
        }
    }
}
