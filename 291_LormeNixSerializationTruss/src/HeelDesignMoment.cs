/*
 * Heel moment methods are numbered 0 to 3, and HEEL_MOM_MAX at 4 equals their count.
 */
namespace LormeNix.Serialization.Truss
{
    public enum HeelDesignMoment
    {
        HEEL_MOM_BASIC = 0,
        HEEL_MOM_USE_MINIMUM,
        HEEL_MOM_STRESSED_VOLUME,
        HEEL_MOM_TPI_30_PERCENT,
        HEEL_MOM_MAX
    }
}
