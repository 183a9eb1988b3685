/*
 * Edits one stock-length row of material costing, spread over one or more product costs that each
 * hold a length cost at that stock length and usage. Each pairing is wrapped in a
 * ProductLengthCost, and the row's setters for usage, cost, price, stocked and costing flags write
 * straight through to every wrapped length cost. When all entries agree, the row shows a single
 * value; when they differ, the unit base, flags and external cost or price become null. Cost and
 * price are held in external display units, rounded to two decimals, and converted to and from
 * internal units through the common unit base, or through each entry's own unit base when there is
 * none. Unit-base changes, bulk cost and price changes and deletion all act on every entry, and
 * then the shared display values are worked out again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LormeNix.Materials.API;
using LormeNix.Materials.ModelAccess;

using LormeNix.Foundation.Units;
using LormeNix.MaterialManagement.Resources;

using LormeNix.Infrastructure.Resources;
using LormeNix.Materials.Common;
using LormeNix.Materials.View.ViewModels;

namespace LormeNix.Materials.View
{
    public sealed class LengthCostItem : HandleBase
    {
        #region Fields

        /// <summary>
        /// Product costs whose length cost collections contain this row; these are used for the
        /// count and by Delete.
        /// </summary>
        private readonly List<ProductCostHandle> _productCosts;
        private readonly float _stockLength;
        /// <summary>
        /// Entries that every setter writes through to; all stored values live in the underlying
        /// length costs.
        /// </summary>
        private readonly List<ProductLengthCost> _productLengthCosts;
        private StockLengthUsageTypes _usage;
        private float? _costExternal;
        private float? _priceExternal;
        /// <summary>
        /// Null means the entries use different unit bases, and each conversion then falls back to
        /// the entry's own unit base.
        /// </summary>
        private UnitBaseHandle _unitBase;
        /// <summary>
        /// Null means the entries disagree on this flag.
        /// </summary>
        private bool? _isUsedForCosting;
        private bool? _isStocked;

        #endregion

        #region Properties

        public float StockLength
        {
            get { return _stockLength; }
        }

        public StockLengthUsageTypes Usage
        {
            get { return _usage; }
            set
            {
                if (value != _usage)
                {
                    _usage = value;

                    // Each underlying length cost takes the new usage before the change is
                    // announced.
                    _productLengthCosts.ForEach(mc => mc.SetUsage(_usage));
                    OnPropertyChanged("Usage");
                }
            }
        }

        public int LengthCostCount
        {
            // Counts the product costs that hold a length cost at this stock length with the
            // current usage flags.
            get { return _productCosts.Count(m => m.HasStockLength(_stockLength, _usage)); }
        }

        public bool IsRandomLength
        {
            // The stock length is compared with a flag value rather than being a real length.
            get { return _stockLength == LengthCostHandle.RandomLengthFlag; }
        }

        public bool IsOverLength
        {
            get { return _stockLength == LengthCostHandle.OverLengthFlag; }
        }

        public bool IsPrecut
        {
            get { return _usage.HasFlag(StockLengthUsageTypes.Precut); }
            // Goes through the Usage setter so the new flags reach every entry and raise the
            // change notification.
            set { Usage = HandleUsageFlagSet(StockLengthUsageTypes.Precut, value); }
        }

        public bool IsRegular
        {
            get { return _usage.HasFlag(StockLengthUsageTypes.Regular); }
            set { Usage = HandleUsageFlagSet(StockLengthUsageTypes.Regular, value); }
        }

        public bool IsTurboweb
        {
            get { return _usage.HasFlag(StockLengthUsageTypes.Turboweb); }
            set { Usage = HandleUsageFlagSet(StockLengthUsageTypes.Turboweb, value); }
        }

        public float? CostExternal
        {
            get { return _costExternal; }
            set
            {
                // Rounds before comparing, so 1.234 and 1.23 are treated as the same value and no
                // update is made.
                var v = value == null ? (float?)null : (float)Math.Round(value.Value, 2);
                if (v != _costExternal)
                {
                    _costExternal = v;

                    // A null value means the entries differ; nothing is written to them, and only
                    // the shown value is cleared.
                    if (_costExternal.HasValue)
                    {
                        var ev = _costExternal.Value;
                        foreach (var productLengthCost in _productLengthCosts)
                        {
                            // The value is converted per entry when the row has no common unit
                            // base.
                            var unitBase = _unitBase ?? UnitBaseHandle.Get(productLengthCost.UnitBaseType, false);
                            productLengthCost.Cost = unitBase.ConvertToInternalUnit(ev);
                        }
                    }

                    OnPropertyChanged("CostExternal");
                }
            }
        }

        internal float CostInternal
        {
            get
            {
                // Gives 0 when the unit bases are mixed or the cost is null.
                return _unitBase != null && _costExternal != null
                           ? _unitBase.ConvertToInternalUnit(_costExternal.Value)
                           : 0f;
            }
        }

        public float? PriceExternal
        {
            get { return _priceExternal; }
            set
            {
                // Same rounding and write-through as CostExternal, applied to the price.
                var v = value == null ? (float?)null : (float)Math.Round(value.Value, 2);
                if (v != _priceExternal)
                {
                    _priceExternal = v;

                    if (_priceExternal.HasValue)
                    {
                        var ev = _priceExternal.Value;
                        foreach (var productLengthCost in _productLengthCosts)
                        {
                            var unitBase = _unitBase ?? UnitBaseHandle.Get(productLengthCost.UnitBaseType, false);
                            productLengthCost.Price = unitBase.ConvertToInternalUnit(ev);
                        }
                    }

                    OnPropertyChanged("PriceExternal");
                }
            }
        }

        internal float PriceInternal
        {
            get
            {
                return _unitBase != null && _priceExternal != null
                           ? _unitBase.ConvertToInternalUnit(_priceExternal.Value)
                           : 0f;
            }
        }

        public UnitBaseHandle UnitBase
        {
            get { return _unitBase; }
        }

        public string CostingBasedUnitDisplay
        {
	        // Null when the entries use different unit bases.
	        get { return _unitBase?.DisplayName; }
        }

        public bool? IsUsedForCosting
        {
            get { return _isUsedForCosting; }
            set
            {
                if (value != _isUsedForCosting)
                {
                    _isUsedForCosting = value;
                    // A null value leaves the entries unchanged.
                    if (_isUsedForCosting != null)
                    {
                        bool isUsedForCosting = _isUsedForCosting.Value;
                        _productLengthCosts.ForEach(mc => mc.IsUsedForCosting = isUsedForCosting);
                    }
                    OnPropertyChanged("IsUsedForCosting");
                }
            }
        }

        public bool? IsStocked
        {
	        get { return _isStocked; }
	        set
	        {
		        if (value != _isStocked)
		        {
			        _isStocked = value;
			        if (_isStocked != null)
			        {
				        bool isStocked = _isStocked.Value;
				        _productLengthCosts.ForEach(mc => mc.IsStocked = isStocked);
			        }
			        OnPropertyChanged("IsStocked");
		        }
	        }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Builds a row from a single product cost and length cost pair.
        /// </summary>
        public LengthCostItem(ProductCostHandle productCost, LengthCostHandle lengthCost)
        {
            if (productCost == null) { throw new ArgumentNullException("productCost"); }
            if (lengthCost == null) { throw new ArgumentNullException("lengthCost"); }

            _productCosts = new List<ProductCostHandle> { productCost };

            _stockLength = lengthCost.StockLength;
            _usage = lengthCost.Usage;

            _productLengthCosts = new List<ProductLengthCost> { new ProductLengthCost(productCost, lengthCost) };

            _unitBase = UnitBaseHandle.Get(lengthCost.UnitBaseType, false);
            _isUsedForCosting = lengthCost.IsUsedForCosting;
            _isStocked = lengthCost.IsStocked;

            // The setter converts the rounded external value back and stores it on the length
            // cost, so the internal cost can change slightly because of the rounding.
            CostExternal = _unitBase.ConvertToExternalUnit(lengthCost.Cost);
            PriceExternal = _unitBase.ConvertToExternalUnit(lengthCost.Price);
        }

        public LengthCostItem(float stockLength, StockLengthUsageTypes usage,
                              IEnumerable<ProductCostHandle> productCosts, IEnumerable<ProductLengthCost> productLengthCosts)
        {
            // Both sequences are copied into lists before Init reads them; a null sequence throws
            // ArgumentNullException.
            var productCostsList = productCosts != null ? productCosts.ToList() : null;
            if (productCostsList == null) { throw new ArgumentNullException("productCosts"); }
            _productCosts = productCostsList;

            var productLengthCostsList = productLengthCosts != null ? productLengthCosts.ToList() : null;
            if (productLengthCostsList == null) { throw new ArgumentNullException("productLengthCosts"); }
            _productLengthCosts = productLengthCostsList;

            _stockLength = stockLength;
            _usage = usage;

            Init();
        }

        #endregion

        private void Init()
        {
            // With no entries the row shows no unit base, unset flags and zero cost and price, and
            // nothing is written anywhere.
            if (_productLengthCosts.Count == 0)
            {
                _unitBase = UnitBaseHandle.None;
                _isUsedForCosting = false;
                _isStocked = false;
                CostExternal = 0.0f;
                PriceExternal = 0.0f;
            }
            else
            {
                // For example, two entries priced by the same unit base give that unit base, while
                // one entry per piece and one by length give null.
                _unitBase = _productLengthCosts.All(c => c.UnitBaseType == _productLengthCosts[0].UnitBaseType)
                                ? UnitBaseHandle.Get(_productLengthCosts[0].UnitBaseType, false)
                                : null;
                _isUsedForCosting = _productLengthCosts.All(c => c.IsUsedForCosting == _productLengthCosts[0].IsUsedForCosting)
                                ? (bool?)_productLengthCosts[0].IsUsedForCosting
                                : null;
                _isStocked = _productLengthCosts.All(c => c.IsStocked == _productLengthCosts[0].IsStocked)
                                ? (bool?)_productLengthCosts[0].IsStocked
                                : null;
                CostInternalToExternal();
                PriceInternalToExternal();
            }
        }

        private void CostInternalToExternal()
        {
            CostExternal = GetCommonExternalCostOrPrice(isCost: true);
        }

        private void PriceInternalToExternal()
        {
            PriceExternal = GetCommonExternalCostOrPrice(isCost: false);
        }

        /// <summary>
        /// Returns the converted value when every entry gives exactly the same figure, and null
        /// when there are no entries or any entry differs. For example, 2.5 and 2.5 give 2.5, while
        /// 2.5 and 3.0 give null. The setter that receives the result rounds it.
        /// </summary>
        private float? GetCommonExternalCostOrPrice(bool isCost)
        {
            float? external = null;
            if (_productLengthCosts.Count > 0)
            {
                foreach (var unit in _productLengthCosts)
                {
                    UnitBaseHandle unitBase = _unitBase ?? UnitBaseHandle.Get(unit.UnitBaseType, false);
                    var thisExternal = unitBase.ConvertToExternalUnit(unit.GetCostOrPrice(isCost));
                    if (external == null)
                    {
                        external = thisExternal;
                    }
                    else if (thisExternal != external.Value)
                    {
                        external = null;
                        break;
                    }
                }
            }
            return external;
        }

        private StockLengthUsageTypes HandleUsageFlagSet(StockLengthUsageTypes flag, bool setValue)
        {
            // Setting ORs the flag in and clearing masks it out; for example, Regular|Precut with
            // Precut cleared gives Regular.
            return setValue
                       ? _usage | flag
                       : (_usage & ~flag);
        }

        /// <summary>
        /// Removes the length cost at this stock length and usage from each product cost's
        /// collection; the row's own entry list is not changed.
        /// </summary>
        public void Delete()
        {
            foreach (ProductCostHandle productCost in _productCosts)
            {
                productCost.LengthCostCollection.RemoveCost(_stockLength, _usage);
            }
        }

        /// <summary>
        /// Returns an empty list when there is nothing to do and when the change has run. It
        /// returns every entry name, without changing anything, when Piece is requested for a
        /// random-length or over-length row. Entries that fail to convert are listed in a warning
        /// dialog, and the row's unit base is then worked out again from what the entries actually
        /// hold.
        /// </summary>
        public IEnumerable<string> SetUnitBase(UnitBaseHandle newUnitBase)
        {
            // Stupid checks
            if (newUnitBase == _unitBase || newUnitBase == null)
            {
                return Enumerable.Empty<string>();
            }
            if (newUnitBase == UnitBaseHandle.Piece)
            {
                if (IsRandomLength || IsOverLength)
                {
                    // This is a lazy projection over the entry list and is evaluated only when the
                    // caller enumerates it.
                    return _productLengthCosts.Select(plc => plc.Name);
                }
            }

            // Update our LengthCosts
            var failed = new List<string>();
            foreach (ProductLengthCost plc in _productLengthCosts)
            {
                if (!SetUnitBase(plc, newUnitBase))
                {
                    failed.Add(plc.Name);
                }
            }

            // Deal with failures, otherwise just update to the newUnitBase
            if (failed.Any())
            {
                // The stock length is shown in the scheme's "Small" external length unit in the
                // failure message.
                ExternalUnit<LengthMeasurementUnit> small = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit<LengthMeasurementUnit>("Small");
                var msg = string.Format(LormeNix.MaterialManagement.Resources.Resource.MaterialCosting_UnitBaseChangeFailed, UnitsAPI.ConvertToExternal(_stockLength, small));

                var failedMaterials = failed.Select(name => new ItemValue(name)).ToList();
                var listMsgBox = new ItemsListMessageBox
                {
                    ViewModel = new ItemsListMessageBoxViewModel(new System.Windows.Data.ListCollectionView(failedMaterials), msg, LormeNix.Infrastructure.Resources.Resource.MessageBox_Warning, System.Windows.Visibility.Hidden)
                };
                MaterialManagementUIHelpers.SetParentWinHnd(listMsgBox, new IntPtr(0));

                listMsgBox.ShowDialog();

                // After a partial failure the entries can hold mixed unit bases, so the common
                // unit base is checked again and becomes null if they differ.
                CostingUnitBaseType baseUnitBase = _productLengthCosts[0].UnitBaseType;

                _unitBase = _productLengthCosts.All(c => c.UnitBaseType == baseUnitBase)
                                ? UnitBaseHandle.Get(baseUnitBase, false)
                                : null;
            }
            else
            {
                _unitBase = newUnitBase;
            }
            // Conversion changed the internal values, so the shared cost and price shown for the
            // row are rebuilt.
            CostInternalToExternal();
            PriceInternalToExternal();

            OnPropertyChanged("UnitBase");
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Converts one entry. It returns true without changing anything when the entry already
        /// uses the target or the target is None, and false when the conversion is not allowed or
        /// the converter fails, again leaving the entry unchanged.
        /// </summary>
        private bool SetUnitBase(ProductLengthCost productLengthCost, UnitBaseHandle newUnitBase)
        {
            // Same unit base, easy
            if (productLengthCost.UnitBaseType == newUnitBase.Type || newUnitBase == UnitBaseHandle.None)
            {
                return true;
            }

            UnitBaseHandle under = UnitBaseHandle.Get(productLengthCost.UnitBaseType, false);
            // Can't change to new unit base?
            if (newUnitBase == UnitBaseHandle.Piece)
            {
                if (IsRandomLength || IsOverLength)
                {
                    return false;
                }
            }
            // An entry with no unit base has no basis to convert from, so it only takes the new
            // type and keeps its values.
            if (under == UnitBaseHandle.None)
            {
                productLengthCost.UnitBaseType = newUnitBase.Type; // Will become updated visually of course
                return true;
            }

            // Fixed lengths pass their stock length to the converter, while random and over-length
            // rows pass 1.
            float lengthFactor = productLengthCost.LengthCost.IsOverLength || productLengthCost.LengthCost.IsRandomLength
                                 ? 1.0f
                                 : productLengthCost.LengthCost.StockLength;

            bool success = false;
            // With zero cost the price is converted directly, which also avoids dividing by zero
            // in the markup step below.
            if (productLengthCost.Cost == 0)
            {
                // No cost, so base on price
                float converted;
                if (MaterialApi.Instance.CostPerConverter(out converted, newUnitBase, productLengthCost.Price, under,
                                             productLengthCost.Dimension, lengthFactor, 1))
                {
                    productLengthCost.Price = converted;
                    productLengthCost.UnitBaseType = newUnitBase.Type;
                    success = true;
                }
            }
            else
            {
                float converted;
                if (MaterialApi.Instance.CostPerConverter(out converted, newUnitBase, productLengthCost.Cost, under,
                                             productLengthCost.Dimension, lengthFactor, 1))
                {
                    // Always try to keep the same markup if possible
                    float markup = productLengthCost.Price/productLengthCost.Cost;

                    productLengthCost.Cost = converted;
                    productLengthCost.Price = productLengthCost.Cost*markup;
                    productLengthCost.UnitBaseType = newUnitBase.Type;
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Checks that the external value, once converted to internal units, stays below
        /// 9.999999e+09 in magnitude. With mixed unit bases every entry's conversion must pass, and
        /// an empty entry list passes.
        /// </summary>
        public bool IsValidCost(float externalValue)
        {
            if (_unitBase != null)
            {
                return Math.Abs(_unitBase.ConvertToInternalUnit(externalValue)) < 9.999999e+09f;
            }

            foreach (ProductLengthCost productLengthCost in _productLengthCosts)
            {
                if (Math.Abs(UnitBaseHandle.Get(productLengthCost.UnitBaseType, false).ConvertToInternalUnit(externalValue)) >=
                    9.999999e+09f)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The action is applied in external units for each entry and the result is stored back in
        /// internal units, so entries with different values each change from their own figure.
        /// </summary>
        public void ChangeCost(ChangeCostingAction action, float change)
        {
            foreach (ProductLengthCost productLengthCost in _productLengthCosts)
            {
                UnitBaseHandle unitBase = _unitBase ?? UnitBaseHandle.Get(productLengthCost.UnitBaseType, false);
                float v = unitBase.ConvertToExternalUnit(productLengthCost.Cost);
                v = action.ApplyChange(v, change);
                productLengthCost.Cost = unitBase.ConvertToInternalUnit(v);
            }
            CostInternalToExternal();
        }

        public void ChangePrice(ChangeCostingAction action, float change)
        {
            ChangePrice(action, change, false);
        }

        public void ChangePriceBasedOnCost(ChangeCostingAction action, float change)
        {
            ChangePrice(action, change, true);
        }

        /// <summary>
        /// When isBasedOnCost is true, the new price comes from each entry's cost rather than its
        /// current price.
        /// </summary>
        private void ChangePrice(ChangeCostingAction action, float change, bool isBasedOnCost)
        {
            foreach (ProductLengthCost productLengthCost in _productLengthCosts)
            {
                UnitBaseHandle unitBase = _unitBase ?? UnitBaseHandle.Get(productLengthCost.UnitBaseType, false);
                float v = unitBase.ConvertToExternalUnit(productLengthCost.GetCostOrPrice(isBasedOnCost));
                v = action.ApplyChange(v, change);
                productLengthCost.Price = unitBase.ConvertToInternalUnit(v);
            }
            PriceInternalToExternal();
        }

        /// <summary>
        /// Pairs one product cost with one of its length costs. Values are read from and written to
        /// the length cost handle, while the material details are looked up once and then cached.
        /// </summary>
        public class ProductLengthCost
        {
            private MaterialCategoryHandle _materialCategory;
            private MaterialHandle _material;
            private MaterialDimension _dimension;
            private readonly ProductCostHandle _productCost;
            private readonly LengthCostHandle _lengthCost;

            private MaterialCategoryHandle MaterialCategory
            {
                get
                {
                    if (_materialCategory == null)
                    {
                        // The category is found by ID in the shared data handle; a null result is
                        // not cached, so the lookup runs again on the next access.
                        _materialCategory = MMSController.DataHandle.MaterialCategoryCollection.Find(_productCost.MaterialCategoryID);
                    }
                    return _materialCategory;
                }
            }

            private MaterialHandle Material
            {
                get
                {
                    if (_material == null)
                    {
                        _material = MaterialCategory.FindMaterial(_productCost.MaterialID);
                    }
                    return _material;
                }
            }

            public MaterialDimension Dimension
            {
                get
                {
                    if (_dimension == null)
                    {
                        // The dimension is built from the category and material and is used by
                        // unit-base conversion.
                        _dimension = MaterialCategory.CreateDimension(Material, MMSController.DataHandle);
                    }
                    return _dimension;
                }
            }

            public ProductCostHandle ProductCost
            {
                get { return _productCost; }
            }

            public LengthCostHandle LengthCost
            {
                get { return _lengthCost; }
            }

            public string Name
            {
                get { return Material.Name; }
            }

            public float Cost
            {
                get { return _lengthCost.Cost; }
                set { _lengthCost.Cost = value; }
            }

            public float Price
            {
                get { return _lengthCost.Price; }
                set { _lengthCost.Price = value; }
            }

			public bool IsStocked
			{
				get { return _lengthCost.IsStocked; }
				set { _lengthCost.IsStocked = value; }
			}

	        public bool IsUsedForCosting
            {
                get { return _lengthCost.IsUsedForCosting; }
                set { _lengthCost.IsUsedForCosting = value; }
            }

            public CostingUnitBaseType UnitBaseType
            {
                get { return _lengthCost.UnitBaseType; }
                set { _lengthCost.UnitBaseType = value; }
            }

            public ProductLengthCost(ProductCostHandle productCost, LengthCostHandle lengthCost)
            {
                _productCost = productCost ?? throw new ArgumentNullException("productCost");
                _lengthCost = lengthCost ?? throw new ArgumentNullException("lengthCost");
            }

            public void SetUsage(StockLengthUsageTypes usage)
            {
                _lengthCost.Usage = usage;
            }

            public float GetCostOrPrice(bool isCost)
            {
                if (isCost)
                {
                    return Cost;
                }
                return Price;
            }
        }
    }
}
