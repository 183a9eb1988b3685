using System;
using System.Collections.Generic;
using System.Drawing;
namespace LormeNix.Integration.FramingModel.MarkupInterfaces
{
    /// <summary>
    /// Represents a simple linear/horizontal/vertical/rotated dimension line, with
    /// optional text to be rendered along the line.
    /// </summary>
    [Serializable]
    public class SimpleDimension : ISimpleDimension
    {
        /// <summary>
        /// Holds the text settings of a text annotation plus the two end points of the dimension
        /// line, and has no setters, so values are fixed once built.
        /// </summary>
        private string _textPlain;
        private PointF _textLocation;
        private ContentAlignment _textAlignment;
        private float _textAngle;
        private string _textFontName;
        private float _textFontSize;
        private FontStyle _textFontStyle;
        private Color _textFontColor;
        private PointF _startPoint;
        private PointF _endPoint;


        /// <summary>
        /// Blank dimension: empty text and font name, zero font size, black regular text aligned
        /// bottom-left, with both points at the origin.
        /// </summary>
        public SimpleDimension()
        {
            _textPlain = string.Empty;
            _textLocation = new PointF();
            _textAlignment = ContentAlignment.BottomLeft;
            _textAngle = 0.0F;
            _textFontName = string.Empty;
            _textFontSize = 0.0F;
            _textFontStyle = FontStyle.Regular;
            _textFontColor = Color.Black;
            _startPoint = new PointF();
            _endPoint = new PointF();
        }

        /// <summary>
        /// Creates a dimension given the text string and all of the other incidental values for rendering.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="location"></param>
        /// <param name="alignment"></param>
        /// <param name="angle">angle of the dimension, from start to end point.</param>
        /// <param name="fontName"></param>
        /// <param name="fontSize"></param>
        /// <param name="fontStyle"></param>
        /// <param name="fontColor"></param>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        public SimpleDimension(string text, PointF location, ContentAlignment alignment, float angle, string fontName, float fontSize, FontStyle fontStyle, Color fontColor, PointF startPoint, PointF endPoint)
        {
            // The values are stored as given, with no null or range checks; a null text or font
            // name stays null.
            _textPlain = text;
            _textLocation = location;
            _textAlignment = alignment;
            _textAngle = angle;
            _textFontName = fontName;
            _textFontSize = fontSize;
            _textFontStyle = fontStyle;
            _textFontColor = fontColor;
            _startPoint = startPoint;
            _endPoint = endPoint;
        }

        /// <summary>
        /// The copy reads text values through the getters and points straight from the fields. The
        /// result is the same, because every getter returns its field unchanged.
        /// </summary>
        public SimpleDimension(SimpleDimension src)
        {
            _textPlain = src.TextPlain;
            _textLocation = src.TextLocation;
            _textAlignment = src.TextAlignment;
            _textAngle = src.TextAngle;
            _textFontName = src.TextFontName;
            _textFontSize = src.TextFontSize;
            _textFontStyle = src.TextFontStyle;
            _textFontColor = src.TextFontColor;
            _startPoint = src._startPoint;
            _endPoint = src._endPoint;
        }

        #region ISimpleDimension Members

        public string TextPlain
        {
            get { return _textPlain; }
        }

        public PointF TextLocation
        {
            get { return _textLocation; }
        }

        public ContentAlignment TextAlignment
        {
            get { return _textAlignment; }
        }

        /// <summary>
        /// Gets the angle of the dimension, in degrees, from start point to end point.
        /// </summary>
        public float TextAngle
        {
            get { return _textAngle; }
        }

        public string TextFontName
        {
            get { return _textFontName; }
        }

        public float TextFontSize
        {
            get { return _textFontSize; }
        }

        public FontStyle TextFontStyle
        {
            get { return _textFontStyle; }
        }

        public Color TextFontColor
        {
            get { return _textFontColor; }
        }

        /// <summary>
        /// Gets the Dimension points for this object.  This enumeration contains the start
        /// and end point.
        /// </summary>
        public IEnumerable<PointF> DimensionPoints
        {
            // Always yields exactly two points, start then end, even when they coincide. The list
            // is rebuilt on every enumeration, so callers cannot change the stored points through
            // it.
            get
            {
                var list = new List<PointF>();
                list.Add(_startPoint);
                list.Add(_endPoint);
                foreach (PointF point in list)
                    yield return point;
            }
        }

        #endregion
    }
}
