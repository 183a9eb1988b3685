/*
 * Connection kinds: None is -1, and Max (5) follows Side (4).
 */
namespace LormeNix.Serialization.Truss
{
    public enum ConnectionType
    {
        None = -1,
        Butt = 0,
        Cross = 1,
        Parallel = 2,
        ParallelCross = 3,
        Side = 4,
        Max = 5
    }
}
