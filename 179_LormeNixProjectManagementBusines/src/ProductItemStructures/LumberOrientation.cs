/*
 * Flat or Edge, stored as a byte; Flat is 0.
 */
namespace LormeNix.ProjectManagement.BusinessEntities.ProductItemStructures
{
    public enum LumberOrientation : byte
    {
        Flat,
        Edge
    };
}
