/*
 * Gives point sequences their bounding values: the per-coordinate minimum and maximum through
 * LINQ, the extremes of the projection onto an arbitrary axis, and a conversion to a 2D point
 * array. Every method except ToPlanPointArray throws ArgumentNullException on a null sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Daldaren.Geometry
{
  public static class Point3DExtensions
  {
    public static float MaxX(this IEnumerable<Point3D> points)
    {
      if (points == null)
      {
        throw new ArgumentNullException("points");
      }

      // LINQ Max over floats throws InvalidOperationException on an empty sequence; MaxY, MaxZ and
      // MinX to MinZ behave the same way.
      return points.Max(point => point.X);
    }

    public static FPointArray ToPlanPointArray(this Point3DArray points3D)
    {
      FPointArray planPoints = new FPointArray();
      // Keeps the input order, adding each point's Point2D() result.
      points3D.ToList().ForEach(curPoint => planPoints.Add(curPoint.Point2D()));
      return planPoints;
    }

    public static float MaxY(this IEnumerable<Point3D> points)
    {
      if (points == null)
      {
        throw new ArgumentNullException("points");
      }

      return points.Max(point => point.Y);
    }

    public static float Max(this IEnumerable<Point3D> points, Vector3D axis)
    {
      if (points == null)
      {
        throw new ArgumentNullException("points");
      }

      // Starting at Single.MinValue means an empty sequence returns Single.MinValue instead of
      // throwing.
      float max = Single.MinValue;

      foreach (Point3D point in points)
      {
        Vector3D vec = new Vector3D(point);
        // Each point's position vector is projected on the axis by a dot product; point (1, 2, 3)
        // with axis (0, 0, 1) gives 3.
        max = Math.Max(vec.DotProduct(axis), max);
      }
      return max;
    }

    public static float MaxZ(this IEnumerable<Point3D> points)
    {
      if (points == null)
      {
        throw new ArgumentNullException("points");
      }

      return points.Max(point => point.Z);
    }

    public static float MinX(this IEnumerable<Point3D> points)
    {
      if (points == null)
      {
        throw new ArgumentNullException("points");
      }

      return points.Min(point => point.X);
    }

    public static float MinY(this IEnumerable<Point3D> points)
    {
      if (points == null)
      {
        throw new ArgumentNullException("points");
      }

      return points.Min(point => point.Y);
    }

    public static float MinZ(this IEnumerable<Point3D> points)
    {
      if (points == null)
      {
        throw new ArgumentNullException("points");
      }

      return points.Min(point => point.Z);
    }

    public static float Min(this IEnumerable<Point3D> points, Vector3D axis)
    {
      if (points == null)
      {
        throw new ArgumentNullException("points");
      }

      // Mirrors Max(axis): an empty sequence gives Single.MaxValue.
      float min = Single.MaxValue;

      foreach (Point3D point in points)
      {
        Vector3D vec = new Vector3D(point);
        min = Math.Min(vec.DotProduct(axis), min);
      }
      return min;
    }
  }
}
