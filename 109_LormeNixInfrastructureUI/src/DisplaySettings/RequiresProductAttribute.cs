/*
 * Carries a product id requirement that is fixed at construction and exposed read-only.
 */
namespace LormeNix.Infrastructure.UI.DisplaySettings
{
    public class RequiresProductAttribute : RequirementAttribute
    {
        private readonly int _productId;

        public RequiresProductAttribute(int productId)
        {
            _productId = productId;
        }

        public int ProductId
        {
            get { return _productId; }
        }
    }
}
