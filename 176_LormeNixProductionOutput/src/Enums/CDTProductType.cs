/*
 * Product kind an output handles: none, a wall or a floor.
 */
namespace LormeNix.Production.Output.Enums
{
    public enum CDTProductType
    {
        None,
        Wall,
        Floor,
    }
}
