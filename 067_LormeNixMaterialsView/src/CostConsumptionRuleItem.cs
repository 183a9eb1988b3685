/*
 * Presents one cost value for a material category and product type pair, backed by a
 * CostConsumptionRuleHandle that may not exist yet. An item built without a rule holds 0. It
 * creates a rule and adds it to the shared collection only the first time CostValue changes. An
 * item built from an existing rule starts from that rule's value and writes later changes through
 * to it.
 */
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
    public class CostConsumptionRuleItem : HandleBase
    {
        private readonly CostConsumptionRuleCollection _consumptionRuleCollection;
        /// <summary>
        /// Null until the first real change of CostValue on an item built without a rule. After
        /// that it is the handle already added to the collection, so later edits update it and
        /// never add a second rule.
        /// </summary>
        private CostConsumptionRuleHandle _rule;
        private CostWastageProductType _productType;

        private readonly MaterialCategoryHandle _materialCategory;
        public MaterialCategoryHandle MaterialCategory
        {
            get
            {
                return _materialCategory;
            }
        }

        private float _costValue;
        public float CostValue
        {
            get
            {
                return _costValue;
            }
            set
            {
                // This is exact float equality, so setting 0 on a fresh item returns here and
                // creates no rule for an untouched value.
                if (value == _costValue)
                {
                    return;
                }
                _costValue = value;
                OnPropertyChanged("CostValue");

                // create rule to store cost value on save
                if (_rule == null)
                {
                    _rule = new CostConsumptionRuleHandle();
                    _rule.MaterialCategoryId = _materialCategory.Id;
                    _rule.ProductType = _productType.ProductTypeEnum;
                    _rule.CostValue = _costValue;
                    _consumptionRuleCollection.Add(_rule);
                } 
                else
                {
                    _rule.CostValue = _costValue;
                }
            }
        }

        public CostConsumptionRuleItem(CostConsumptionRuleCollection consumptionRuleCollection, MaterialCategoryHandle matCat, CostWastageProductType productType)
        {
            _consumptionRuleCollection = consumptionRuleCollection;
            _materialCategory = matCat;
            _productType = productType;
            _costValue = 0.0f;
            _rule = null;
        }

        public CostConsumptionRuleItem(CostConsumptionRuleCollection consumptionRuleCollection, MaterialCategoryHandle matCat, CostWastageProductType productType, CostConsumptionRuleHandle rule)
        {
            _consumptionRuleCollection = consumptionRuleCollection;
            _materialCategory = matCat;
            _productType = productType;
            _costValue = rule.CostValue;
            _rule = rule;
        }
    }
}
