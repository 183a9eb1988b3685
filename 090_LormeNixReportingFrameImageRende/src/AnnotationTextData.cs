using System;
using System.Text;
using System.Globalization;
using LormeNix.Reporting.Utilities.GraphicsHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Stores and manages the data that defines how an annotation's text is to be drawn. Not applicable to every type of annotation.
    /// </summary>
    internal class AnnotationTextData : ICloneable
    {
        #region Fields

        private const string _defaultFont = "Times New Roman";

        private double _textSize;
        private string _fontName;
        private Colour _colour;
        private string _text;

        #endregion

        #region Properties

        public double TextSize
        {
            get { return _textSize; }
            set { _textSize = value; }
        }

        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }

        public Colour TextColour
        {
            get { return _colour; }
            set { _colour = value; }
        }
        
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        #endregion

        # region Construction

        /// <summary>
        /// Constructs a default text data object. Useful for displaying column headings, etc.
        /// </summary>
        public AnnotationTextData()
        {
            _textSize = 12;
            _fontName = _defaultFont;
            _text = string.Empty;
            _colour = Colour.Black;
        }

        /// <summary>
        /// Constructs a text data object with the specified values. Useful for recreating objects copy/pasted between editor windows, etc.
        /// </summary>
        public AnnotationTextData(double textSize, string fontName, string text, Colour colour)
        {
            _textSize = textSize;
            // A null or empty font name falls back to the default font, so FontName is never empty
            // after this constructor.
            _fontName = (string.IsNullOrEmpty(fontName) ? _defaultFont : fontName);
            _colour = colour;
            _text = text;
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            // The invariant culture keeps the size format the same on every machine, and F0 rounds
            // it to whole points, so 10.5 is shown as "10pt" or "11pt".
            builder.AppendFormat(CultureInfo.InvariantCulture, "{0} {1:F0}pt", _fontName, _textSize);

            if (!_colour.Equals(Colour.Black))
            {
                builder.Append(" Colour=#");
                // Alpha is written only when the colour is not fully opaque, so the result is
                // either #RRGGBB or #AARRGGBB.
                if (_colour.Alpha != 255)
                {
                    builder.AppendFormat("{0:X2}", _colour.Alpha);
                }
                builder.AppendFormat("{0:X2}{1:X2}{2:X2}", _colour.Red, _colour.Green, _colour.Blue);
            }

            if (string.IsNullOrWhiteSpace(_text))
            {
                builder.Append(" Text=(blank)");
            }
            else
            {
                builder.AppendFormat(" Text=\"{0}\"", _text);
            }

            return builder.ToString();
        }

        #endregion

        #region ICloneable

        /// <summary>
        /// A shallow copy is enough here because every field is either a value or a string.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion
    }
}
