using System.Collections.Generic;
using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;
using LormeNix.ProjectManagement.DataAccess.ProductItemStructures;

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

        /// <summary>
        /// The stored product properties of the structure (part 117's DAC).
        /// </summary>
        public List<ProductProperty> GetProductPropertiesByStructureId(long structureId)
        {
            return ((ProductPropertyDAC)DAC).GetProductPropertyByStructureId(structureId);
        }
    }
}
