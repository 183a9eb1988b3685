using Daldaren.Geometry;
using System.Drawing;
using System.Linq;

// The drawing members that part 196's dimensions and chalk lines call (written from their
// callers; no part declares them).
namespace Daldaren.Shared.DrawingPrimitives
{
    public partial class DrawingBuffer
    {
        /// <summary>
        /// The number of primitives at the top of the drawing.
        /// </summary>
        public int Count
        {
            get { return Primitives.Count; }
        }

        /// <summary>
        /// The first group at the top of the drawing, or null.
        /// </summary>
        public GroupPrimitive FirstGroup
        {
            get { return Primitives.OfType<GroupPrimitive>().FirstOrDefault(); }
        }

        /// <summary>
        /// The switches of every primitive of the drawing, groups' members included.
        /// </summary>
        public Mask OverallMask
        {
            get { return Primitives.GetAllPrimitivesOfType(typeof(Primitive), true).Aggregate(Mask.Zero, (mask, primitive) => mask | primitive.Mask); }
        }

        /// <summary>
        /// Marks every primitive of the drawing, groups' members included, as left out of reports
        /// (or back in).
        /// </summary>
        public void SetAllPrimitivesOutputTypeToNonReportable(bool nonReportable)
        {
            foreach (Primitive primitive in Primitives.GetAllPrimitivesOfType(typeof(Primitive), true))
                primitive.IsNonReportable = nonReportable;
        }
    }

    public partial class PrimitiveBuffer
    {
        public PrimitiveBuffer()
        {
        }

        /// <summary>
        /// A buffer of the drawing's top primitives.
        /// </summary>
        public PrimitiveBuffer(DrawingBuffer buffer)
        {
            AddRange(buffer.Primitives);
        }

        /// <summary>
        /// The primitives with every group opened into its members (the groups too when keepGroups).
        /// </summary>
        public PrimitiveCollection FlattenPrimitives(bool keepGroups)
        {
            return FlattenPrimitives(this, keepGroups);
        }
    }

    /// <summary>
    /// The fill of an outline drawn hollow (part 196's open arrow heads): no fill switch.
    /// </summary>
    public static class SystemColorMasks
    {
        public static readonly Mask TransparentFill = Mask.Zero;
    }

    /// <summary>
    /// A slice of a circle: from the start angle, sweeping counterclockwise (degrees).
    /// </summary>
    [System.Serializable]
    public class Pie : Primitive
    {
        public Pie(Mask mask, PointF center, float radius, float startAngle, float sweepAngle)
        {
            Mask = mask;
            Center = center;
            Radius = radius;
            StartAngle = startAngle;
            SweepAngle = sweepAngle;
        }

        public PointF Center { get; private set; }

        public float Radius { get; private set; }

        public float StartAngle { get; private set; }

        public float SweepAngle { get; }

        /// <summary>
        /// The color the slice is filled with; Zero leaves it unfilled.
        /// </summary>
        public Mask FillMask { get; set; }

        public override Primitive CreateCopy()
        {
            return new Pie(Mask, Center, Radius, StartAngle, SweepAngle) { ColorMask = ColorMask, ColorLineStyle = ColorLineStyle, FillMask = FillMask };
        }

        public override RectangleF WorldBounds()
        {
            return new RectangleF(Center.X - Radius, Center.Y - Radius, 2 * Radius, 2 * Radius);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this) || Radius <= 0)
                return;
            RectangleF bounds = WorldBounds();
            if (FillMask != Mask.Zero)
                drawInfo.Grfx.FillPie(drawInfo.Cache.GetBrush((ColorLineStyle ?? drawInfo.DefaultColorLineStyle).FillColor), bounds.X, bounds.Y, bounds.Width, bounds.Height, StartAngle, SweepAngle);
            drawInfo.Grfx.DrawPie(GetPrimaryPen(ColorMask, drawInfo), bounds, StartAngle, SweepAngle);
        }

        public override void GeometricTransform(Transform xform)
        {
            double start = StartAngle * System.Math.PI / 180;
            PointF edge = xform.TransformPoint(new PointF(Center.X + Radius * (float)System.Math.Cos(start), Center.Y + Radius * (float)System.Math.Sin(start)));
            Center = xform.TransformPoint(Center);
            Radius = (float)System.Math.Sqrt(Vector2DStruct.DistanceSq((Vector2DStruct)edge, (Vector2DStruct)Center));
            StartAngle = (float)(System.Math.Atan2(edge.Y - Center.Y, edge.X - Center.X) * 180 / System.Math.PI);
        }
    }

    public partial class Primitive
    {
        /// <summary>
        /// Whether reports leave the primitive out.
        /// </summary>
        public bool IsNonReportable { get; set; }
    }

    public partial class GroupPrimitive
    {
        /// <summary>
        /// Whether the group's visibility decides its members'.
        /// </summary>
        public bool ControlsChildrenVisibility { get; set; }
    }

    public partial class Line
    {
        /// <summary>
        /// The ends before the line was extended to the world's boundary.
        /// </summary>
        public PointF StartBeforeExtend { get; set; }

        public PointF EndBeforeExtend { get; set; }

        /// <summary>
        /// Whether the line reaches past its ends to the world's boundary (a chalk line's axis).
        /// </summary>
        public bool ExtendStartToWorldBoundary { get; set; }

        public bool ExtendEndToWorldBoundary { get; set; }
    }

    public partial class PolyLine
    {
        /// <summary>
        /// Whether the outline is drawn filled.
        /// </summary>
        public bool DrawSolid { get; set; }
    }

    public partial class TextString
    {
        /// <summary>
        /// The units a text's value is written in: the program's, or the model's.
        /// </summary>
        public enum OutputUnits
        {
            system,
            Model,
            // Part 204: a text always in inches; its name for the system's units (changing with them).
            Inches,
        }

        public OutputUnits UnitsType { get; set; }
    }
}
