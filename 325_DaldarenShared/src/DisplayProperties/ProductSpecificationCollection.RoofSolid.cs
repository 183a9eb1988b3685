namespace Daldaren.Shared.DisplayProperties
{
    public partial class ProductSpecificationCollection
    {
        /// <summary>
        /// A new collection holding the source's specifications (an empty one for no source).
        /// </summary>
        public static ProductSpecificationCollection New(ProductSpecificationCollection source)
        {
            ProductSpecificationCollection copy = new ProductSpecificationCollection();
            if (source != null)
            {
                foreach (object specification in source)
                {
                    copy.InnerList.Add(specification);
                }
            }
            return copy;
        }
    }
}
