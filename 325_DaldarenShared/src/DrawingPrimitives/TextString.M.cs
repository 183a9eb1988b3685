using System.Drawing;
using Daldaren.Shared.DisplayProperties;
using LormeNix.DisplayProperties;

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class TextString
    {
        /// <summary>Level text at the point (part 204's holdback labels).</summary>
        public TextString(Mask mask, float height, PointF location, string text)
            : this(mask, height, location, text, 0f)
        {
        }

        /// <summary>
        /// Text at the point, turned and styled, justified as given (part 204's wall dimension
        /// and marker texts).
        /// </summary>
        public TextString(Mask mask, float height, PointF location, string text, float angle, FontStyle fontStyle,
            TextJustificationStyles align)
            : this(mask, height, location, text, angle, fontStyle, align, true)
        {
        }
    }
}
