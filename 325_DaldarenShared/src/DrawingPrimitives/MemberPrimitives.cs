using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Daldaren.Geometry;

// The drawing primitives that part 080's members draw with (plan outlines, ply lines, pipe circles,
// faces and solids of their 3D views), written from those callers.
namespace Daldaren.Shared
{
    public partial struct Mask
    {
        /// <summary>
        /// The switches of both masks.
        /// </summary>
        public static Mask operator |(Mask a, Mask b)
        {
            return Combine(a, b, (x, y) => x | y);
        }
    }

    public partial struct Vector2DStruct
    {
        public static readonly Vector2DStruct UnitX = new Vector2DStruct(1, 0);

        public static readonly Vector2DStruct UnitY = new Vector2DStruct(0, 1);

        /// <summary>
        /// Turns the vector counterclockwise by the angle (radians).
        /// </summary>
        public void Rotate(float angle)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            float x = X * cos - Y * sin;
            Y = X * sin + Y * cos;
            X = x;
        }

        public static Vector2DStruct operator +(Vector2DStruct a, Vector2DStruct b)
        {
            return new Vector2DStruct(a.X + b.X, a.Y + b.Y);
        }

        public static Vector2DStruct operator -(Vector2DStruct a, Vector2DStruct b)
        {
            return new Vector2DStruct(a.X - b.X, a.Y - b.Y);
        }

        public static Vector2DStruct operator *(Vector2DStruct v, float factor)
        {
            return new Vector2DStruct(v.X * factor, v.Y * factor);
        }
    }

    public partial struct Vector3DStruct
    {
        public static readonly Vector3DStruct UnitZ = new Vector3DStruct(0, 0, 1);
    }
}

namespace Daldaren.Shared.DrawingPrimitives
{
    public abstract partial class Primitive
    {
        /// <summary>
        /// Where a primitive comes in the drawing order.
        /// </summary>
        public enum DrawingOrderHint
        {
            Normal,
            // Part 020's layout sheet: a viewport's group, drawn in the sheet's viewport layer.
            LayoutViewPort,
            Symbol,
            // The input and assistant layers (part 190).
            Foreground,
            InputFeedback,
            REFERENCE_LINES,
            RenderOnTop,
            SmartMove,
            SnappingHint,
            Topmost,
            UDLRInputEntityCenterLine,
            // Part 195's concrete: drawn with the structure, its selection outline, and always.
            Structural2,
            SelectionOutline,
            CommonAlways,
            // Part 193's prisms: drawn among the members (part 215's dado cut: among the wood and metal members).
            Member,
            WoodAndMetalMembers = Member,
            // Part 004: the interactive regions' shading, under the 3D lines.
            Before3dLines,
            // Part 196's dimensions and chalk lines.
            Displayable,
            ChalkLine,
            // Part 204's wood wall layers (its members, sheathing, labels, openings and panel
            // marks), before Last.
            Decking,
            FramingModelPrimitivePoint,
            FramingModelPrimitives,
            Header,
            LateMember,
            LowPriority,
            Middle,
            OnWallImmediatelyAfterWall,
            Plate,
            Points,
            SHEATHING,
            Secondary,
            Sixth,
            SpineBaseLevel,
            Top,
            TrussElevation,
            Vertical,
            WOOD_WALL_SHEET_ZONE,
            WallPlanPanelSheathing,
            WoodBlocking,
            // More of part 204's layers (labels, openings, panel marks, outlines), before Last.
            AboveCorridor,
            CommonWallsInterior,
            CrippleComponentType,
            CustomComponent,
            DetailOutlineAtOpenings,
            ElavationBlobOutlines,
            Label,
            LinearEntityFace,
            NonStructuralMembersTag,
            OpeningAxis,
            OpeningProjection,
            OrderByMaskValue,
            PanelBreakMarker,
            PanelEndIndicator,
            WallOpening,
            WallPlanSubassemblyOutline,
            // Part 215's floor truss webbing zones in elevation.
            FloorZones,
            // Part 215's truss design elevation: the analog's bearing and fixity symbols and load
            // arrows, and the max height lines.
            ExtendedBinaryOp,
            ExtendedBase,
            // Part 215's repair scabs on their chords in the truss design elevation.
            RepairsScabChord,
            Last,
        }

