using System.Drawing;

namespace LormeNix.Integration.FramingModel.MarkupInterfaces
{
    /// <summary>
    /// interface for a static text annotation
    /// </summary>
    public interface ITextAnnotation
    {
        // Text properties
        string TextPlain { get; } // The text itself
        /// <summary>
        /// Coordinates and angle units are not fixed here; producers and consumers must agree on
        /// them.
        /// </summary>
        PointF TextLocation { get; } // Point where the text should appear
        /// <summary>
        /// Alignment sets which part of the text box is placed on TextLocation.
        /// </summary>
        ContentAlignment TextAlignment { get; } // Text alignment
        float TextAngle { get; } // Angle of text
        string TextFontName { get; } // Name of font to use
        float TextFontSize { get; } // Size of font to use
        FontStyle TextFontStyle { get; } // Style of font to use
        Color TextFontColor { get; } // Color of font to use
    }
}
