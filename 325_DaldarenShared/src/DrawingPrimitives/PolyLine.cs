using System;
using System.Drawing;
using Daldaren.Geometry;

namespace Daldaren.Shared.DrawingPrimitives
{
    /// <summary>
    /// A closed outline through its points, filled (in the color its fill mask picks) when Fill is
    /// set and drawn along its border when DrawBorder is (part 266's plan-view SVG, part 205's
    /// picture export read it).
    /// </summary>
    [Serializable]
    public class PolyLine : Primitive
    {
        public PolyLine(Mask mask, PointF[] points)
        {
            Mask = mask;
            Points = points;
            DrawBorder = true;
            SnapTypes = SnapType.EndPointSnap | SnapType.IntersectionPointSnap | SnapType.PerpendicularSnap | SnapType.MidpointSnap;
        }

        public PolyLine(PolyLine source) : base(source)
        {
            Points = (PointF[])source.Points.Clone();
            Fill = source.Fill;
            FillMask = source.FillMask;
            DrawBorder = source.DrawBorder;
        }

        public PointF[] Points { get; set; }

        public bool Fill { get; set; }

        public Mask FillMask { get; set; }

        public bool DrawBorder { get; set; }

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
            if (Fill)
                drawInfo.Grfx.FillPolygon(drawInfo.Cache.GetBrush((ColorLineStyle ?? drawInfo.DefaultColorLineStyle).FillColor), Points);
            if (DrawBorder)
                drawInfo.Grfx.DrawPolygon(GetPrimaryPen(ColorMask, drawInfo), Points);
        }

        public override PointF[] ConvertToPoints(out bool formsClosedShape)
        {
            formsClosedShape = true;
            return Points;
        }

        public override void GeometricTransform(Transform xform)
        {
            for (int i = 0; i < Points.Length; i++)
                Points[i] = xform.TransformPoint(Points[i]);
        }
    }
}
