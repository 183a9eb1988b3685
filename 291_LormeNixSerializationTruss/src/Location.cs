/*
 * Flags for positions; each single position is one bit from 1 to 64, and None sets no bit.
 */
namespace LormeNix.Serialization.Truss
{
    [System.Flags]
    public enum Location
    {
        None                = 0,
        Left                = 1,
        Right               = 2,
        Top                 = 4,
        Bottom              = 8,
        Middle              = 16,
        Front               = 32,
        Back                = 64,

        /// <summary>
        /// Each pair ORs two bits, so LeftOrRight is 3, and HasFlag(Left) is true for it as well.
        /// </summary>
        LeftOrRight         = Left | Right,
        TopOrLeft           = Top | Left,
        TopOrRight          = Top | Right,
        TopOrBottom         = Top | Bottom,
        BottomOrLeft        = Bottom | Left,
        BottomOrRight       = Bottom | Right,
        FrontOrBack         = Front | Back,
    }
}
