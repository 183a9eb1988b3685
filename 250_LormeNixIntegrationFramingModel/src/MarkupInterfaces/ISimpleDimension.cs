using System.Collections.Generic;
using System.Drawing;

namespace LormeNix.Integration.FramingModel.MarkupInterfaces
{
    /// <summary>
    /// interface for a simple dimension
    /// </summary>
    public interface ISimpleDimension
    {

        // Text properties
        string TextPlain { get; } // The text itself
        /// <summary>
        /// The same text properties as ITextAnnotation are declared separately, so changes to one
        /// interface must be copied to the other.
        /// </summary>
        PointF TextLocation { get; } // Point where the text should appear
        ContentAlignment TextAlignment { get; } // Text alignment
        float TextAngle { get; } // Angle of text
        string TextFontName { get; } // Name of font to use
        float TextFontSize { get; } // Size of font to use
        FontStyle TextFontStyle { get; } // Style of font to use
        Color TextFontColor { get; } // Color of font to use

        // Simple dimension line
        IEnumerable<PointF> DimensionPoints { get; }
    }
}
