using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The manager controller of items.
    /// </summary>
    public partial class ItemManagerBC : RootEntityManagerBC<Item, ItemManagerBC>, IItemManagerBC
    {
        protected override bool Realize(Item entity)
        {
            return true;
        }
    }
}
