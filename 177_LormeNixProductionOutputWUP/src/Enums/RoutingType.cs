/*
 * Routing categories, with None as the zero default value.
 */
namespace LormeNix.Production.Output.WUP.Enums
{
    public enum RoutingType
    {
        None,
        Perimeter,
        Opening,
        Beampocket,
        Receptacle
    }
}
