using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;

// The primitives, colors and styles that part 190's input assistants and highlights draw with
// (written from their callers; no part declares them).
namespace Daldaren.Shared.DrawingPrimitives
{
    public abstract partial class Primitive
    {
        /// <summary>
        /// Whether the primitive is drawn as selected.
        /// </summary>
        public bool Selected { get; set; }
    }

    public partial class GroupPrimitive
    {
        /// <summary>
        /// Whether the group keeps its colors when the view fades what is not active.
        /// </summary>
        public bool NeverFaded { get; set; }
    }

    public abstract partial class Primitive
    {
        /// <summary>
        /// Whether the primitive's size is in screen pixels (it keeps its size as the view zooms:
        /// a circle's radius, part 190; part 020's views leave such primitives out of a selection
        /// preview).
        /// </summary>
        public bool SizeInPixels { get; set; }

        /// <summary>
        /// Whether the primitive keeps its own color where the view would switch automatic colors
        /// to suit its background (part 215's dado cut).
        /// </summary>
        public bool OverrideAutomaticColorSwitch { get; set; }
    }

    public partial class ColorLineStyleInfo
    {
        public ColorLineStyleInfo(Color fillColor, Color lineColor)
            : this(fillColor, lineColor, 1, 1)
        {
        }

        public ColorLineStyleInfo(Color fillColor, Color lineColor, float lineWeight, float lineScale)
            : this(fillColor, lineColor, lineWeight, lineScale, null)
        {
        }
    }

    /// <summary>
    /// A line in 3D; 2D views draw it seen from above (X, Y).
    /// </summary>
    [Serializable]
    public class LinePrimitive3D : Primitive3D
    {
        /// <summary>
        /// The length an endless line is drawn to on each side.
        /// </summary>
        public const float MaxInfiniteLineLength = 100000f;

        public LinePrimitive3D(Vector3DStruct startPoint, Vector3DStruct endPoint, Mask change, Mask lineProperty, ColorLineStyleInfo lineStyle)
        {
            Start = startPoint;
            End = endPoint;
            Mask = change;
            ColorMask = lineProperty;
            ColorLineStyle = lineStyle;
            SnapTypes = SnapType.EndPointSnap | SnapType.MidpointSnap;
        }

        public Vector3DStruct Start { get; private set; }

        public Vector3DStruct End { get; private set; }

        /// <summary>
        /// The point halfway along the line (the 3D view snaps to it).
        /// </summary>
        public Vector3DStruct Mid
        {
            get { return new Vector3DStruct((Start.X + End.X) * 0.5f, (Start.Y + End.Y) * 0.5f, (Start.Z + End.Z) * 0.5f); }
        }

        /// <summary>How the line is shown in 3D (part 193's hit-test line is hollow).</summary>
        public LinePrimitive3DType LineType { get; set; }

        public bool EnableFill { get; set; }

        /// <summary>Whether the line is drawn; a line that is not is still hit-tested.</summary>
        public bool EnableOutlines { get; set; } = true;

        public override IEnumerable<Polygon3D> ExtractPolygons()
        {
            return Enumerable.Empty<Polygon3D>();
        }

        public override Primitive CreateCopy()
        {
            return new LinePrimitive3D(Start, End, Mask, ColorMask, ColorLineStyle) { SnapTypes = SnapTypes };
        }

        public override RectangleF WorldBounds()
        {
            return DrawingUtilities.CreateRectangleBounds(new[] { new PointF(Start.X, Start.Y), new PointF(End.X, End.Y) });
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (EnableOutlines && drawInfo.IsVisible(this))
                drawInfo.Grfx.DrawLine(GetPrimaryPen(ColorMask, drawInfo), Start.X, Start.Y, End.X, End.Y);
        }

        public override PointF[] ConvertToPoints(out bool formsClosedShape)
        {
            formsClosedShape = false;
            return new[] { new PointF(Start.X, Start.Y), new PointF(End.X, End.Y) };
        }

        public override void GeometricTransform(Transform xform)
        {
            PointF start = xform.TransformPoint(new PointF(Start.X, Start.Y));
            PointF end = xform.TransformPoint(new PointF(End.X, End.Y));
            Start = new Vector3DStruct(start.X, start.Y, Start.Z);
            End = new Vector3DStruct(end.X, end.Y, End.Z);
        }
    }

