using LormeNix.Infrastructure.ManagerBC;
using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// The manager controller of component items, as the projects shell, the model import and the
    /// management integration (parts 182, 153) register it; no caller reads a member of the
    /// contract yet.
    /// </summary>
    public interface IComponentItemManagerBC
    {
    }

    /// <summary>
    /// The manager controller of component items, over part 180's component item controller.
    /// </summary>
    public partial class ComponentItemManagerBC : RootEntityManagerBC<ComponentItem, ComponentItemManagerBC>, IComponentItemManagerBC
    {
        protected override bool Realize(ComponentItem entity)
        {
            return true;
        }
    }
}
