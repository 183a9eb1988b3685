using System;
using System.Drawing;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A single point: drawn as a dot in its colour, snapped to as an end point unless made
    /// unsnappable. A point also carries its mask into a group (part 204's bottom plate view puts
    /// one at the origin so that its dimensions' group takes the dimensions switch). Written from
    /// its callers (part 204's sheet zone snap points and bottom plate view dimensions).
    /// </summary>
    [Serializable]
    public class PointPrim : Primitive
    {
        public PointPrim(Mask mask, PointF point)
            : this(mask, point, true)
        {
        }

        public PointPrim(Mask mask, PointF point, bool snappable)
        {
            Mask = mask;
            Point = point;
            SnapTypes = snappable ? SnapType.EndPointSnap : SnapType.None;
        }

        public PointF Point { get; private set; }

        public override Primitive CreateCopy()
        {
            return new PointPrim(Mask, Point, false) { ColorMask = ColorMask, ColorLineStyle = ColorLineStyle, SnapTypes = SnapTypes, DrawOrderHint = DrawOrderHint };
        }

        public override RectangleF WorldBounds()
        {
            return new RectangleF(Point.X, Point.Y, 0f, 0f);
        }

        public override void Draw(DrawingInfo drawInfo)
        {
            if (drawInfo.IsVisible(this))
                drawInfo.Grfx.DrawLine(GetPrimaryPen(ColorMask, drawInfo), Point, Point);
        }

        public override PointF[] ConvertToPoints(out bool formsClosedShape)
        {
            formsClosedShape = false;
            return new[] { Point };
        }

        protected override double ComputeDistanceSquared(PointF p, bool doInsideCheck)
        {
            float dx = p.X - Point.X;
            float dy = p.Y - Point.Y;
            return dx * dx + dy * dy;
        }

        public override void GeometricTransform(Transform xform)
        {
            Point = xform.TransformPoint(Point);
        }
    }
}
