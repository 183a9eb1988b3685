/*
 * Gives the material product linked to an object, with no setter.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public interface IGetMaterial
    {
        IMaterialProduct Material { get; }
    }
}
