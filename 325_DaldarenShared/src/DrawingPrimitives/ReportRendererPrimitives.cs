using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;

// The primitives part 186's report renderer (PrimitiveRendererWPF) draws besides the common ones:
// ellipses, hatchings, picture files, rotated (and auto-scaled) groups and rotatable text lines, a
// layout sheet's embedded view taken apart into its primitives, and a buffer's bounds as a
// visibility checker sees them. Written from that renderer and part 324's scalable text
// adjustment, with only the members they use.
namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// An ellipse with upright axes: its centre, its width (along x) and height (along y).
    /// </summary>
    [Serializable]
    public class Ellipse : Primitive
    {
        public Ellipse(Mask mask, PointF center, float width, float height)
        {
            Mask = mask;
            Center = center;
            Width = width;
            Height = height;
        }

        public PointF Center { get; private set; }

        public float Width { get; private set; }

        public float Height { get; private set; }

        /// <summary>Whether the ellipse is filled.</summary>
        public bool Fill { get; set; }

        public override Primitive CreateCopy()
        {
            return new Ellipse(Mask, Center, Width, Height) { ColorMask = ColorMask, ColorLineStyle = ColorLineStyle, Fill = Fill };
        }

        public override RectangleF WorldBounds()
        {
            return new RectangleF(Center.X - Width / 2, Center.Y - Height / 2, Width, Height);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this))
                return;
            if (Fill)
                drawInfo.Grfx.FillEllipse(drawInfo.Cache.GetBrush((ColorLineStyle ?? drawInfo.DefaultColorLineStyle).FillColor), WorldBounds());
            drawInfo.Grfx.DrawEllipse(GetPrimaryPen(ColorMask, drawInfo), WorldBounds());
        }

        /// <summary>
        /// Moves the centre and scales the axes by how the transform stretches x and y (the axes
        /// stay upright).
        /// </summary>
        public override void GeometricTransform(Transform xform)
        {
            PointF right = xform.TransformPoint(new PointF(Center.X + Width / 2, Center.Y));
            PointF top = xform.TransformPoint(new PointF(Center.X, Center.Y + Height / 2));
            Center = xform.TransformPoint(Center);
            Width = 2 * (float)Math.Sqrt(Vector2DStruct.DistanceSq((Vector2DStruct)right, (Vector2DStruct)Center));
            Height = 2 * (float)Math.Sqrt(Vector2DStruct.DistanceSq((Vector2DStruct)top, (Vector2DStruct)Center));
        }

        /// <summary>The outline as 72 points round the ellipse, a closed shape.</summary>
        public override PointF[] ConvertToPoints(out bool formsClosedShape)
        {
            formsClosedShape = true;
            const int count = 72;
            PointF[] points = new PointF[count];
            for (int i = 0; i < count; i++)
            {
                double a = 2 * Math.PI * i / count;
                points[i] = new PointF(Center.X + (float)(Width / 2 * Math.Cos(a)), Center.Y + (float)(Height / 2 * Math.Sin(a)));
            }
            return points;
        }
    }

    /// <summary>
    /// A hatching: parallel lines at an angle (degrees, counter-clockwise from x) and a spacing,
    /// laid across the inside of a closed outline.
    /// </summary>
    [Serializable]
    public class Hatch : Primitive
    {
        public Hatch(Mask mask, PointF[] boundary, float angle, float spacing)
        {
            Mask = mask;
            Boundary = boundary ?? new PointF[0];
            Angle = angle;
            Spacing = spacing;
        }

        public PointF[] Boundary { get; private set; }

        public float Angle { get; set; }

        public float Spacing { get; set; }

        /// <summary>Whether the hatching is left out of the ETP output (its lines are drawn, marked so).</summary>
        public bool SuppressETP { get; set; }

        public override Primitive CreateCopy()
        {
            return new Hatch(Mask, (PointF[])Boundary.Clone(), Angle, Spacing) { ColorMask = ColorMask, ColorLineStyle = ColorLineStyle, SuppressETP = SuppressETP };
        }

        public override RectangleF WorldBounds()
        {
            if (Boundary.Length == 0)
                return RectangleF.Empty;
            float minX = Boundary.Min(p => p.X), maxX = Boundary.Max(p => p.X);
            float minY = Boundary.Min(p => p.Y), maxY = Boundary.Max(p => p.Y);
            return new RectangleF(minX, minY, maxX - minX, maxY - minY);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this))
                return;
            bool closed;
            foreach (Line line in ConvertToDetailedLines(out closed))
                drawInfo.Grfx.DrawLine(GetPrimaryPen(ColorMask, drawInfo), line.Start, line.End);
        }

        public override void GeometricTransform(Transform xform)
        {
            PointF origin = xform.TransformPoint(new PointF(0, 0));
            PointF unit = xform.TransformPoint(new PointF(1, 0));
            Boundary = Boundary.Select(p => (PointF)xform.TransformPoint(p)).ToArray();
            float scale = (float)Math.Sqrt(Vector2DStruct.DistanceSq((Vector2DStruct)unit, (Vector2DStruct)origin));
            Spacing *= scale;
            Angle += (float)(Math.Atan2(unit.Y - origin.Y, unit.X - origin.X) * 180 / Math.PI);
        }

        /// <summary>
        /// The hatch lines: each line of the family at the hatch's angle, Spacing apart, cut to
        /// the parts inside the outline (even-odd). They are separate lines, so formsClosedShape
        /// is false. None when the outline has fewer than three points or the spacing is not
        /// positive.
        /// </summary>
        public Line[] ConvertToDetailedLines(out bool formsClosedShape)
        {
            formsClosedShape = false;
            var lines = new List<Line>();
            if (Boundary.Length < 3 || Spacing <= 0)
                return lines.ToArray();

            double a = Angle * Math.PI / 180;
            double dx = Math.Cos(a), dy = Math.Sin(a);
            // Each hatch line is { p : p . n = d } with n normal to the direction.
            double nx = -dy, ny = dx;
            double minD = Boundary.Min(p => p.X * nx + p.Y * ny);
            double maxD = Boundary.Max(p => p.X * nx + p.Y * ny);
            double first = Math.Ceiling(minD / Spacing) * Spacing;
            for (double d = first; d <= maxD; d += Spacing)
            {
                var hits = new List<double>();
                for (int i = 0; i < Boundary.Length; i++)
                {
                    PointF p = Boundary[i], q = Boundary[(i + 1) % Boundary.Length];
                    double dp = p.X * nx + p.Y * ny - d, dq = q.X * nx + q.Y * ny - d;
                    // Half-open test, so a vertex on the line counts once.
                    if ((dp < 0) == (dq < 0))
                        continue;
                    double t = dp / (dp - dq);
                    double x = p.X + t * (q.X - p.X), y = p.Y + t * (q.Y - p.Y);
                    hits.Add(x * dx + y * dy);
                }
                hits.Sort();
                for (int i = 0; i + 1 < hits.Count; i += 2)
                {
                    PointF start = new PointF((float)(nx * d + dx * hits[i]), (float)(ny * d + dy * hits[i]));
                    PointF end = new PointF((float)(nx * d + dx * hits[i + 1]), (float)(ny * d + dy * hits[i + 1]));
                    lines.Add(new Line(Mask, start, end) { ColorMask = ColorMask });
                }
            }
            return lines.ToArray();
        }
    }

    /// <summary>
    /// A picture from a file placed in the drawing: the bitmap and the rectangle it fills.
    /// </summary>
    [Serializable]
    public class FileImage : Primitive
    {
        private RectangleF placement;

        public FileImage(Mask mask, Bitmap imageFile, RectangleF placement)
        {
            Mask = mask;
            ImageFile = imageFile;
            this.placement = placement;
        }

        /// <summary>
        /// The picture filling the box of two opposite corners (part 324's dado cut delete icon);
        /// keepAspectRatio is kept as given.
        /// </summary>
        public FileImage(Mask mask, FPoint corner1, FPoint corner2, Bitmap imageFile, bool keepAspectRatio)
            : this(mask, imageFile, RectangleF.FromLTRB(Math.Min(corner1.X, corner2.X), Math.Min(corner1.Y, corner2.Y), Math.Max(corner1.X, corner2.X), Math.Max(corner1.Y, corner2.Y)))
        {
            KeepAspectRatio = keepAspectRatio;
        }

        public Bitmap ImageFile { get; set; }

        public bool KeepAspectRatio { get; }

        public override Primitive CreateCopy()
        {
            return new FileImage(Mask, ImageFile, placement) { ColorMask = ColorMask };
        }

        public override RectangleF WorldBounds()
        {
            return placement;
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this) || ImageFile == null)
                return;
            drawInfo.Grfx.DrawImage(ImageFile, placement);
        }

        public override void GeometricTransform(Transform xform)
        {
            PointF a = xform.TransformPoint(new PointF(placement.Left, placement.Top));
            PointF b = xform.TransformPoint(new PointF(placement.Right, placement.Bottom));
            placement = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
        }
    }

    /// <summary>
    /// A group drawn turned by an angle (degrees) about an origin, and scaled there by Scale; with
    /// an auto-scale type other than None, a view sets Scale so that its content drawn at
    /// AutoScaleBaseSize comes out at the view's text size (part 324).
    /// </summary>
    [Serializable]
    public class TransformedGroupPrimitive : GroupPrimitive
    {
        public TransformedGroupPrimitive(string name, Guid id, VisibilityCheckType visibilityMode, PointF originPoint, float angle)
            : base(name, id, visibilityMode)
        {
            OriginPoint = originPoint;
            Angle = angle;
            Scale = 1f;
        }

        public PointF OriginPoint { get; set; }

        public float Angle { get; set; }

        public float Scale { get; set; }

        public TransformedGroupAutoScaleType AutoScaleType { get; set; }

        public float AutoScaleBaseSize { get; set; }

        public override Primitive CreateCopy()
        {
            var copy = new TransformedGroupPrimitive(Name, ID, VisibilityMode, OriginPoint, Angle)
            {
                Mask = Mask,
                ColorMask = ColorMask,
                ColorLineStyle = ColorLineStyle,
                Scale = Scale,
                AutoScaleType = AutoScaleType,
                AutoScaleBaseSize = AutoScaleBaseSize
            };
            foreach (Primitive primitive in Primitives)
                copy.Primitives.Add(primitive.CreateCopy());
            return copy;
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this))
                return;
            var state = drawInfo.Grfx.Save();
            drawInfo.Grfx.TranslateTransform(OriginPoint.X, OriginPoint.Y);
            drawInfo.Grfx.RotateTransform(Angle);
            drawInfo.Grfx.ScaleTransform(Scale, Scale);
            drawInfo.Grfx.TranslateTransform(-OriginPoint.X, -OriginPoint.Y);
            foreach (Primitive primitive in Primitives)
                primitive.Draw(drawInfo);
            drawInfo.Grfx.Restore(state);
        }

        public override void GeometricTransform(Transform xform)
        {
            base.GeometricTransform(xform);
            OriginPoint = xform.TransformPoint(OriginPoint);
        }
    }

    /// <summary>
    /// A text line that a group turns as one: drawn turned by its angle about its origin point.
    /// </summary>
    [Serializable]
    public class GroupableTextLinePrimitive : TextLinePrimitive
    {
        public GroupableTextLinePrimitive(Mask mask, IEnumerable<TextString> textDetails, float angle, PointF originPoint)
            : base(mask, textDetails, angle)
        {
            OriginPoint = originPoint;
        }

        protected GroupableTextLinePrimitive(GroupableTextLinePrimitive source) : base(source)
        {
            OriginPoint = source.OriginPoint;
        }

        public PointF OriginPoint { get; set; }

        public override Primitive CreateCopy()
        {
            return new GroupableTextLinePrimitive(this);
        }

        public override void GeometricTransform(Transform xform)
        {
            base.GeometricTransform(xform);
            OriginPoint = xform.TransformPoint(OriginPoint);
        }
    }

    /// <summary>What a report renderer asks of a layout sheet's embedded view.</summary>
    public static class EmbeddedViewOutput
    {
        /// <summary>
        /// The view's primitives as they are placed on the sheet: copies of them, scaled evenly
        /// (the view's aspect kept) and centred so that the view's bounds fill its placement.
        /// None when the view or its bounds are empty.
        /// </summary>
        public static IEnumerable<Primitive> GenerateOutputPrimitives(this EmbeddedView embeddedView)
        {
            var output = new List<Primitive>();
            if (embeddedView == null || embeddedView.View == null)
                return output;
            RectangleF placement = embeddedView.WorldBounds();
            RectangleF viewBounds = embeddedView.View.Primitives.WorldBounds;
            if (viewBounds.Width <= 0 || viewBounds.Height <= 0 || placement.Width <= 0 || placement.Height <= 0)
                return output;
            float scale = Math.Min(placement.Width / viewBounds.Width, placement.Height / viewBounds.Height);
            Transform xform = new Transform();
            xform.Translate(new FPoint(placement.X + placement.Width / 2, placement.Y + placement.Height / 2));
            xform.Scale(new FPoint(scale, scale));
            xform.Translate(new FPoint(-(viewBounds.X + viewBounds.Width / 2), -(viewBounds.Y + viewBounds.Height / 2)));
            foreach (Primitive primitive in embeddedView.View.Primitives)
            {
                Primitive copy = primitive.CreateCopy();
                copy.GeometricTransform(xform);
                output.Add(copy);
            }
            return output;
        }
    }

    public partial class PrimitiveBuffer
    {
        /// <summary>
        /// Widens bounds by those of the primitives the checker shows (of all when there is
        /// none), primitives without bounds left out; with recursive, a group counts by its
        /// members (each tested on its own) rather than as a whole. depth is the group level the
        /// buffer lies at (0 for a view's buffer).
        /// </summary>
        public void CalculateWorldBounds(VisibilityChecker visibilityChecker, int depth, bool recursive, ref RectangleF bounds)
        {
            foreach (Primitive primitive in _items)
            {
                if (!primitive.HasBounds || (visibilityChecker != null && !visibilityChecker.IsVisible(primitive, DrawingInfo.VisibilityModifiers.None)))
                    continue;
                GroupPrimitive group = primitive as GroupPrimitive;
                if (recursive && group != null && !(group is TransformedGroupPrimitive))
                {
                    group.Primitives.CalculateWorldBounds(visibilityChecker, depth + 1, true, ref bounds);
                    continue;
                }
                RectangleF r = primitive.WorldBounds();
                if (r.IsEmpty)
                    continue;
                bounds = bounds.IsEmpty ? r : RectangleF.Union(bounds, r);
            }
        }

        /// <summary>
        /// Drops bounds kept from an earlier reckoning, so that the next read reckons them anew:
        /// the buffer's WorldBounds is reckoned from its primitives on every read and keeps none,
        /// so only the pictures of its raster primitives (embedded views), which are drawn at
        /// their bounds, are dropped (those in groups too when recursive).
        /// </summary>
        public void InvalidateCachedWorldBounds(bool recursive)
        {
            foreach (Primitive primitive in _items)
            {
                (primitive as RasterBufferedPrimitive)?.InvalidateCacheBuffer();
                GroupPrimitive group = primitive as GroupPrimitive;
                if (recursive && group != null)
                    group.Primitives.InvalidateCachedWorldBounds(true);
            }
        }
    }
}
