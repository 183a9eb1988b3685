/*
 * A single read-only flag telling whether the object holds a component; it gives no access to the
 * component itself.
 */
using LormeNix.Administration.BusinessEntities.Configuration;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    /// 
    /// Represents an object containing a Component.
    /// 
    public interface IHasComponent
    {
        bool HasComponent { get; }
    }
}
