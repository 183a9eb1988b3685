/*
 * How a wall is built: Solid 0, Panelized 1, FieldFramed 2.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum WallFabricationType
    {
        Solid,
        Panelized,
        FieldFramed
    }
}
