/*
 * Load shapes: Concentrated is 0, LineLoad 1 and AreaLoad 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadDistributionType
    {
        Concentrated = 0,
        LineLoad,
        AreaLoad
    }
}
