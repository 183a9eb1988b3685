using LormeNix.Reporting.FrameImageHelper.Enumerations;
using LormeNix.Reporting.Utilities.GraphicsHelper;
using LormeNix.Reporting.Utilities.GraphicsHelper.Graphics;

namespace LormeNix.Reporting.FrameImageHelper
{
    /// <summary>A brush that hatches in one colour with lines of the given style.</summary>
    public class HatchBrush : SolidBrush
    {
        public HatchBrush(HatchStyle style, Colour colour)
            : base(colour)
        {
            Style = style;
        }

        public HatchStyle Style { get; }
    }
}
