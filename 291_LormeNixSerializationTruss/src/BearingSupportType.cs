/*
 * How a bearing supports a member: butt, crossing at top or bottom, or side.
 */
namespace LormeNix.Serialization.Truss
{
    public enum BearingSupportType
    {
        Butt,
        CrossTop,
        CrossBottom,
        Side,
    }
}
