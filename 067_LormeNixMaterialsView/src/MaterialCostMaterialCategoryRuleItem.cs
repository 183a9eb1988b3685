using System.Linq;
using LormeNix.Materials.ModelAccess;

namespace LormeNix.Materials.View
{
    /// <summary>
    /// Holds the material rule for cost category/material category.
    /// </summary>
    public class MaterialCostMaterialCategoryRuleItem : HandleBase
    {
        /// <summary>
        /// Several rows share this collection; each row adds at most one rule to it.
        /// </summary>
        private readonly MaterialCostMaterialCategoryRuleCollection _ruleCollection;
        private MaterialCostMaterialCategoryRuleHandle _rule;
        private readonly MaterialCategoryHandle _materialCategory;

        /// <summary>
        /// Material Category for the shared material rule collection.
        /// </summary>
        public MaterialCategoryHandle MaterialCategory
        {
            get
            {
                return _materialCategory;
            }
        }

        private CostCategoryHandle _costCategory;

        /// <summary>
        /// CostCategory for the shared material category rule collection.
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

                    // A cleared selection leaves the rule holding its own id until another category is picked.
                    if (_costCategory == null)
                    {
                        return;
                    }

                    // The rule is created lazily on the first non-null change, so rows the user never edits
                    // leave the shared collection unchanged.
                    if (_rule == null)
                    {
                        // create new rule
                        _rule = new MaterialCostMaterialCategoryRuleHandle();
                        // Both ids are set before the rule is added, so the collection never sees
                        // a half-filled rule.
                        _rule.MaterialCategoryId = _materialCategory.Id;
                        // A null value returns above, so _costCategory.Id is always set here.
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
        /// Model used to relate a material category to a material cost category.
        /// </summary>
        /// <param name="ruleCollection">The collection of rules this items belongs to.</param>
        /// <param name="materialCategory">The material category for the rule</param>
        /// <param name="ruleCostCategories">The list of cost categories to find the cost category for this item.</param>
        public MaterialCostMaterialCategoryRuleItem(MaterialCostMaterialCategoryRuleCollection ruleCollection, MaterialCategoryHandle materialCategory, System.Collections.Generic.IEnumerable<CostCategoryHandle> ruleCostCategories)
        {
            _ruleCollection = ruleCollection;
            _materialCategory = materialCategory;
            // A row without a rule defaults to the cost category whose id is Guid.Empty, or to
            // null when the list has no such entry.
            _costCategory = ruleCostCategories.FirstOrDefault(categoryItem => categoryItem.Id == System.Guid.Empty);
            _rule = null;
        }

        /// <summary>
        /// Model used to relate a material category to a material cost category.
        /// </summary>
        /// <param name="ruleCollection">The collection of rules this items belongs to.</param>
        /// <param name="materialCategory">The material category for the rule</param>
        /// <param name="rule">The rule related to the material category</param>
        /// <param name="ruleCostCategories">The list of cost categories to find the cost category for this item.</param>
        public MaterialCostMaterialCategoryRuleItem(MaterialCostMaterialCategoryRuleCollection ruleCollection, MaterialCategoryHandle materialCategory, MaterialCostMaterialCategoryRuleHandle rule, System.Collections.Generic.IEnumerable<CostCategoryHandle> ruleCostCategories)
        {
            _ruleCollection = ruleCollection;
            _materialCategory = materialCategory;
            // An unmatched id leaves the displayed category null, but the rule still holds its own
            // id until the user picks another category.
            _costCategory = ruleCostCategories.FirstOrDefault(cc => cc.Id == rule.MaterialCostCategoryId);
            _rule = rule;
        }
    }

}
