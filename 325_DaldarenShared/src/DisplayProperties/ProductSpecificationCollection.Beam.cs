using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Shared.DisplayProperties
{
    public partial class ProductSpecificationCollection : IEnumerable<ProductSpecification>
    {
        /// <summary>
        /// A new collection holding the given specifications (an empty one for none).
        /// </summary>
        public static ProductSpecificationCollection New(IEnumerable<ProductSpecification> source)
        {
            ProductSpecificationCollection copy = new ProductSpecificationCollection();
            if (source != null)
            {
                foreach (ProductSpecification specification in source)
                {
                    copy.InnerList.Add(specification);
                }
            }
            return copy;
        }

        IEnumerator<ProductSpecification> IEnumerable<ProductSpecification>.GetEnumerator()
        {
            return InnerList.Cast<ProductSpecification>().GetEnumerator();
        }
    }
}
