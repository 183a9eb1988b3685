/*
 * Applies 2D translation, rotation, reflection and scaling to sequences of Point2, and supplies
 * slope, angle and distance helpers. Most sequence methods return deferred LINQ projections that
 * build new points, so the input is read only when the result is enumerated. The flip and
 * scale-to-size methods also read the input up front to find its bounds. Simpler methods delegate
 * to general ones: origin variants call location variants, flips call reflections, scale-to-size
 * calls ScaleXY, and the point-along-slope method uses AngleFromSlope.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Foundation.Units;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;

namespace LormeNix.ProductionShared.Geometry
{
	public  static class PointTransformationUtils
	{
		public static IEnumerable<Point2> TranslatePointsToOrigin(IEnumerable<Point2> points, Point2 translationOrigin)
		{
			// A target of (0,0) makes the offset the negated origin, so translationOrigin itself
			// lands on the origin.
			return TranslatePointsToLocation(points, translationOrigin, new Point2(0.0, 0.0));
		}

		public static IEnumerable<Point2> TranslatePointsToLocation(IEnumerable<Point2> points,  Point2 translationOrigin, Point2 targetLocation)
		{
			// The offset is computed once for all points; moving origin (2,3) to target (5,5) adds
			// (3,2) to every point.
			double xTranslation = targetLocation.X - translationOrigin.X;
			double yTranslation = targetLocation.Y - translationOrigin.Y;
			return points.Select(point => new Point2(point.X + xTranslation, point.Y + yTranslation));
		}

		public static IEnumerable<Point2> RotatePointsAboutOrigin(IEnumerable<Point2> points, RadianAngle angle)
		{			
			// Counterclockwise rotation about (0,0) in a y-up frame; an angle of π/2 maps (1,0) to
			// (0,1).
			return points.Select(point => new Point2(point.X * Math.Cos(angle.Value) - point.Y * Math.Sin(angle.Value), point.Y * Math.Cos(angle.Value) + point.X * Math.Sin(angle.Value)));
		}

        public static IEnumerable<Point2> RotatePointsAboutLocation(IEnumerable<Point2> points, Point2 rotationCenter , RadianAngle angle)
        {
            // Each point is shifted so that rotationCenter sits at the origin, rotated as above,
            // then shifted back by the same amount.
            return points.Select(point => new Point2((point.X - rotationCenter.X) * Math.Cos(angle.Value) - (point.Y - rotationCenter.Y) * Math.Sin(angle.Value) + rotationCenter.X, (point.Y - rotationCenter.Y) * Math.Cos(angle.Value) + (point.X - rotationCenter.X) * Math.Sin(angle.Value) + rotationCenter.Y));
        }

		public static IEnumerable<Point2> FlipVerticallyAcrossMidpoint(IEnumerable<Point2> points)
		{
			// Max and Min each read the input before the projection does, and empty input makes
			// Max throw; y values from 1 to 5 put the mirror line at 3.
			return ReflectAcrossYValue(points, (points.Max(pt => pt.Y) + points.Min(pt => pt.Y)) / 2.0);
		}

		public static IEnumerable<Point2> ReflectAcrossYValue(IEnumerable<Point2> points, double yValue)
		{
            // The mirrored y is 2*yValue - y, so with yValue 2 a point at y 5 goes to -1.
            return points.Select(point => new Point2(point.X, yValue - (point.Y - yValue)));
		}

		public static IEnumerable<Point2> FlipHorizontallyAcrossMidpoint(IEnumerable<Point2> points)
		{
			return ReflectAcrossXValue(points, (points.Max(pt => pt.X) + points.Min(pt => pt.X)) / 2.0);
		}

		public static IEnumerable<Point2> ReflectAcrossXValue(IEnumerable<Point2> points, double xValue)
		{
            return points.Select(point => new Point2(xValue - (point.X - xValue), point.Y));
		}

		public static IEnumerable<Point2> ScalePolygonToDesiredSize(IEnumerable<Point2> polygonPoints, double desiredWidth, double desiredHeight)
		{
			double maxX = polygonPoints.Max(pt => pt.X);
			double minX = polygonPoints.Min(pt => pt.X);
			double maxZ = polygonPoints.Max(pt => pt.Y);
			double minZ = polygonPoints.Min(pt => pt.Y);
			// Scaling is about the origin, not the box corner: x from 2 to 4 with width 10 gives
			// factor 5 and x from 10 to 20. A zero extent divides by zero.
			double xScaleFactor = desiredWidth / (maxX - minX);
			double yScaleFactor = desiredHeight / (maxZ - minZ);
			// ToList makes this result eager, unlike the other projections here.
			return ScaleXY(polygonPoints, xScaleFactor, yScaleFactor).ToList();
		}

		public static IEnumerable<Point2> ScaleXY(IEnumerable<Point2> points, double scaleX, double scaleY)
		{
			return points.Select(pt => new Point2(pt.X * scaleX, pt.Y * scaleY));
		}

		public static Point2 GetPointAtDistanceFromOtherPointAlongSlope(Point2 firstPoint, double distanceFromFirstPoint, double slopeOfLine)
		{
			// Atan gives an angle between -π/2 and π/2, so a positive distance never decreases x;
			// slope 1 and distance √2 from (0,0) give (1,1).
			RadianAngle angle = AngleFromSlope(slopeOfLine);
			return new Point2(distanceFromFirstPoint * Math.Cos(angle.Value) + firstPoint.X,
							  distanceFromFirstPoint * Math.Sin(angle.Value) + firstPoint.Y);
		}

		public static double Slope(Point2 startPoint, Point2 endPoint)
		{
			return Slope(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y);
		}

		public static double Slope(double x1, double y1, double x2, double y2)
		{
			double dX = x2 - x1;
			double dZ = y2 - y1;
			// This is checked before dX, so two identical points give slope 0 rather than NaN.
			if (dZ == 0)
			{
				return 0;
			}
			if (dX == 0)
			{
				// A vertical line gives signed infinity, which Atan turns into ±π/2.
				return Math.Sign(dZ) > 0 ? double.PositiveInfinity : double.NegativeInfinity;
			}
			return dZ / dX;
		}

		public static RadianAngle AngleFromSlope(double slope)
		{
			return RadianAngle.FromDouble(Math.Atan(slope));
		}

		public static double Distance(Point2 firstPoint, Point2 secondPoint)
		{
			return Math.Sqrt(Math.Pow(secondPoint.X - firstPoint.X, 2) + Math.Pow(secondPoint.Y - firstPoint.Y, 2));
		}
	}
}
