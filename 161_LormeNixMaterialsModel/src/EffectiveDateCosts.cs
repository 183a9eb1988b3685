using System;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    /// <summary>
    /// All costs under one effective date, one entry per material category.
    /// </summary>
    public class EffectiveDateCosts : List<MaterialCategoryCosts>
    {
    }

    /// <summary>
    /// The costs of the materials of one material category under an effective date.
    /// </summary>
    public class MaterialCategoryCosts : List<ProductLengthCosts>
    {
        private readonly Guid _materialCategoryId;

        public Guid MaterialCategoryId => _materialCategoryId;

        public MaterialCategoryCosts(Guid materialCategoryId)
        {
            _materialCategoryId = materialCategoryId;
        }
    }

    /// <summary>
    /// The cost of one material and, for a material costed by stock length, the cost of each of its
    /// lengths.
    /// </summary>
    public class ProductLengthCosts : List<ILengthCostProvider>
    {
        private readonly IProductCostProvider _productCostProvider;

        public IProductCostProvider ProductCostProvider => _productCostProvider;

        public ProductLengthCosts(IProductCostProvider productCostProvider)
        {
            _productCostProvider = productCostProvider;
        }
    }
}
