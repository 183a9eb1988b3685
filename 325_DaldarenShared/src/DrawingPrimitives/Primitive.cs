using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// The base of everything a view draws: its switch mask (Mask), the mask that picks its color
    /// and line style (ColorMask), how it is snapped to, and its bounds, outline and transform.
    /// </summary>
    [Serializable]
    public abstract partial class Primitive
    {
        /// <summary>
        /// The points of a primitive that the cursor snaps to.
        /// </summary>
        [Flags]
        public enum SnapType
        {
            None = 0,
            EndPointSnap = 1,
            IntersectionPointSnap = 2,
            PerpendicularSnap = 4,
            MidpointSnap = 8,
            Center = 16,
            QuadrantPoint = 32,
            All = EndPointSnap | IntersectionPointSnap | PerpendicularSnap | MidpointSnap | Center | QuadrantPoint,
            // Part 020's 3D views: the point of the primitive closest to the cursor, and a point
            // typed or picked as input.
            ClosestPoint = 64,
            Input = 128,
            // Part 215's dado cut: snaps to the primitive's own points (its corners and ends).
            SelfPoints = EndPointSnap,
            // Part 324's gusset line type: a truss's catch points (its members' ends and crossings).
            TrussCatchPoints = EndPointSnap | IntersectionPointSnap
        }

        /// <summary>
        /// How a group decides whether it is shown.
        /// </summary>
        public enum VisibilityCheckType
        {
            SimpleTest,
            ComponentVisibility,
            OrMask,
            InsideView,
            // Part 193's prisms: tested by their segment.
            Segment,
            // Part 004: the interactive regions' groups.
            MultiPoint,
            // Part 196's dimensions and chalk lines.
            NotCritical,
            Mask,
            DoNotCheckVisibility,
            // Part 087: a group shown when one of its children is.
            CheckChildren,
            // Part 204's kinds: a group shown only when its entity is in the job, a new entity's
            // group while it is placed, a group tested by its view and its entity's height, a group
            // whose selection is limited, a group drawn without translating its coordinates, a
            // group drawn in pixels, and a group drawn at a low detail level.
            ShowIfContainedInJob,
            NewEntityBaby,
            ViewSpecificAndEntityLocationZ,
            SelectabilityLimited,
            DoNotTranslateCoords,
            Pixel,
            LowDetail,
            // Part 020's switch tree: a group shown by its entity's own visibility switch.
            Entity,
            // Part 324's option review grid: a group shown where the view's switches hold all its masks.
            AllOverallMasksMustBeContainedInRestrictingMask,
        }

        protected Primitive()
        {
        }

        protected Primitive(Primitive source)
        {
            Mask = source.Mask;
            ColorMask = source.ColorMask;
            SnapTypes = source.SnapTypes;
            ColorLineStyle = source.ColorLineStyle;
            VisibleDetailLevel = source.VisibleDetailLevel;
        }

        public Mask Mask { get; set; }

        public Mask ColorMask { get; set; }

        public SnapType SnapTypes { get; set; }

        /// <summary>
        /// A color and line style of its own, in place of the one its color mask gives; null for none.
        /// </summary>
        public ColorLineStyleInfo ColorLineStyle { get; set; }

        public DrawingInfo.VisualDetailLevel VisibleDetailLevel { get; set; }

        /// <summary>
        /// Whether the primitive counts in its drawing's bounds and is hit-tested; true unless
        /// turned off.
        /// </summary>
        public bool HasBounds { get; set; } = true;

        /// <summary>
        /// Whether the hit-test segment crosses the primitive's outline; on a hit the crossing
        /// nearest the segment's start becomes detail's selected point, and the primitive's mask its
        /// type mask.
        /// </summary>
        public virtual bool LineHitTest(HitTestDetail detail, LineSeg hitTestSegment)
        {
            bool closed;
            FPoint nearest = null;
            foreach (Line line in ConvertToLines(out closed))
            {
                FPoint crossing;
                if (new LineSeg(new FPoint(line.Start.X, line.Start.Y), new FPoint(line.End.X, line.End.Y)).Intersect(hitTestSegment, out crossing)
                    && (nearest == null || hitTestSegment[0].DistanceSq(crossing) < hitTestSegment[0].DistanceSq(nearest)))
                    nearest = crossing;
            }
            if (nearest == null)
                return false;
            detail.ClosestSelectedPoint = nearest;
            detail.ClosestTypeMask = Mask;
            return true;
        }

        public abstract Primitive CreateCopy();

        public abstract RectangleF WorldBounds();

        public abstract void Draw(DrawingInfo drawInfo);

        /// <summary>
        /// The pass drawn over everything else; nothing by default.
        /// </summary>
        public virtual void DrawTopMost(DrawingInfo drawInfo)
        {
        }

        public abstract void GeometricTransform(Transform xform);

        /// <summary>
        /// The outline's points; by default the corners of the bounds, a closed shape.
        /// </summary>
        public virtual PointF[] ConvertToPoints(out bool formsClosedShape)
        {
            RectangleF r = WorldBounds();
            formsClosedShape = true;
            return new[] { new PointF(r.Left, r.Top), new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom), new PointF(r.Left, r.Bottom) };
        }

        /// <summary>
        /// The outline as lines joining its points in turn (back to the first for a closed shape).
        /// </summary>
        public virtual Line[] ConvertToLines(out bool formsClosedShape)
        {
            PointF[] points = ConvertToPoints(out formsClosedShape);
            List<Line> lines = new List<Line>();
            for (int i = 0; i + 1 < points.Length; i++)
                lines.Add(new Line(Mask, points[i], points[i + 1]) { ColorMask = ColorMask });
            if (formsClosedShape && points.Length > 2)
                lines.Add(new Line(Mask, points[points.Length - 1], points[0]) { ColorMask = ColorMask });
            return lines.ToArray();
        }

        /// <summary>
        /// The squared distance from p to the primitive; by default to its bounds (zero inside
        /// them when doInsideCheck).
        /// </summary>
        protected virtual double ComputeDistanceSquared(PointF p, bool doInsideCheck)
        {
            RectangleF r = WorldBounds();
            if (doInsideCheck && r.Contains(p))
                return 0;
            double dx = Math.Max(Math.Max(r.Left - p.X, 0), p.X - r.Right);
            double dy = Math.Max(Math.Max(r.Top - p.Y, 0), p.Y - r.Bottom);
            return dx * dx + dy * dy;
        }

        /// <summary>
        /// The pen for the primitive: its own color and line style, else the drawing's default. Its
        /// line weight is in device pixels, each the drawing's PixelSize where set (1 at 1:1), else,
        /// on a page of pixels (a view's), as wide as the world transform makes one.
        /// </summary>
        public GraphicsCache.CachedPen GetPrimaryPen(Mask colorMask, DrawingInfo drawInfo)
        {
            ColorLineStyleInfo style = drawInfo.OverrideColorLineStyleWith ?? ColorLineStyle ?? drawInfo.DefaultColorLineStyle;
            float pixel = drawInfo.PixelSize > 0 ? drawInfo.PixelSize : 1;
            if (drawInfo.PixelSize <= 0 && drawInfo.Grfx?.PageUnit == GraphicsUnit.Pixel)
                using (System.Drawing.Drawing2D.Matrix worldToDevice = drawInfo.Grfx.Transform)
                {
                    float[] m = worldToDevice.Elements;
                    pixel = 1 / (float)Math.Sqrt(Math.Abs(m[0] * m[3] - m[1] * m[2]));
                }
            return drawInfo.Cache.GetPen(style.LineColor, style.LineWeight * pixel, style.DashPattern);
        }
    }

    /// <summary>
    /// A straight line from Start to End.
    /// </summary>
    [Serializable]
    public partial class Line : Primitive
    {
        public Line(Mask mask, PointF start, PointF end)
        {
            Mask = mask;
            Start = start;
            End = end;
            SnapTypes = SnapType.EndPointSnap | SnapType.IntersectionPointSnap | SnapType.PerpendicularSnap | SnapType.MidpointSnap;
        }

        public Line(Line source) : base(source)
        {
            Start = source.Start;
            End = source.End;
        }

        public PointF Start { get; set; }

        public PointF End { get; set; }

        public override Primitive CreateCopy()
        {
            return new Line(this);
        }

        public override RectangleF WorldBounds()
        {
            return DrawingUtilities.CreateRectangleBounds(new[] { Start, End });
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (drawInfo.IsVisible(this))
                drawInfo.Grfx.DrawLine(GetPrimaryPen(ColorMask, drawInfo), Start, End);
        }

        public override PointF[] ConvertToPoints(out bool formsClosedShape)
        {
            formsClosedShape = false;
            return new[] { Start, End };
        }

        protected override double ComputeDistanceSquared(PointF p, bool doInsideCheck)
        {
            float dx = End.X - Start.X;
            float dy = End.Y - Start.Y;
            float lengthSq = dx * dx + dy * dy;
            float t = lengthSq == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - Start.X) * dx + (p.Y - Start.Y) * dy) / lengthSq));
            return Vector2DStruct.DistanceSq((Vector2DStruct)p, new Vector2DStruct(Start.X + t * dx, Start.Y + t * dy));
        }

        public override void GeometricTransform(Transform xform)
        {
            Start = xform.TransformPoint(Start);
            End = xform.TransformPoint(End);
        }
    }

    /// <summary>
    /// A named group of primitives (an entity's drawing), drawn and transformed as one.
    /// </summary>
    [Serializable]
    public partial class GroupPrimitive : Primitive
    {
        private readonly PrimitiveBuffer _primitives = new PrimitiveBuffer();

        public GroupPrimitive(string name, Guid id, VisibilityCheckType visibilityMode)
        {
            Name = name;
            ID = id;
            VisibilityMode = visibilityMode;
            Mask = Mask.MinusOne;
        }

        /// <summary>
        /// Copies the group; its primitives too (each copied) when copyPrimitives.
        /// </summary>
        public GroupPrimitive(GroupPrimitive source, bool copyPrimitives) : base(source)
        {
            Name = source.Name;
            ID = source.ID;
            VisibilityMode = source.VisibilityMode;
            if (copyPrimitives)
            {
                foreach (Primitive primitive in source._primitives)
                    _primitives.Add(primitive.CreateCopy());
            }
        }

        public string Name { get; set; }

        public Guid ID { get; set; }

        public VisibilityCheckType VisibilityMode { get; set; }

        public PrimitiveBuffer Primitives
        {
            get { return _primitives; }
        }

        public override Primitive CreateCopy()
        {
            return new GroupPrimitive(this, true);
        }

        public override RectangleF WorldBounds()
        {
            return _primitives.WorldBounds;
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (!drawInfo.IsVisible(this))
                return;
            // A selected group (its entity is in the job's selection) is drawn in the selection color.
            ColorLineStyleInfo own = drawInfo.OverrideColorLineStyleWith;
            if (Selected && drawInfo.OverrideSelectedWith)
                drawInfo.OverrideColorLineStyleWith = DrawingInfo.SelectedColorLineStyle;
            foreach (Primitive primitive in _primitives)
                primitive.Draw(drawInfo);
            drawInfo.OverrideColorLineStyleWith = own;
        }

        public override void DrawTopMost(DrawingInfo drawInfo)
        {
            foreach (Primitive primitive in _primitives)
                primitive.DrawTopMost(drawInfo);
        }

        public override void GeometricTransform(Transform xform)
        {
            foreach (Primitive primitive in _primitives)
                primitive.GeometricTransform(xform);
        }
    }

    /// <summary>
    /// An ordered list of primitives (a view's drawing, a group's members).
    /// </summary>
    [Serializable]
    public partial class PrimitiveBuffer : IEnumerable<Primitive>
    {
        private readonly List<Primitive> _items = new List<Primitive>();

        public int Count
        {
            get { return _items.Count; }
        }

        public Primitive this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(Primitive primitive)
        {
            _items.Add(primitive);
        }

        /// <summary>
        /// The buffer's primitives with the groups of entityID opened into their members (groups of
        /// other entities stay whole); the opened groups themselves too when keepGroups.
        /// </summary>
        public static PrimitiveCollection FlattenPrimitives(PrimitiveBuffer buffer, Guid entityID, bool keepGroups)
        {
            PrimitiveCollection flat = new PrimitiveCollection();
            foreach (Primitive primitive in buffer)
            {
                GroupPrimitive group = primitive as GroupPrimitive;
                if (group == null || group.ID != entityID)
                    flat.Add(primitive);
                else
                {
                    if (keepGroups)
                        flat.Add(group);
                    flat.AddRange(FlattenPrimitives(group.Primitives, entityID, keepGroups));
                }
            }
            return flat;
        }

        /// <summary>
        /// The primitives of that type (or derived from it), in groups too when recursive.
        /// </summary>
        public List<Primitive> GetAllPrimitivesOfType(Type type, bool recursive)
        {
            List<Primitive> found = new List<Primitive>();
            foreach (Primitive primitive in _items)
            {
                if (type.IsInstanceOfType(primitive))
                    found.Add(primitive);
                GroupPrimitive group = primitive as GroupPrimitive;
                if (recursive && group != null)
                    found.AddRange(group.Primitives.GetAllPrimitivesOfType(type, true));
            }
            return found;
        }

        /// <summary>
        /// Drops the pens and brushes made for the primitives' own styles, so that they are made
        /// anew (after a style or quality change).
        /// </summary>
        public void FlushAllPenBrushCache()
        {
            if (_cache != null)
                _cache.Flush();
        }

        [NonSerialized]
        private GraphicsCache _cache;

        /// <summary>
        /// The pens and brushes made while this buffer is drawn.
        /// </summary>
        internal GraphicsCache Cache
        {
            get { return _cache ?? (_cache = new GraphicsCache()); }
        }

        public RectangleF WorldBounds
        {
            get
            {
                RectangleF bounds = RectangleF.Empty;
                foreach (Primitive primitive in _items)
                {
                    RectangleF r = primitive.WorldBounds();
                    bounds = bounds.IsEmpty ? r : RectangleF.Union(bounds, r);
                }
                return bounds;
            }
        }

        public IEnumerator<Primitive> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }
}
