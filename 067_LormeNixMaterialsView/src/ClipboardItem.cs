/*
 * Makes serializable snapshots of cost values. The base class copies a cost, price, unit base
 * type, stocked and costing flags, and costing method. The length subclass adds stock length and
 * usage. The product subclass adds a material id and, for stock-length products only, one length
 * snapshot per entry in the source's length cost collection. All scalar fields are readonly and
 * set only in constructors, so a snapshot keeps its values when the source handle changes later.
 */
using System;
using LormeNix.Materials.ModelAccess;

using StockLengthUsageTypes = LormeNix.Materials.Common.StockLengthUsageTypes;
using CostingMethodType = LormeNix.Materials.Common.CostingMethod;
using CostingUnitBaseType = LormeNix.Materials.Common.CostingUnitBaseType;

namespace LormeNix.Materials.View
{
    [Serializable]
    internal class ClipboardCostItem
    {
        private readonly float _cost;
        private readonly float _price;
        private readonly CostingUnitBaseType _unitBaseType;
        private readonly bool _isStocked;
        private readonly bool _isUsedForCosting;
        private readonly CostingMethodType _costingMethod;

        public float Cost
        {
            get { return _cost; }
        }

        public float Price
        {
            get { return _price; }
        }

        public CostingUnitBaseType UnitBaseType
        {
            get { return _unitBaseType; }
        }

        public bool IsStocked
        {
            get { return _isStocked; }
        }

        public bool IsUsedForCosting
        {
            get { return _isUsedForCosting; }
        }

        public CostingMethodType CostingMethod
        {
            get { return _costingMethod; }
        }

        public ClipboardCostItem(float cost,
                                 float price,
                                 CostingUnitBaseType unitBaseType,
                                 bool isStocked,
                                 bool isUsedForCosting,
                                 CostingMethodType costingMethod)
        {
            // Each field is a value copied from the arguments, so the item holds no reference to
            // the object it was built from.
            _cost = cost;
            _price = price;
            _unitBaseType = unitBaseType;
            _isStocked = isStocked;
            _isUsedForCosting = isUsedForCosting;
            _costingMethod = costingMethod;
        }
    }

    [Serializable]
    internal class ClipboardLengthCostItem : ClipboardCostItem
    {
        private readonly float _stockLength;
        private readonly StockLengthUsageTypes _usage;

        public float StockLength
        {
            get { return _stockLength; }
        }

        public StockLengthUsageTypes Usage
        {
            get { return _usage; }
        }

        /// <summary>
        /// The costing method passed to the base is always StockLength, whatever the handle
        /// reports, because a length cost only exists under stock-length costing.
        /// </summary>
        public ClipboardLengthCostItem(LengthCostHandle lengthCost)
            : base(lengthCost.Cost,
                   lengthCost.Price,
                   lengthCost.UnitBaseType,
                   lengthCost.IsStocked,
                   lengthCost.IsUsedForCosting,
                   CostingMethodType.StockLength)
        {
            _stockLength = lengthCost.StockLength;
            _usage = lengthCost.Usage;
        }
    }

    [Serializable]
    internal class ClipboardProductCostItem : ClipboardCostItem
    {
        private readonly System.Guid _id;
        public System.Guid Id
        {
            get { return _id; }
        }

        public System.Collections.Generic.List<ClipboardLengthCostItem> LengthCosts
        {
            get { return _lengthCosts; }
        }
        /// <summary>
        /// The list is created at declaration, so LengthCosts is never null: it is simply empty for
        /// items with no length costs.
        /// </summary>
        private readonly System.Collections.Generic.List<ClipboardLengthCostItem> _lengthCosts = new System.Collections.Generic.List<ClipboardLengthCostItem>();

        /// <summary>
        /// This constructor copies no length costs, even when item.CostingMethod is StockLength, so
        /// the list stays empty.
        /// </summary>
        public ClipboardProductCostItem(SingleCostInfo item)
            : base(item.Cost,
                   item.Price,
                   item.UnitBase.Type,
                   item.IsStocked,
                   item.IsUsedForCosting,
                   item.CostingMethod)
        {
            _id = item.Id;
        }

        public ClipboardProductCostItem(ProductCostHandle productCost)
            : base(productCost.Cost,
                   productCost.Price,
                   productCost.UnitBaseType,
                   productCost.IsStocked,
                   productCost.IsUsedForCosting,
                   productCost.CostingMethod)
        {
            // The id comes from the handle's MaterialID, so both constructors fill Id with a
            // material identifier.
            _id = productCost.MaterialID;

            // For example, a StockLength product with three length costs yields three
            // ClipboardLengthCostItem entries. A product with any other costing method yields
            // none, even if its collection holds entries.
            if (productCost.CostingMethod == CostingMethodType.StockLength)
            {
                foreach (var item in productCost.LengthCostCollection)
                    _lengthCosts.Add(new ClipboardLengthCostItem(item));
            }
        }
    }
}
