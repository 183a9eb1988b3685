/*
 * Outline shapes; receptacle routing uses Rectangular and Circular.
 */
namespace LormeNix.Production.Output.WUP.Enums
{
    public enum RoutingShape
    {
        Rectangular,
        RectangularWithArch,
        Circular,
        Obround,
        Polygon
    }
}
