namespace Daldaren.Shared.DisplayProperties
{
    public partial class ProductSpecificationCollection
    {
        /// <summary>
        /// Whether the other collection holds equal specifications in the same order.
        /// </summary>
        public bool SameContents(ProductSpecificationCollection other)
        {
            if (other == null || other.Count != this.Count)
            {
                return false;
            }
            for (int i = 0; i < this.Count; i++)
            {
                if (!object.Equals(this.InnerList[i], other.InnerList[i]))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
