using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The manager controller of the product properties of structures and order transactions.
    /// </summary>
    public partial class ProductPropertyManagerBC : ChildEntityManagerBC<ProductProperty, ProductPropertyManagerBC>
    {
        protected override bool Realize(ProductProperty entity)
        {
            return true;
        }
    }
}
