// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    /// <summary>A point in the plane of an assembly or a member's side.</summary>
    [Serializable]
    public class Point2
    {
        public Point2()
        {
        }

        public Point2(double x, double y)
        {
            X = x;
            Y = y;
        }

        public Point2(Point2 point)
        {
            X = point.X;
            Y = point.Y;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Distance(Point2 point)
        {
            return Math.Sqrt(((point.X - X) * (point.X - X)) + ((point.Y - Y) * (point.Y - Y)));
        }

        /// <summary>How far the other point lies along x from this one, whichever side it is on.</summary>
        public double XDistanceTo(Point2 point)
        {
            return Math.Abs(point.X - X);
        }
    }
}