        public DrawingOrderHint DrawOrderHint { get; set; }

        /// <summary>
        /// Whether the primitive keeps its own colors when its entity is selected.
        /// </summary>
        public bool NeverDrawnSelected { get; set; }

        /// <summary>
        /// Whether the primitive is drawn when the view shows it smaller than a pixel.
        /// </summary>
        public bool VisibleWhenTiny { get; set; } = true;
    }

    public partial class Line
    {
        /// <summary>
        /// A line of no length, to be placed.
        /// </summary>
        public Line() : this(Mask.Zero, PointF.Empty, PointF.Empty)
        {
        }

        public Line(Mask mask, Mask colorMask, PointF start, PointF end) : this(mask, start, end)
        {
            ColorMask = colorMask;
        }

        /// <summary>
        /// A line that takes a line's snaps only where it is snappable (part 215's jigging origin:
        /// in a plain drawing buffer only).
        /// </summary>
        public Line(Mask mask, PointF start, PointF end, bool snappable) : this(mask, start, end)
        {
            if (!snappable)
                SnapTypes = SnapType.None;
        }
    }

    public partial class GroupPrimitive
    {
        public GroupPrimitive(Guid id, VisibilityCheckType visibilityMode) : this(string.Empty, id, visibilityMode)
        {
        }
    }

    /// <summary>
    /// An outline through points, open or closed; a closed one is filled when it has a fill mask
    /// (part 266's plan-view SVG and part 205's picture export read it too).
    /// </summary>
    [Serializable]
    public partial class PolyLine : Primitive
    {
        public PolyLine(Mask mask, PointF[] points) : this(mask, points, true)
        {
        }

        /// <summary>An outline with no points yet (its points are set after).</summary>
        public PolyLine(Mask mask, bool closed) : this(mask, new PointF[0], closed)
        {
        }

        public PolyLine(Mask mask, PointF[] points, bool closed)
        {
            Mask = mask;
            Points = points;
            Closed = closed;
            SnapTypes = SnapType.EndPointSnap | SnapType.IntersectionPointSnap | SnapType.PerpendicularSnap | SnapType.MidpointSnap;
        }

        public PolyLine(Mask mask, IEnumerable<FPoint> points, bool closed) : this(mask, points.Select(p => new PointF(p.X, p.Y)).ToArray(), closed)
        {
        }

        /// <summary>
        /// The polygon's outline, closed.
        /// </summary>
        public PolyLine(Mask mask, PolygonN polygon) : this(mask, polygon.Points.Select(p => new PointF(p.X, p.Y)).ToArray(), true)
        {
        }

        protected PolyLine(PolyLine source) : base(source)
        {
            Points = (PointF[])source.Points.Clone();
            Closed = source.Closed;
            FillMask = source.FillMask;
            Fill = source.Fill;
            DrawBorder = source.DrawBorder;
            Hatching = source.Hatching;
            segmentMasks = (Mask[])source.segmentMasks?.Clone();
        }

        private Mask[] segmentMasks;

        private Mask fillMask;

        public PointF[] Points { get; set; }

        public bool Closed { get; }

        /// <summary>
        /// The color the closed outline is filled with; setting one turns the fill on.
        /// </summary>
        public Mask FillMask
        {
            get { return fillMask; }
            set
            {
                fillMask = value;
                Fill = value != Mask.Zero;
            }
        }

        /// <summary>
        /// Whether the closed outline is filled.
        /// </summary>
        public bool Fill { get; set; }

        /// <summary>
        /// Whether the outline is drawn; true unless turned off.
        /// </summary>
        public bool DrawBorder { get; set; } = true;

        /// <summary>
        /// The number of sides, each of which can take its own display switches.
        /// </summary>
        public int NumberOfSegmentMasks => Closed ? Points.Length : Points.Length - 1;

        /// <summary>
        /// The display switches of each side, in order; a side is drawn when its switches are on.
        /// </summary>
        public void SetSegmentMasks(Mask[] masks)
        {
            segmentMasks = masks;
        }

        public override Primitive CreateCopy()
        {
            return new PolyLine(this);
        }

