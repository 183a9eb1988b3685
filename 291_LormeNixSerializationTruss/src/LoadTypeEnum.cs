/*
 * Two load shapes: LT_CONC is 0 and LT_UNIFORM is 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum LoadTypeEnum
    {
        LT_CONC,
        LT_UNIFORM
    }
}