    /// <summary>
    /// An endless line a x + b y + c = 0, drawn MaxInfiniteLineLength each way from its point
    /// nearest the origin.
    /// </summary>
    [Serializable]
    public class LineEquation : Line
    {
        public LineEquation(Mask mask, float a, float b, float c)
            : base(mask, PointOn(a, b, c, -1), PointOn(a, b, c, 1))
        {
        }

        public LineEquation(Mask mask, PointF point1, PointF point2)
            : this(mask, point1.Y - point2.Y, point2.X - point1.X, point1.X * point2.Y - point2.X * point1.Y)
        {
        }

        private static PointF PointOn(float a, float b, float c, int side)
        {
            double lengthSq = (double)a * a + (double)b * b;
            double x0 = -a * c / lengthSq;
            double y0 = -b * c / lengthSq;
            double length = Math.Sqrt(lengthSq);
            return new PointF((float)(x0 - side * b / length * LinePrimitive3D.MaxInfiniteLineLength), (float)(y0 + side * a / length * LinePrimitive3D.MaxInfiniteLineLength));
        }

        /// <summary>
        /// The drawn stretch of the line.
        /// </summary>
        public LineSeg GetDefaultLineSeg()
        {
            return new LineSeg(new FPoint(Start.X, Start.Y), new FPoint(End.X, End.Y));
        }
    }

    /// <summary>
    /// A circular arc: center, radius, start and sweep in degrees (counterclockwise positive),
    /// drawn as short chords.
    /// </summary>
    [Serializable]
    public class Arc : PolyLine
    {
        public Arc(Mask mask, PointF center, float radius, float startAngle, float sweepAngle)
            : base(mask, ArcPoints(center, radius, startAngle, sweepAngle), false)
        {
            Center = center;
            Radius = radius;
            StartAngle = startAngle;
            SweepAngle = sweepAngle;
        }

        public PointF Center { get; }

        public float Radius { get; }

        public float StartAngle { get; }

        public float SweepAngle { get; }

        private static PointF[] ArcPoints(PointF center, float radius, float startAngle, float sweepAngle)
        {
            int chords = Math.Max(2, (int)Math.Ceiling(Math.Abs(sweepAngle) / 5f));
            PointF[] points = new PointF[chords + 1];
            for (int i = 0; i <= chords; i++)
            {
                double angle = (startAngle + sweepAngle * i / chords) * Math.PI / 180.0;
                points[i] = new PointF(center.X + (float)(radius * Math.Cos(angle)), center.Y + (float)(radius * Math.Sin(angle)));
            }
            return points;
        }
    }

    /// <summary>
    /// A cardinal spline through the points (tension 0 gives straight lines, 0.5 a smooth curve),
    /// drawn as short chords.
    /// </summary>
    [Serializable]
    public class Spline : PolyLine
    {
        public Spline(Mask mask, PointF[] points, float tension)
            : base(mask, SplinePoints(points, tension), false)
        {
            Tension = tension;
        }

        public float Tension { get; }

        private static PointF[] SplinePoints(PointF[] points, float tension)
        {
            if (points.Length < 3)
                return points;
            const int steps = 8;
            List<PointF> result = new List<PointF> { points[0] };
            for (int i = 0; i + 1 < points.Length; i++)
            {
                PointF p0 = points[Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Math.Min(i + 2, points.Length - 1)];
                PointF c1 = new PointF(p1.X + tension / 3 * (p2.X - p0.X), p1.Y + tension / 3 * (p2.Y - p0.Y));
                PointF c2 = new PointF(p2.X - tension / 3 * (p3.X - p1.X), p2.Y - tension / 3 * (p3.Y - p1.Y));
                for (int s = 1; s <= steps; s++)
                {
                    float t = (float)s / steps, u = 1 - t;
                    result.Add(new PointF(
                        u * u * u * p1.X + 3 * u * u * t * c1.X + 3 * u * t * t * c2.X + t * t * t * p2.X,
                        u * u * u * p1.Y + 3 * u * u * t * c1.Y + 3 * u * t * t * c2.Y + t * t * t * p2.Y));
                }
            }
            return result.ToArray();
        }
    }

