/*
 * Names the two unit systems, with Imperial as 0 and Metric as 1.
 */
namespace LormeNix.Foundation.Units
{
    public enum InternalUnits
    {
        Imperial = 0x0,
        Metric = 0x1,

    }
}
