/*
 * Web end-cut styles: NONE is 0, then double, single and square cuts are 1 to 3.
 */
namespace LormeNix.Serialization.Truss
{
    public enum EndCutTypeEnum
    {
        NONE = 0,
        DOUBLE_CUT_WEBS,
        SINGLE_CUT_WEBS,
        SQUARE_CUT_WEBS
    };
}
