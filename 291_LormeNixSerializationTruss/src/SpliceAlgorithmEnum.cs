/*
 * Two splice orders, with ENDTOEND as the zero default and OUTSIDEIN as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum SpliceAlgorithmEnum
    {
        ENDTOEND = 0,
        OUTSIDEIN
    }
}
