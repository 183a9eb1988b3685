/*
 * Two directions, Left as 0 and Right as 1, so Left is the default.
 */
namespace LormeNix.Serialization.Truss
{
    public enum FromDirectionEnum
    {
        Left,
        Right
    }
}