    public partial class Polygon3D
    {
        /// <summary>
        /// The face's corners as points.
        /// </summary>
        public Point3DArray GetPoints3D()
        {
            Point3DArray points = new Point3DArray();
            for (int i = 0; i < Count; i++)
                points.Add(new Point3D(X[i], Y[i], Z[i]));
            return points;
        }
    }
}

namespace Daldaren.Shared
{
    public partial class RuntimeDrawingData
    {
        /// <summary>
        /// The color and line this entry draws with.
        /// </summary>
        public DrawingPrimitives.ColorLineStyleInfo GetColorLineStyleInfo()
        {
            return new DrawingPrimitives.ColorLineStyleInfo(FillColor, Color, 1, 1, DashPattern);
        }
    }

    public static partial class RuntimeDrawingDataManager
    {
        /// <summary>
        /// The entry of the color mask; with none from the program, black lines with no fill.
        /// </summary>
        private static RuntimeDrawingData GetEntry(Mask colorMask)
        {
            return GetRuntimeDrawingData(colorMask) ?? new RuntimeDrawingData { Mask = colorMask, Color = Color.Black, FillColor = Color.Transparent };
        }

        /// <summary>
        /// The color and line style of the color mask's entry (parts 193, 204 and 215 read its fill).
        /// </summary>
        public static ColorLineStyle GetColorLineStyle(Mask colorMask)
        {
            RuntimeDrawingData entry = GetEntry(colorMask);
            return new ColorLineStyle { FillColor = OptiColor.NewInstance(entry.FillColor), LineColor = OptiColor.NewInstance(entry.Color), LineScale = 1, LineWeight = 1 };
        }

        /// <summary>
        /// The line color of the color mask.
        /// </summary>
        public static Color GetMaskColor(Mask colorMask)
        {
            return GetEntry(colorMask).Color;
        }
    }

    public partial struct Vector2DStruct
    {
        public static Vector2DStruct operator -(Vector2DStruct v)
        {
            return new Vector2DStruct(-v.X, -v.Y);
        }

        public static explicit operator Vector2DStruct(FPoint p)
        {
            return new Vector2DStruct(p.X, p.Y);
        }
    }

    public partial class CommandStep
    {
        /// <summary>
        /// The step's point measured from the first point of the run (the status bar shows it).
        /// </summary>
        public float RelativeXOffset { get; set; }

        public float RelativeYOffset { get; set; }
    }

    public partial class UserInput3DInteractionEventArgs
    {
        /// <summary>
        /// The primitive under the cursor in the 3D view.
        /// </summary>
        public DrawingPrimitives.Primitive CurrentPrimitive { get; set; }

        /// <summary>
        /// The edge of the primitive under the cursor nearest the point; null with none.
        /// </summary>
        public LineSeg3D GetClosestSegment(Point3D point)
        {
            Point3D[] corners = (CurrentPrimitive as DrawingPrimitives.Polygon3D)?.GetPoints3D().ToArray();
            if (CurrentPrimitive is DrawingPrimitives.LinePrimitive3D line)
                corners = new Point3D[] { line.Start, line.End };
            if (corners == null || corners.Length < 2)
                return null;
            LineSeg3D closest = null;
            float closestDistance = float.MaxValue;
            for (int i = 0; i < corners.Length; i++)
            {
                LineSeg3D edge = new LineSeg3D(corners[i], corners[(i + 1) % corners.Length]);
                float distance = new LineEq3D(edge).Distance(point);
                if (distance < closestDistance)
                {
                    closestDistance = distance;
                    closest = edge;
                }
            }
            return closest;
        }
    }
}

namespace Daldaren.Shared.JobView
{
    /// <summary>
    /// The groups of views that a view's type is tested against.
    /// </summary>
    public static class WindowType
    {
        public const ViewType ElevationMask = ViewType.Elevation | ViewType.LengthHeight | ViewType.RakeElevation;

        public const ViewType IsometricMask = ViewType.ThreeD | ViewType.Perspective;
    }
}

