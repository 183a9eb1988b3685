using System;
using Daldaren.Materials;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// An additional product that an entity carries (no part declares it): written from part 200's
    /// caller, which specifies a fixing product.
    /// </summary>
    [Serializable]
    public class ProductSpecification
    {
        public ProductSpecification(IMaterialProduct product)
        {
            Product = product;
        }

        public IMaterialProduct Product { get; }
    }
}
