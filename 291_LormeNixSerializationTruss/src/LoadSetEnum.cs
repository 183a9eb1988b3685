/*
 * Numbers load sets from DEAD at 0 upward; LS_UNDEFINED is -1 and MAXLOADSET equals 14, the count
 * of sets from DEAD to Soil.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadSetEnum
    {
        LS_UNDEFINED = -1,
        DEAD,
        LTL,
        MTL,
        LC,
        SNOW,
        ExW,
        InW,
        E,
        LU,
        DS,
        LR,
        LD_COMB,
        NBCC_LIVE,
        Soil,
        MAXLOADSET
    }
}
