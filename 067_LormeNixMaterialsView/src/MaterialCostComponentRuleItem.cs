using System.Linq;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Holds the component rule for cost category/product type.
    /// </summary>
    public class MaterialCostComponentRuleItem : HandleBase
    {
        private readonly CostWastageProductType _productType;

        /// <summary>
        /// Product Type to Cost Category for the shared material cost component rule collection.
        /// </summary>
        public CostWastageProductType ProductType
        {
            get
            {
                return _productType;
            }
        }

        /// <summary>
        /// Shared with the other rows; this item only adds to it and never removes from it.
        /// </summary>
        private readonly MaterialCostComponentRuleCollection _ruleCollection;
        private MaterialCostComponentRuleHandle _rule;
        private CostCategoryHandle _costCategory;

        /// <summary>
        /// Cost Category for the shared material cost component rule collection.
        /// </summary>
        public CostCategoryHandle CostCategory
        {
            get
            {
                return _costCategory;
            }
            set
            {
                if (value != _costCategory)
                {
                    _costCategory = value;
                    OnPropertyChanged("CostCategory");

                    // No rule exists until the first assignment, so an untouched row adds nothing
                    // to the shared collection; later changes update the same rule rather than
                    // adding another.
                    if (_rule == null)
                    {
                        // create new rule
                        _rule = new MaterialCostComponentRuleHandle();
                        // The product type and category must be set before the rule is added, so
                        // the collection never holds a rule without them.
                        _rule.ProductType = _productType.ProductTypeEnum;
                        // Assigning null dereferences _costCategory here; the null check above
                        // only skips unchanged values.
                        _rule.MaterialCostCategoryId = _costCategory.Id;
                        _ruleCollection.Add(_rule);
                    }
                    else
                    {
                        _rule.MaterialCostCategoryId = _costCategory.Id;
                    }
                }
            }
        }

        /// <summary>
        /// Model used to relate a product type to a cost category.
        /// </summary>
        /// <param name="ruleCollection">The collection of rules this items belongs to.</param>
        /// <param name="productType">The product type for the rule</param>
        /// <param name="ruleCostCategories">The list of cost categories to find the cost category for this item.</param>
        public MaterialCostComponentRuleItem(MaterialCostComponentRuleCollection ruleCollection, CostWastageProductType productType, System.Collections.Generic.IEnumerable<CostCategoryHandle> ruleCostCategories)
        {
            _ruleCollection = ruleCollection;
            _productType = productType;

            // A new row starts on the cost category whose id is Guid.Empty, or null if the list
            // has none, and has no rule behind it yet.
            _costCategory = ruleCostCategories.FirstOrDefault(cc => cc.Id == System.Guid.Empty);
            _rule = null;
        }

        /// <summary>
        /// Model used to relate a product type to a cost category.
        /// </summary>
        /// <param name="ruleCollection">The collection of rules this items belongs to.</param>
        /// <param name="productType">The product type for the rule</param>
        /// <param name="rule">The rule related to the product type</param>
        /// <param name="ruleCostCategories">The list of cost categories to find the cost category for this item.</param>
        public MaterialCostComponentRuleItem(MaterialCostComponentRuleCollection ruleCollection, CostWastageProductType productType, MaterialCostComponentRuleHandle rule, System.Collections.Generic.IEnumerable<CostCategoryHandle> ruleCostCategories)
        {
            _ruleCollection = ruleCollection;
            _productType = productType;

            // If no category in the list matches the rule's id, the row shows null while the rule
            // keeps its stored id.
            _costCategory = ruleCostCategories.FirstOrDefault(cc => cc.Id == rule.MaterialCostCategoryId);
            _rule = rule;
        }
    }
}
