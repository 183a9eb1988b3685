/*
 * Orders 2D points by squared distance to a reference point, nearest first, for use with sorting
 * or search APIs that take an IComparer.
 */
using System;
using System.Collections.Generic;


namespace LormeNix.Geometry.Utilities
{
    public class PointPredicate : IComparer<Point2D>
    {
        Point2D _point;

        public PointPredicate()
        {
            _point = new Point2D();
        }

        public PointPredicate(Point2D point)
        {
            _point = point;
        }

        public int Compare(Point2D point1, Point2D point2)
        {
            double dist1 = ((_point.x - point1.x) * (_point.x - point1.x) + (_point.y - point1.y) * (_point.y - point1.y));
            double dist2 = ((_point.x - point2.x) * (_point.x - point2.x) + (_point.y - point2.y) * (_point.y - point2.y));

            // Squared distances keep the same order as true distances, so no square root is
            // needed.
            return dist1.CompareTo(dist2);
        }
    }
}
