/*
 * Live load inclusion: all loads is 0, long-term only is 1, and no additional loads is 2.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LiveLoadCondEnum
    {
        LLC_INCLUDE_ALL_LIVE_LOADS = 0,
        LLC_INCLUDE_ONLY_LONG_TERM_LIVE_LOADS = 1,
        LLC_INCLUDE_NO_ADDITIONAL_LIVE_LOADS = 2
    }
}
