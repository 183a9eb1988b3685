/*
 * Wall kind; Wood is 0, so an unset field reads as Wood.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum WallType
    {
        Wood,
        Solid
    }
}
