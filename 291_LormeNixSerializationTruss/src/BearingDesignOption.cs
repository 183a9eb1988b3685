/*
 * Bearing design options: NONE is 0 and the others are powers of two (1, 2, 4).
 */
namespace LormeNix.Serialization.Truss
{
    public enum BearingDesignOption
    {
        BRGDSNOPT_NONE = 0,
        BRGDSNOPT_UPGRADE_LBR = 1,
        BRGDSNOPT_USE_ENHANCER = 2,
        BRGDSNOPT_USE_BLOCK = 4,
    }
}
