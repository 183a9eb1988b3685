using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;
using Daldaren.Shared.DisplayProperties;

// Drawing primitives and text helpers that the reports' renderer and elevation views draw (part
// 186), which no part holds: written from their callers.
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A revision cloud: a closed outline through points, drawn as a chain of short scallops.
    /// </summary>
    [Serializable]
    public class RevisionCloud : Primitive
    {
        public RevisionCloud(Mask mask, PointF[] points, float arcLength)
        {
            Mask = mask;
            Points = points;
            ArcLength = arcLength;
        }

        protected RevisionCloud(RevisionCloud source) : base(source)
        {
            Points = (PointF[])source.Points.Clone();
            ArcLength = source.ArcLength;
            Fill = source.Fill;
        }

        public PointF[] Points { get; private set; }

        /// <summary>
        /// The length of the chord under each scallop.
        /// </summary>
        public float ArcLength { get; set; }

        public bool Fill { get; set; }

        public override Primitive CreateCopy()
        {
            return new RevisionCloud(this);
        }

        public override RectangleF WorldBounds()
        {
            return DrawingUtilities.CreateRectangleBounds(Points);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this) || Points.Length < 2)
                return;
            if (Fill && Points.Length > 2)
                drawInfo.Grfx.FillPolygon(drawInfo.Cache.GetBrush((ColorLineStyle ?? drawInfo.DefaultColorLineStyle).FillColor), Points);
            bool closed;
            foreach (var line in ConvertToDetailedLines(out closed))
                drawInfo.Grfx.DrawLine(GetPrimaryPen(ColorMask, drawInfo), line.Start, line.End);
        }

        public override PointF[] ConvertToPoints(out bool formsClosedShape)
        {
            formsClosedShape = true;
            return Points;
        }

        /// <summary>
        /// The outline's sides cut into chords of at most the arc length (at least one a side),
        /// one line per scallop, around the closed outline.
        /// </summary>
        public Line[] ConvertToDetailedLines(out bool formsClosedShape)
        {
            var lines = new List<Line>();
            foreach (var side in ConvertToLines(out formsClosedShape))
            {
                float dx = side.End.X - side.Start.X;
                float dy = side.End.Y - side.Start.Y;
                float length = (float)Math.Sqrt(dx * dx + dy * dy);
                int count = ArcLength > 0 ? Math.Max(1, (int)Math.Ceiling(length / ArcLength)) : 1;
                for (int i = 0; i < count; i++)
                {
                    var start = new PointF(side.Start.X + dx * i / count, side.Start.Y + dy * i / count);
                    var end = new PointF(side.Start.X + dx * (i + 1) / count, side.Start.Y + dy * (i + 1) / count);
                    lines.Add(new Line(Mask, start, end) { ColorMask = ColorMask });
                }
            }
            return lines.ToArray();
        }

        public override void GeometricTransform(Transform xform)
        {
            Points = Points.Select(p => (PointF)xform.TransformPoint(p)).ToArray();
        }
    }

    /// <summary>
    /// One line of text made of several text strings (each with its own font), at an angle.
    /// </summary>
    [Serializable]
    public class TextLinePrimitive : Primitive
    {
        public TextLinePrimitive(Mask mask, IEnumerable<TextString> textDetails, float angle)
        {
            Mask = mask;
            TextDetails = textDetails.ToList();
            Angle = angle;
        }

        protected TextLinePrimitive(TextLinePrimitive source) : base(source)
        {
            TextDetails = source.TextDetails.Select(t => (TextString)t.CreateCopy()).ToList();
            Angle = source.Angle;
        }

        public List<TextString> TextDetails { get; }

        public float Angle { get; set; }

        public override Primitive CreateCopy()
        {
            return new TextLinePrimitive(this);
        }

        public override RectangleF WorldBounds()
        {
            return TextDetails.Select(t => t.WorldBounds()).DefaultIfEmpty(RectangleF.Empty).Aggregate(RectangleF.Union);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this))
                return;
            foreach (var text in TextDetails)
                text.Draw(drawInfo);
        }

        public override void GeometricTransform(Transform xform)
        {
            foreach (var text in TextDetails)
                text.GeometricTransform(xform);
        }
    }
}

namespace Daldaren.Shared
{
    /// <summary>
    /// One run of a text line as a report draws it: its text and font.
    /// </summary>
    public class TextStringDrawingHelper
    {
        public string Text { get; set; }
        public float FontSize { get; set; }
        public string FontName { get; set; }
        public Color TextColor { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public bool StrikeOut { get; set; }
        public bool Underlined { get; set; }
    }

    /// <summary>
    /// One line of a note's text as a report draws it: its runs, their joined text, its height
    /// and how it is justified.
    /// </summary>
    public class TextLineDrawingHelper
    {
        public List<TextStringDrawingHelper> TextStrings { get; } = new List<TextStringDrawingHelper>();

        public string LineText => string.Concat(TextStrings.Select(t => t.Text));

        public float Height { get; set; }

        public TextJustificationStyles Justification { get; set; }

        /// <summary>The angle the line is drawn at, in radians (counter-clockwise from the x axis).</summary>
        public float Rotation { get; set; }
    }
}

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The text settings of an annotation bubble (a callout note): where its text sits in its
    /// border.
    /// </summary>
    [Serializable]
    public class AnnotationBubbleDialogProperties
    {
        /// <summary>Where a note's text sits in its border, top first.</summary>
        public enum AlignmentOptions
        {
            Top,
            Middle,
            Bottom,
        }

        public AlignmentOptions TextAlignment { get; set; }

        /// <summary>The sides of the border that are drawn, as bits: 1 the top, 2 the left, 4 the
        /// right, 8 the bottom (as a drawing note's border segments).</summary>
        public int Borders { get; set; }
    }
}
