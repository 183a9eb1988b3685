/*
 * Mutable float rectangle built with arguments in top, bottom, left, right order. It stores the
 * values as given and never checks that Left <= Right or how Top relates to Bottom.
 */
namespace LormeNix.Serialization.Truss
{
    public sealed class Rect2D
    {
        public Rect2D()
        {
        }

        public Rect2D(float top, float bottom, float left, float right)
        {
            Top = top;
            Bottom = bottom;
            Left = left;
            Right = right;
        }

        public float Top { get; set; }
        public float Bottom { get; set; }
        public float Left { get; set; }
        public float Right { get; set; }
    }
}