        public override RectangleF WorldBounds()
        {
            return DrawingUtilities.CreateRectangleBounds(Points);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this) || Points.Length < 2)
                return;
            if (Closed && Points.Length > 2 && Fill)
                drawInfo.Grfx.FillPolygon(drawInfo.Cache.GetBrush((ColorLineStyle ?? drawInfo.DefaultColorLineStyle).FillColor), Points);
            if (!DrawBorder)
                return;
            for (int i = 0; i < NumberOfSegmentMasks; i++)
            {
                if (segmentMasks == null || !drawInfo.UseVisibilitySettings || segmentMasks[i].Intersects(drawInfo.VisibleMask))
                    drawInfo.Grfx.DrawLine(GetPrimaryPen(ColorMask, drawInfo), Points[i], Points[(i + 1) % Points.Length]);
            }
        }

        public override PointF[] ConvertToPoints(out bool formsClosedShape)
        {
            formsClosedShape = Closed;
            return Points;
        }

        public override void GeometricTransform(Transform xform)
        {
            Points = Points.Select(p => (PointF)xform.TransformPoint(p)).ToArray();
        }
    }

    /// <summary>
    /// A member's plan outline with the lines between its plies and along its center.
    /// </summary>
    [Serializable]
    public class PlyPolyLine : PolyLine
    {
        /// <summary>
        /// One line drawn inside the outline.
        /// </summary>
        [Serializable]
        public class Segment
        {
            public Segment(PointF start, PointF end)
            {
                Start = start;
                End = end;
            }

            public PointF Start { get; set; }

            public PointF End { get; set; }
        }

        public PlyPolyLine(Mask mask, Mask plyColorMask, Mask centerLineMask, PointF[] points, List<Segment> plySegments, List<Segment> centerSegments, bool closed)
            : base(mask, points, closed)
        {
            PlyColorMask = plyColorMask;
            CenterLineMask = centerLineMask;
            PlySegments = plySegments;
            CenterSegments = centerSegments;
        }

        private PlyPolyLine(PlyPolyLine source) : base(source)
        {
            PlyColorMask = source.PlyColorMask;
            CenterLineMask = source.CenterLineMask;
            PlySegments = source.PlySegments.Select(s => new Segment(s.Start, s.End)).ToList();
            CenterSegments = source.CenterSegments.Select(s => new Segment(s.Start, s.End)).ToList();
        }

        public Mask PlyColorMask { get; set; }

        public Mask CenterLineMask { get; set; }

        public List<Segment> PlySegments { get; }

        public List<Segment> CenterSegments { get; }

        public override Primitive CreateCopy()
        {
            return new PlyPolyLine(this);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            base.Draw(drawInfo);
            if (!drawInfo.IsVisible(this))
                return;
            foreach (Segment segment in PlySegments.Concat(CenterSegments))
                drawInfo.Grfx.DrawLine(GetPrimaryPen(ColorMask, drawInfo), segment.Start, segment.End);
        }

        public override void GeometricTransform(Transform xform)
        {
            base.GeometricTransform(xform);
            foreach (Segment segment in PlySegments.Concat(CenterSegments))
            {
                segment.Start = xform.TransformPoint(segment.Start);
                segment.End = xform.TransformPoint(segment.End);
            }
        }
    }

    /// <summary>
    /// A circle given by its center and radius.
    /// </summary>
    [Serializable]
    public partial class Circle : Primitive
    {
        public Circle(Mask mask, PointF center, float radius)
        {
            Mask = mask;
            Center = center;
            Radius = radius;
        }

        public PointF Center { get; private set; }

        public float Radius { get; private set; }

        /// <summary>
        /// The color the circle is filled with; Zero leaves it unfilled.
        /// </summary>
        public Mask FillMask { get; set; }

        public override Primitive CreateCopy()
        {
            return new Circle(Mask, Center, Radius) { ColorMask = ColorMask, ColorLineStyle = ColorLineStyle, FillMask = FillMask };
        }

        public override RectangleF WorldBounds()
        {
            return new RectangleF(Center.X - Radius, Center.Y - Radius, 2 * Radius, 2 * Radius);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this))
                return;
            if (FillMask != Mask.Zero)
                drawInfo.Grfx.FillEllipse(drawInfo.Cache.GetBrush((ColorLineStyle ?? drawInfo.DefaultColorLineStyle).FillColor), WorldBounds());
            drawInfo.Grfx.DrawEllipse(GetPrimaryPen(ColorMask, drawInfo), WorldBounds());
        }

        public override void GeometricTransform(Transform xform)
        {
            PointF edge = xform.TransformPoint(new PointF(Center.X + Radius, Center.Y));
            Center = xform.TransformPoint(Center);
            Radius = (float)Math.Sqrt(Vector2DStruct.DistanceSq((Vector2DStruct)edge, (Vector2DStruct)Center));
        }
    }

    /// <summary>
    /// A primitive with a 3D shape that views can take apart into flat faces.
    /// </summary>
    [Serializable]
    public abstract partial class Primitive3D : Primitive
    {
        public abstract IEnumerable<Polygon3D> ExtractPolygons();
    }

    /// <summary>
    /// One flat face in 3D; 2D views draw its outline seen from above (X, Y).
    /// </summary>
    [Serializable]
    public partial class Polygon3D : Primitive3D
    {
        private readonly List<float> _x, _y, _z;

        public Polygon3D(int capacity, Mask mask)
        {
            Mask = mask;
            _x = new List<float>(capacity);
            _y = new List<float>(capacity);
            _z = new List<float>(capacity);
            Normal = Vector3DStruct.Empty;
            EnableOutlines = true;
        }

        public float[] X => _x.ToArray();

        public float[] Y => _y.ToArray();

        public float[] Z => _z.ToArray();

        public int Count => _x.Count;

        /// <summary>
        /// The face's outward normal; Empty when not known.
        /// </summary>
        public Vector3DStruct Normal { get; set; }

        /// <summary>
        /// Whether the face's edges are drawn.
        /// </summary>
        public bool EnableOutlines { get; set; }

        public void AddPoint(float x, float y, float z)
        {
            _x.Add(x);
            _y.Add(y);
            _z.Add(z);
        }

        public override IEnumerable<Polygon3D> ExtractPolygons()
        {
            yield return this;
        }

        public override Primitive CreateCopy()
        {
            Polygon3D copy = new Polygon3D(Count, Mask) { ColorMask = ColorMask, ColorLineStyle = ColorLineStyle, Normal = Normal, EnableOutlines = EnableOutlines };
            for (int i = 0; i < Count; i++)
                copy.AddPoint(_x[i], _y[i], _z[i]);
            return copy;
        }

        private PointF[] PlanPoints()
        {
            return Enumerable.Range(0, Count).Select(i => new PointF(_x[i], _y[i])).ToArray();
        }

        public override RectangleF WorldBounds()
        {
            return DrawingUtilities.CreateRectangleBounds(PlanPoints());
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (drawInfo.IsVisible(this) && EnableOutlines && Count > 2)
                drawInfo.Grfx.DrawPolygon(GetPrimaryPen(ColorMask, drawInfo), PlanPoints());
        }

        public override void GeometricTransform(Transform xform)
        {
            for (int i = 0; i < Count; i++)
            {
                PointF p = xform.TransformPoint(new PointF(_x[i], _y[i]));
                _x[i] = p.X;
                _y[i] = p.Y;
            }
        }
    }

    public partial class Solid3D
    {
        public Solid3D(Mask mask) : this(mask, new Mesh())
        {
        }

        public Solid3D(Mask mask, Mask colorMask) : this(mask, new Mesh())
        {
            ColorMask = colorMask;
        }

        /// <summary>
        /// Adds a face through the points, in order.
        /// </summary>
        public void AddFace(IEnumerable<Point3D> points)
        {
            List<Vector3DStruct> vertices = points.Select(p => new Vector3DStruct(p.X, p.Y, p.Z)).ToList();
            if (vertices.Count < 3)
                return;
            _mesh.AddFaceRange(_mesh.AddVertices(vertices), vertices.Count);
        }

        /// <summary>
        /// The prism swept by the face along its normal over the depth.
        /// </summary>
        public static Solid3D CreateExtrusion(Polygon3D face, float depth)
        {
            Solid3D solid = new Solid3D(face.Mask) { ColorMask = face.ColorMask };
            Vector3DStruct n = face.Normal.IsEmpty() ? Vector3DStruct.UnitZ : face.Normal;
            int count = face.Count;
            Point3D[] back = new Point3D[count], front = new Point3D[count];
            for (int i = 0; i < count; i++)
            {
                back[i] = new Point3D(face.X[i], face.Y[i], face.Z[i]);
                front[i] = new Point3D(face.X[i] + n.X * depth, face.Y[i] + n.Y * depth, face.Z[i] + n.Z * depth);
            }
            solid.AddFace(Enumerable.Reverse(back));
            solid.AddFace(front);
            for (int i = 0; i < count; i++)
            {
                int k = (i + 1) % count;
                solid.AddFace(new[] { back[i], back[k], front[k], front[i] });
            }
            return solid;
        }

        /// <summary>
        /// A pipe along the reference's heights, centered on the origin in plan: the outside and
        /// inside cylinders of the given radii, each a prism of the given number of sides.
        /// </summary>
        public static void CreateMultiLayerCylinder(Mask colorMask, float outsideRadius, LineSeg3D centerReference, int sides,
            float insideRadius, out Solid3D outsideCylinder, out Solid3D insideCylinder)
        {
            outsideCylinder = Cylinder(colorMask, outsideRadius, centerReference.StartPoint.Z, centerReference.EndPoint.Z, sides);
            insideCylinder = Cylinder(colorMask, insideRadius, centerReference.StartPoint.Z, centerReference.EndPoint.Z, sides);
        }

        private static Solid3D Cylinder(Mask colorMask, float radius, float bottom, float top, int sides)
        {
            Polygon3D circle = new Polygon3D(sides, Mask.Zero) { ColorMask = colorMask, Normal = Vector3DStruct.UnitZ };
            for (int i = 0; i < sides; i++)
            {
                double angle = 2 * Math.PI * i / sides;
                circle.AddPoint(radius * (float)Math.Cos(angle), radius * (float)Math.Sin(angle), bottom);
            }
            return CreateExtrusion(circle, top - bottom);
        }

        /// <summary>
        /// Places the solid by the 3D transformation.
        /// </summary>
        public void GeometricTransform(Transform3D xform)
        {
            for (int i = 0; i < _mesh.Vertices.Count; i++)
            {
                Vector3DStruct v = _mesh.Vertices[i];
                Point3D p = xform.Transform(new Point3D(v.X, v.Y, v.Z));
                _mesh.Vertices[i] = new Vector3DStruct(p.X, p.Y, p.Z);
            }
        }

        /// <summary>
        /// Each face as a flat polygon with the solid's masks and the face's normal.
        /// </summary>
        public override IEnumerable<Polygon3D> ExtractPolygons()
        {
            foreach (Mesh.Face face in _mesh.Faces)
            {
                Polygon3D polygon = new Polygon3D(face.Count, Mask) { ColorMask = ColorMask };
                foreach (int index in face.VertexIndices)
                    polygon.AddPoint(_mesh.Vertices[index].X, _mesh.Vertices[index].Y, _mesh.Vertices[index].Z);
                polygon.Normal = face.Normal.IsEmpty() ? NewellNormal(polygon) : face.Normal;
                yield return polygon;
            }
        }

        /// <summary>
        /// The unit normal of the polygon by Newell's method (right-handed about its point order).
        /// </summary>
        private static Vector3DStruct NewellNormal(Polygon3D polygon)
        {
            float nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < polygon.Count; i++)
            {
                int k = (i + 1) % polygon.Count;
                nx += (polygon.Y[i] - polygon.Y[k]) * (polygon.Z[i] + polygon.Z[k]);
                ny += (polygon.Z[i] - polygon.Z[k]) * (polygon.X[i] + polygon.X[k]);
                nz += (polygon.X[i] - polygon.X[k]) * (polygon.Y[i] + polygon.Y[k]);
            }
            float length = (float)Math.Sqrt(nx * nx + ny * ny + nz * nz);
            return length > 0 ? new Vector3DStruct(nx / length, ny / length, nz / length) : Vector3DStruct.Empty;
        }
    }
}
