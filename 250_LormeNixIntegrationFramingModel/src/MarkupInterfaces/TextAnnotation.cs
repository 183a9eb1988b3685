using System;
using System.Drawing;

namespace LormeNix.Integration.FramingModel.MarkupInterfaces
{
    /// <summary>
    /// A non-immutable implementation of the ITextAnnotation interface.
    /// </summary>
    public class TextAnnotation : ITextAnnotation
    {
        /// <summary>
        /// Same text fields as SimpleDimension but without the line points; no setters, so
        /// "non-immutable" holds only in that the fields are not readonly.
        /// </summary>
        private string _textPlain;
        private PointF _textLocation;
        private ContentAlignment _textAlignment;
        private float _textAngle;
        private string _textFontName;
        private float _textFontSize;
        private FontStyle _textFontStyle;
        private Color _textFontColor;

        /// <summary>
        ///  Initializes a blank text annotation.
        /// </summary>
        public TextAnnotation()
        {
            // Defaults mean a zero font size and an empty font name until the full constructor is
            // used.
            _textPlain = string.Empty;
            _textLocation = new PointF();
            _textAlignment = ContentAlignment.BottomLeft;
            _textAngle = 0.0F;
            _textFontName = string.Empty;
            _textFontSize = 0.0F;
            _textFontStyle = FontStyle.Regular;
            _textFontColor = Color.Black;
        }

        /// <summary>
        /// Initializes a text annotation all of the necessary
        /// values
        /// </summary>
        /// <param name="text">The text string to be rendered.  Note, this
        /// is assumed to be rendered on only 1 line - so this does not
        /// respect newlines or paragraph breaks etc.</param>
        /// <param name="location">Where the text should be rendered, in
        /// drawing space, measured from the bottom left corner of the text.</param>
        /// <param name="alignment">The justification/alignment of the text.</param>
        /// <param name="angle">The angle that the text should be rendered in, in degrees.</param>
        /// <param name="fontName">Font to be used when rendering this text annotation.</param>
        /// <param name="fontSize">Size of the font in drawing units.</param>
        /// <param name="fontStyle">Whether the font is regular/bold/italic/etc.</param>
        /// <param name="fontColor">The color to be used when rendering the text.</param>
        public TextAnnotation(string text, PointF location, ContentAlignment alignment, float angle, string fontName, float fontSize, FontStyle fontStyle, Color fontColor)
        {
            // Stored unchecked; the angle is kept in degrees and converted only on read.
            _textPlain = text;
            _textLocation = location;
            _textAlignment = alignment;
            _textAngle = angle;
            _textFontName = fontName;
            _textFontSize = fontSize;
            _textFontStyle = fontStyle;
            _textFontColor = fontColor;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="src">The text annotation to make a copy of.</param>
        public TextAnnotation(TextAnnotation src)
        {
            // Throws NullReferenceException when src is null.
            _textPlain = src.TextPlain;
            _textLocation = src.TextLocation;
            _textAlignment = src.TextAlignment;
            _textAngle = src.TextAngle;
            _textFontName = src.TextFontName;
            _textFontSize = src.TextFontSize;
            _textFontStyle = src.TextFontStyle;
            _textFontColor = src.TextFontColor;
        }

        /// <summary>
        /// Gets the text string to be rendered.
        /// </summary>
        public string TextPlain
        {
            get { return _textPlain; }
        }

        /// <summary>
        /// Gets the location of the text in drawing units from the render origin (usually the bottom left corner of the page).
        /// </summary>
        public PointF TextLocation
        {
            get { return _textLocation; }
        }

        /// <summary>
        /// Gets the alignment (or justification) of the text.
        /// </summary>
        public ContentAlignment TextAlignment
        {
            get { return _textAlignment; }
        }

        /// <summary>
        /// Gets the angle of the text, in degrees.
        /// </summary>
        public float TextAngle
        {
            get { return _textAngle; }
        }

        /// <summary>
        /// Gets the angle of the text, in radians.
        /// </summary>
        public float TextAngleRadians
        {
            // Degrees to radians, computed in double then narrowed. For example, 90 degrees gives
            // 90 / 180 * pi, about 1.5708.
            get { return (float)(_textAngle / 180.0 * Math.PI); }
        }

        /// <summary>
        /// Gets the font name of the text.
        /// </summary>
        public string TextFontName
        {
            get { return _textFontName; }
        }

        /// <summary>
        /// Gets the font size of the text (in drawing units).
        /// </summary>
        public float TextFontSize
        {
            get { return _textFontSize; }
        }

        /// <summary>
        /// Gets the font style of the text (bold/italics/etc.).
        /// </summary>
        public FontStyle TextFontStyle
        {
            get { return _textFontStyle; }
        }

        /// <summary>
        /// Gets the font color of the text.
        /// </summary>
        public Color TextFontColor
        {
            get { return _textFontColor; }
        }
    }
}
