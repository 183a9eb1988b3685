/*
 * Tests whether truss members, shapes or labels overlap a circle. A polygon hits when any of its
 * edges passes closer to the centre than the radius. It also hits when the centre lies inside the
 * polygon. Labels with a positive radius are treated as circles and compared by centre distance
 * against the summed radii.
 */
using System;
using LormeNix.Reporting.Utilities.MathHelper;
using LormeNix.Reporting.FrameImageHelper.Trusses;


namespace LormeNix.Reporting.FrameImageRenderer
{
  internal static class CollisionChecker
  {
    public static bool TrussPolygonAgainstCircle(Member member, Vector2 centrePoint, double radius)
    {
      var polygonPoints = new Vector2Collection(member.Points);
      // Repeating the first point closes the outline, so the edge from the last point back to the
      // first is also tested.
      polygonPoints.Add(polygonPoints[0]);

      return PolygonAgainstCircle(polygonPoints, centrePoint, radius);
    }

    public static bool ShapeAgainstCircle(Shape shape, Vector2 centrePoint, double radius)
    {
      // Returns on the first member that hits; a shape with no members never collides.
      foreach (Member member in shape.Members)
      {
        if (TrussPolygonAgainstCircle(member, centrePoint, radius))
        {
          return true;
        }
      }

      return false;
    }

    public static bool LabelAgainstCircle(Label label, Vector2 centrePoint, double radius)
    {
      // A zero or negative label radius falls back to the label's bounding polygon.
      if (label.Radius > 0)
      {
        return CircleAgainstCircle(label.LabelPosition, label.Radius, centrePoint, radius);
      }
      else
      {
        Vector2Collection polygonPoints;
        label.CalculateBoundingPolygon(out polygonPoints);

        return PolygonAgainstCircle(polygonPoints, centrePoint, radius);
      }
    }

    private static bool CircleAgainstCircle(Vector2 firstCircleCentre, double firstCircleRadius, Vector2 secondCircleCentre, double secondCircleRadius)
    {
      // The comparison is strict, so touching circles do not collide. For example, centres 5 apart
      // with radii 2 and 3 return false.
      return Legacy.GetDistPointPoint(firstCircleCentre, secondCircleCentre) < (firstCircleRadius + secondCircleRadius);
    }

    private static bool PolygonAgainstCircle(Vector2Collection polygonPoints, Vector2 centrePoint, double radius)
    {
      // Each segment joins a point to the one before it; with fewer than two points no segment is
      // tested.
      for (int segmentIndex = 1; segmentIndex < polygonPoints.Count; ++segmentIndex)
      {
        if (Legacy.GetLsegDistFromPoint(polygonPoints[segmentIndex - 1], polygonPoints[segmentIndex], centrePoint) < radius)
        {
          return true;
        }
      }

      // Check whether the polygon is totally enclosed within the circle.
      if (Legacy.IsPointInPolygon(centrePoint, polygonPoints, polygonPoints.Count))
      {
        return true;
      }

      return false;
    }
  }
}