namespace Daldaren.ServiceInterfaces
{
    public static partial class Types
    {
        private static readonly Dictionary<Enum, Tuple<float, float>> defaultLineWeights = new Dictionary<Enum, Tuple<float, float>>();

        /// <summary>
        /// Records the default colors and style of one line with its weight and line (pattern)
        /// scale.
        /// </summary>
        public static void RegisterDefaultColorStyle(Enum family, Enum lineID, Color lineColor, Color fillColor, object lineStyle, float lineWeight, float lineScale = 1f)
        {
            RegisterDefaultColorStyle(family, lineID, lineColor, fillColor, lineStyle);
            lock (defaultLineWeights)
            {
                defaultLineWeights[lineID] = Tuple.Create(lineWeight, lineScale);
            }
        }
    }
}

namespace Daldaren.ServiceInterfaces
{
    public partial class EntitySegment
    {
        public EntitySegment(ISelectable entity, Daldaren.Shared.Mask localMask)
            : this(entity, localMask, 0, default(Daldaren.Shared.ViewType))
        {
        }

        /// <summary>
        /// The segment of the entity's line of the given id.
        /// </summary>
        public EntitySegment(ISelectable entity, Enum lineID)
            : this(entity, Types.MaskDetail(lineID, lineID))
        {
            SelectedEntityDetail = lineID;
        }
    }

    public partial interface ISelectable
    {
        /// <summary>
        /// The primitives that show the entity highlighted (its lines in the highlight's mask).
        /// </summary>
        IEnumerable<Daldaren.Shared.DrawingPrimitives.Primitive> GetHighlightPrimitives(Daldaren.Shared.Mask highlightMask, Daldaren.Shared.ViewType viewType);

        /// <summary>
        /// Whether the entity lies in the rectangle (wholly, when onlyInside), filling the detail.
        /// </summary>
        bool HitTestRectangle(ref Daldaren.ServiceInterfaces.HitTestDetail detail, FRect rectangle, bool onlyInside);

        /// <summary>
        /// Whether the line crosses the entity, filling the detail.
        /// </summary>
        bool HitTestLine(ref Daldaren.ServiceInterfaces.HitTestDetail detail, LineSeg line);

        /// <summary>
        /// Whether a pick of the entity selects the entity that holds it.
        /// </summary>
        bool ShouldSelectParentInstead();
    }
}

namespace Daldaren.Shared
{
    public partial struct Mask
    {
        public static implicit operator Mask(int bits)
        {
            return new Mask(bits);
        }
    }

    public partial class HitTestDetailCollection
    {
        /// <summary>
        /// Whether a detail of the entity is in the collection.
        /// </summary>
        public bool Contains(Guid entityID)
        {
            return Exists(detail => detail.Entity is Daldaren.Interfaces.IEntityID entity && entity.ID == entityID);
        }

        /// <summary>
        /// Whether a detail's entity is of the type (a class or an interface it implements).
        /// </summary>
        public bool Contains(Type entityType)
        {
            return Exists(detail => entityType.IsInstanceOfType(detail.Entity));
        }

        /// <summary>
        /// Whether a detail of the entity itself is in the collection (part 186 asks whether a
        /// report's parent is selected).
        /// </summary>
        public bool Contains(Daldaren.ServiceInterfaces.ISelectable entity)
        {
            return entity != null && Exists(detail => ReferenceEquals(detail.Entity, entity));
        }

        /// <summary>
        /// Takes the entity's details out of the collection (part 324's dado cut handler, before it
        /// selects an edited cut again); false when it had none.
        /// </summary>
        public bool Remove(Daldaren.ServiceInterfaces.ISelectable entity)
        {
            return entity != null && RemoveAll(detail => ReferenceEquals(detail.Entity, entity)) > 0;
        }
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class PrimitiveBuffer
    {
        /// <summary>
        /// The first group of the buffer, or null.
        /// </summary>
        public GroupPrimitive FirstGroup
        {
            get { return this.OfType<GroupPrimitive>().FirstOrDefault(); }
        }

        public void AddRange(DrawingBuffer buffer)
        {
            AddRange(buffer.Primitives);
        }
    }

    public partial class DrawingBuffer
    {
        public void AddRange(DrawingBuffer buffer)
        {
            AddRange(buffer.Primitives);
        }
    }
}
