using LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures;

namespace LormeNix.ProjectManagement.BusinessManagers.ProductItemStructures
{
    /// <summary>
    /// Sets the calculated fields of imported component items (the projects shell's model import,
    /// the management costing and load test register it).
    /// </summary>
    public interface IComponentItemFieldSetter
    {
        /// <summary>
        /// Sets the wall panel's calculated fields from its framing members, once all its child
        /// component items are attached (before its volumes and weight are worked out).
        /// </summary>
        void SetCalculatedWallFields(ComponentItem wallComponentItem);
    }
}
