using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// Where text sits across its anchor point.
    /// </summary>
    public enum TextJustificationStyles
    {
        Left,
        Center,
        Right,
        // Part 324's option review grid: centered on its anchor, above it (the vertical justification
        // is Bottom unless given).
        LowerCenter = Center,
    }

    /// <summary>
    /// Where text sits up and down from its anchor point.
    /// </summary>
    public enum TextVerticalJustificationStyles
    {
        Top,
        Center,
        Bottom,
    }

    /// <summary>
    /// What a scalable text is, which decides how it grows with the world unit scale.
    /// </summary>
    public enum ScaleTextTypes
    {
        Other,
        neverScale,
        stackReportToPlan,
        // Part 196's dimension texts: grown along one axis, or both.
        HorizontalOnly,
        VerticalOnly,
        Uniform,
        // The kinds part 186's report renderer sizes and places apart: numeric (dimension) texts,
        // horizontal texts kept at a fixed, unscaled or overstruck size, texts always scaled, and
        // CAD output text drawn where it stands.
        Numeric,
        NumericHorizontal,
        NumericRotationAllowed,
        NumericRotationNotAllowed,
        NoScaleHorizontal,
        OverstrikingHorizontal,
        FixedHorizontal,
        ScalingRotationValid,
        ScalingNumericRotationAllowed,
        ScalingHorizontal,
        CADOutputText,
        // Text within a note, which part 324's scalable text best fit leaves at its size.
        EmbeddedString
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A line of text: its height in world units, anchor point, angle, font and justification.
    /// </summary>
    [Serializable]
    public partial class TextString : Primitive
    {
        public const string DefaultFontName = "Arial";

        public TextString(Mask mask, float height, PointF location, string text, float angle, FontStyle fontStyle,
            TextJustificationStyles align, bool useJustification, string fontName)
            : this(mask, height, location, text, angle, fontStyle, align, useJustification, TextVerticalJustificationStyles.Bottom, fontName)
        {
        }

        public TextString(Mask mask, float height, PointF location, string text, float angle, FontStyle fontStyle,
            TextJustificationStyles align, bool useJustification, TextVerticalJustificationStyles verticalJustification)
            : this(mask, height, location, text, angle, fontStyle, align, useJustification, verticalJustification, DefaultFontName)
        {
        }

        public TextString(Mask mask, float height, PointF location, string text, float angle, FontStyle fontStyle,
            TextJustificationStyles align, bool useJustification, TextVerticalJustificationStyles verticalJustification, string fontName)
        {
            Mask = mask;
            Height = height;
            Location = location;
            Text = text ?? string.Empty;
            Angle = angle;
            FontStyle = fontStyle;
            Justification = align;
            UseJustification = useJustification;
            VerticalJustification = verticalJustification;
            FontName = string.IsNullOrEmpty(fontName) ? DefaultFontName : fontName;
            WorldUnitScale = 1f;
            SnapTypes = SnapType.EndPointSnap;
        }

        public string Text { get; set; }

        /// <summary>
        /// The text height in world units, before the world unit scale.
        /// </summary>
        public float Height { get; set; }

        public PointF Location { get; private set; }

        /// <summary>
        /// The angle of the text's baseline, in degrees counter-clockwise.
        /// </summary>
        public float Angle { get; set; }

        public FontStyle FontStyle { get; set; }

        public string FontName { get; set; }

        public TextJustificationStyles Justification { get; set; }

        /// <summary>
        /// Whether the justification places the text about its anchor (else the anchor is its
        /// lower left).
        /// </summary>
        public bool UseJustification { get; set; }

        public TextVerticalJustificationStyles VerticalJustification { get; set; }

        /// <summary>
        /// The factor on the height that the view's world units give (1 at the drawing's scale).
        /// </summary>
        public float WorldUnitScale { get; set; }

        /// <summary>
        /// Whether a text group draws this text with its Y axis turned upright.
        /// </summary>
        public bool IsContainedByTextStringGroup { get; set; }

        /// <summary>
        /// The size of the text in world units: its height and the width of its characters at an
        /// average 0.6 of the height each.
        /// </summary>
        public SizeF TextSize
        {
            get
            {
                float height = Height * WorldUnitScale;
                return new SizeF(height * 0.6f * Text.Length, height);
            }
        }

        /// <summary>
        /// Moves the anchor point by offset.
        /// </summary>
        public void AdjustLocation(FPoint offset)
        {
            Location = new PointF(Location.X + offset.X, Location.Y + offset.Y);
        }

        public override Primitive CreateCopy()
        {
            return (Primitive)MemberwiseClone();
        }

        /// <summary>
        /// The lower left corner of the unrotated text.
        /// </summary>
        private PointF Origin
        {
            get
            {
                SizeF size = TextSize;
                if (!UseJustification)
                    return Location;
                float x = Justification == TextJustificationStyles.Left ? 0 : Justification == TextJustificationStyles.Center ? size.Width / 2 : size.Width;
                float y = VerticalJustification == TextVerticalJustificationStyles.Bottom ? 0 : VerticalJustification == TextVerticalJustificationStyles.Center ? size.Height / 2 : size.Height;
                return new PointF(Location.X - x, Location.Y - y);
            }
        }

        /// <summary>
        /// The corners of the text's box, turned by its angle: lower left, lower right, upper
        /// right, upper left.
        /// </summary>
        public PointF[] TextCorners
        {
            get
            {
                SizeF size = TextSize;
                PointF origin = Origin;
                PointF[] corners = { origin, new PointF(origin.X + size.Width, origin.Y), new PointF(origin.X + size.Width, origin.Y + size.Height), new PointF(origin.X, origin.Y + size.Height) };
                using (Matrix rotation = new Matrix())
                {
                    rotation.RotateAt(Angle, Location);
                    rotation.TransformPoints(corners);
                }
                return corners;
            }
        }

        public override RectangleF WorldBounds()
        {
            return DrawingUtilities.CreateRectangleBounds(TextCorners);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this) || Text.Length == 0 || Height <= 0)
                return;
            Graphics g = drawInfo.Grfx;
            ColorLineStyleInfo style = drawInfo.OverrideColorLineStyleWith ?? ColorLineStyle ?? drawInfo.DefaultColorLineStyle;
            float height = Height * WorldUnitScale;
            PointF origin = Origin;
            GraphicsState state = g.Save();
            // Text is drawn in a frame whose Y runs down from the text's top left; the world's Y
            // runs up unless the group this text is in has turned it already.
            float sign = IsContainedByTextStringGroup ? -1f : 1f;
            g.TranslateTransform(Location.X, sign * Location.Y);
            g.RotateTransform(-sign * Angle);
            g.TranslateTransform(origin.X - Location.X, sign * (origin.Y - Location.Y));
            if (!IsContainedByTextStringGroup)
                g.ScaleTransform(1, -1);
            // The text is drawn at its height on the device through a transform of unit scale, as
            // the framework draws it through the view's scale: Mono's graphics size the font by the
            // height times the square of the transform's scale, which FreeType refuses past 65,535
            // pixels (a 6 ft label drawn at 105 pixels a foot), after which text of that face draws
            // nothing and paints fail.
            float scale;
            using (Matrix transform = g.Transform)
                scale = (float)Math.Sqrt(Math.Abs(transform.Elements[0] * transform.Elements[3] - transform.Elements[1] * transform.Elements[2]));
            g.ScaleTransform(1 / scale, 1 / scale);
            using (Font font = new Font(FontName, height * scale, FontStyle, GraphicsUnit.World))
            {
                g.DrawString(Text, font, drawInfo.Cache.GetBrush(style.LineColor), 0, -height * scale);
            }
            g.Restore(state);
        }

        public override void GeometricTransform(Transform xform)
        {
            Location = xform.TransformPoint(Location);
        }
    }

    /// <summary>
    /// Lines of text stacked down from a first location (a title block), one text string each.
    /// </summary>
    [Serializable]
    public class MultiLineTextString : Primitive
    {
        private readonly List<TextString> _textStrings = new List<TextString>();

        /// <summary>
        /// The outline of the lines, kept until a line moves.
        /// </summary>
        [NonSerialized]
        protected Line[] convertedLines;

        [NonSerialized]
        protected PointF[] convertedPoints;

        public MultiLineTextString(Mask switchMask, FPoint firstLocation, TextJustificationStyles textJustification)
        {
            Mask = switchMask;
            FirstLocation = new PointF(firstLocation.X, firstLocation.Y);
            Justification = textJustification;
        }

        /// <summary>
        /// The lines given, one below the other from the first location down, a font size apart, each
        /// coloured by the colour mask (part 215's design information beside a truss's elevation).
        /// </summary>
        public MultiLineTextString(Mask switchMask, float fontSize, FPoint firstLocation, List<string> textList, float angle,
            FontStyle fontStyle, TextJustificationStyles textJustification, string fontName, Mask colorMask)
        {
            Mask = switchMask;
            FirstLocation = new PointF(firstLocation.X, firstLocation.Y);
            Justification = textJustification;
            Initialize(switchMask, fontSize, firstLocation, textList, angle, fontStyle, textJustification, fontName, colorMask);
        }

        /// <summary>
        /// Adds a line a font size below the last (at the first location when there is none), with
        /// its own colour mask (part 215's thickness warning under the truss information).
        /// </summary>
        public void AddNewLine(string text, float fontSize, FontStyle fontStyle, string fontName, Mask colorMask)
        {
            float angle = _textStrings.Count > 0 ? _textStrings[_textStrings.Count - 1].Angle : 0f;
            FPoint location = _textStrings.Count > 0
                ? new FPoint(FirstLocation.X, _textStrings[_textStrings.Count - 1].Location.Y - fontSize)
                : new FPoint(FirstLocation.X, FirstLocation.Y);
            TextString textString = CreateNewTextString(Mask, fontSize, location, text, angle, fontStyle, Justification, fontName);
            textString.ColorMask = colorMask;
            _textStrings.Add(textString);
            convertedLines = null;
            convertedPoints = null;
        }

        public MultiLineTextString(MultiLineTextString copy) : base(copy)
        {
            FirstLocation = copy.FirstLocation;
            Justification = copy.Justification;
            foreach (TextString textString in copy._textStrings)
                _textStrings.Add((TextString)textString.CreateCopy());
        }

        public PointF FirstLocation { get; private set; }

        public TextJustificationStyles Justification { get; }

        public IList<TextString> TextStrings
        {
            get { return _textStrings; }
        }

        /// <summary>
        /// Makes one text string per line, each a font size below the one before.
        /// </summary>
        protected void Initialize(Mask switchMask, float fontSize, FPoint firstLocation, List<string> textList, float angle,
            FontStyle fontStyle, TextJustificationStyles textJustification, string fontName, Mask colorMask)
        {
            _textStrings.Clear();
            for (int i = 0; i < textList.Count; i++)
            {
                FPoint location = new FPoint(firstLocation.X, firstLocation.Y - fontSize * i);
                TextString textString = CreateNewTextString(switchMask, fontSize, location, textList[i], angle, fontStyle, textJustification, fontName);
                textString.ColorMask = colorMask;
                _textStrings.Add(textString);
            }
            ColorMask = colorMask;
            convertedLines = null;
            convertedPoints = null;
        }

        protected virtual TextString CreateNewTextString(Mask switchMask, float fontSize, FPoint location, string text, float angle,
            FontStyle fontStyle, TextJustificationStyles textJustification, string fontName)
        {
            return new TextString(switchMask, fontSize, location, text, angle, fontStyle, textJustification, true, fontName);
        }

        public override Primitive CreateCopy()
        {
            return new MultiLineTextString(this);
        }

        public override RectangleF WorldBounds()
        {
            RectangleF bounds = RectangleF.Empty;
            foreach (TextString textString in _textStrings)
            {
                RectangleF r = textString.WorldBounds();
                bounds = bounds.IsEmpty ? r : RectangleF.Union(bounds, r);
            }
            return bounds;
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this))
                return;
            foreach (TextString textString in _textStrings)
                textString.Draw(drawInfo);
        }

        public override PointF[] ConvertToPoints(out bool formsClosedShape)
        {
            if (convertedPoints == null)
                convertedPoints = base.ConvertToPoints(out formsClosedShape);
            formsClosedShape = true;
            return convertedPoints;
        }

        public override Line[] ConvertToLines(out bool formsClosedShape)
        {
            if (convertedLines == null)
                convertedLines = base.ConvertToLines(out formsClosedShape);
            formsClosedShape = true;
            return convertedLines;
        }

        public override void GeometricTransform(Transform xform)
        {
            FirstLocation = xform.TransformPoint(FirstLocation);
            foreach (TextString textString in _textStrings)
                textString.GeometricTransform(xform);
            convertedLines = null;
            convertedPoints = null;
        }
    }

    /// <summary>
    /// A row of a drawn table.
    /// </summary>
    [Serializable]
    public partial class TableRow
    {
        /// <summary>A row of the cells' values, in the table's column order.</summary>
        public TableRow(object[] values)
        {
            Values = values ?? new object[0];
        }

        public object[] Values { get; }

        /// <summary>The entity the row stands for.</summary>
        public Guid ID { get; set; }

        /// <summary>The entities the row stands for, where it counts several.</summary>
        public List<Guid> IDList { get; set; } = new List<Guid>();
    }
}
