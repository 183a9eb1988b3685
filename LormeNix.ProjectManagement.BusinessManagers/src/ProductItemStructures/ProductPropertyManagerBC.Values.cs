using System.Linq;
using LormeNix.ProjectManagement.BusinessEntities.InquiriesQuotesOrders;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The product property flags the projects screens (part 182) set after items change: whether
    /// the structure holding a product property has items (stored with the property, as part 117's
    /// DAC reads it back, and read by the pricing screens), whether or not the structure is saved.
    /// </summary>
    public partial class ProductPropertyManagerBC
    {
        /// <summary>
        /// Marks each product property of the structure with whether the structure has items.
        /// </summary>
        public void SetProductPropertyValue(Structure structure)
        {
            if (structure == null)
            {
                return;
            }

            bool structureHasItems = structure.Items.Any();
            foreach (ProductProperty productProperty in structure.ProductProperties)
            {
                productProperty.StructureHasItems = structureHasItems;
            }
        }

        /// <summary>
        /// Marks the product properties of each structure of the order transaction.
        /// </summary>
        public void SetProductPropertyValue(OrderTransaction orderTransaction)
        {
            if (orderTransaction == null)
            {
                return;
            }

            foreach (Structure structure in orderTransaction.Structures)
            {
                SetProductPropertyValue(structure);
            }
        }
    }
}
