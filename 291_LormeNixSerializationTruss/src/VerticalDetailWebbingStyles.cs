/*
 * Two webbing styles, with SameWebbingDirection as the zero default and VerticalOut as 1.
 */
namespace LormeNix.Serialization.Truss
{
    public enum VerticalDetailWebbingStyles
    {
        SameWebbingDirection = 0,
        VerticalOut
    }
}
