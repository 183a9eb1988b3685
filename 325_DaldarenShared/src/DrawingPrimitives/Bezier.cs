 /*
  * Represents a cubic Bezier curve defined by four points. Drawing hands those points straight to
  * GDI+. Hit testing and line conversion instead use a cached polyline that the Lines property
  * samples from the curve. Every setter and GeometricTransform set that cache to null, so it is
  * rebuilt from the current points on next use.
  */
 using Daldaren.Geometry;
 using System;
 using System.Drawing;

namespace Daldaren.Shared.DrawingPrimitives
{
  public class Bezier : Primitive
  {
    /// <summary>
    /// The curve passes through start and end and is pulled toward the two control points.
    /// </summary>
    private PointF start;
    private PointF end;
    private PointF control1;
    private PointF control2;

    /// <summary>
    /// Not serialized, so a deserialized curve starts with null here and rebuilds the polyline on
    /// first use of Lines.
    /// </summary>
    [NonSerialized]
    private DrawingPrimitives.Line[] lines = null;

    public PointF Start
    {
      get{ return start; }
      set{ start = value; lines = null; }
    }

    public PointF End
    {
      get{ return end; }
      set{ end = value; lines = null; }
    }

    public PointF Control1
    {
      get{ return control1; }
      set{ control1 = value; lines = null; }
    }

    public PointF Control2
    {
      get{ return control2; }
      set{ control2 = value; lines = null; }
    }

    public Bezier( Mask mask, PointF startPoint, PointF endPoint, PointF controlPoint1,
        PointF controlPoint2 )
    {
      this.Mask = mask;
      start = startPoint;
      end = endPoint;
      control1 = controlPoint1;
      control2 = controlPoint2;
      SnapTypes = Primitive.SnapType.EndPointSnap | SnapType.IntersectionPointSnap
        | SnapType.PerpendicularSnap | SnapType.MidpointSnap;
    }

    /// <summary>
    /// Copies only the four points. The lines field starts null from its initializer, so the copy
    /// builds its own polyline instead of sharing the source's.
    /// </summary>
    public Bezier( Bezier sourcePrim ) : base (sourcePrim)
    {
      start = sourcePrim.start;
      end = sourcePrim.end;
      control1 = sourcePrim.control1;
      control2 = sourcePrim.control2;
    }

    public override Primitive CreateCopy() 
    { 
      return new Bezier(this) ; 
    }


    /// <summary>
    /// The box around the four points contains the whole curve, because a cubic Bezier lies inside
    /// the convex hull of its control points. It may be larger than the drawn curve.
    /// </summary>
    public override RectangleF WorldBounds()
    {
        return DrawingUtilities.CreateRectangleBounds(new PointF[] { start, end, control1, control2 });
    }

    public override void Draw( DrawingInfo drawInfo )
    {
      if( drawInfo.IsVisible( this ) )
      {
          GraphicsCache.CachedPen pen = GetPrimaryPen( ColorMask, drawInfo );
          drawInfo.Grfx.DrawBezier( pen, start, control1, control2, end );
      }
    }

    /// <summary>
    /// Returns the squared distance from p to the nearest polyline vertex, not to the segments
    /// between vertices. The loop takes each segment's start, and the step after it adds the last
    /// segment's end, which no start covers.
    /// </summary>
    protected override double ComputeDistanceSquared( PointF p, bool doInsideCheck )
    {
        double minDistSq = double.MaxValue;
        float dist_sq;

        for (int i = 0; i < Lines.Length; i++)
        {
            dist_sq = Vector2DStruct.DistanceSq((Vector2DStruct)p, (Vector2DStruct)Lines[i].Start);
            if (dist_sq < minDistSq)
                minDistSq = dist_sq;
        }

        dist_sq = Vector2DStruct.DistanceSq((Vector2DStruct)p, (Vector2DStruct)Lines[Lines.Length-1].End);
        if (dist_sq < minDistSq)
            minDistSq = dist_sq;

        return minDistSq;
    }

    /// <summary>
    /// Built on first use from 17 spline segments. Setting Start, End or a control point clears
    /// the cache, as does GeometricTransform.
    /// </summary>
    private Line[] Lines
    {
        get
        {
            if (lines == null)
            {
                int numSegments = 17;
                var spline = DrawingUtilities.GenerateCubicSpline((Vector2DStruct)start,
                    (Vector2DStruct)control1, (Vector2DStruct)Control2, (Vector2DStruct)end, numSegments);
                lines = new Line[spline.Length - 1];
                for (int i = 0; i < spline.Length - 1; i++)
                {
                    Line line = new Line(Mask, (PointF)spline[i], (PointF)spline[i + 1]);
                    line.ColorMask = this.ColorMask;
                    lines[i] = line;
                }
            }
            return lines;
        }
    }

    /// <summary>
    /// Returns the cached array itself, so any change a caller makes to its elements also changes
    /// the cache.
    /// </summary>
    public override DrawingPrimitives.Line[] ConvertToLines(out bool formsClosedShape)
    {
        formsClosedShape = false;
        return Lines;
    }

    public override PointF[] ConvertToPoints( out bool formsClosedShape )
    {
        formsClosedShape = false;
        return new PointF[] { start, control1, control2, end };
    }

    /// <summary>
    /// Clears the cache before moving the points, so the next Lines call resamples the transformed
    /// curve.
    /// </summary>
    public override void GeometricTransform( Transform xform )
    {
      lines = null;
      
      start =  (PointF) xform.TransformPoint( start );
      end = (PointF) xform.TransformPoint( end );
      control1 = (PointF) xform.TransformPoint( control1 );
      control2 = (PointF) xform.TransformPoint( control2 );
    }
  }
}
