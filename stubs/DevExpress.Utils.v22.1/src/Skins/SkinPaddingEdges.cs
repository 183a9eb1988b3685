// Stand-in for DevExpress.Skins.SkinPaddingEdges (DevExpress.Utils.v22.1): the margins of a skin element on each side.

namespace DevExpress.Skins
{
    public class SkinPaddingEdges
    {
        public SkinPaddingEdges(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }

        public int Top { get; }

        public int Right { get; }

        public int Bottom { get; }

        public int Width => Left + Right;

        public int Height => Top + Bottom;
    }
}
