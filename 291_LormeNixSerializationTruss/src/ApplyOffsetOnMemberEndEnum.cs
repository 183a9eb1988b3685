/*
 * Member end that takes an offset; Both_End (3) is numerically Left_End plus Right_End.
 */
namespace LormeNix.Serialization.Truss
{
    public enum ApplyOffsetOnMemberEndEnum
    {
        None = 0,
        Left_End = 1,
        Right_End = 2,
        Both_End = 3
    }
}
