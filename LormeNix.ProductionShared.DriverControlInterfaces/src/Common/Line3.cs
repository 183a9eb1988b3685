// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    /// <summary>A line segment in the job's 3D space; copies take copies of both points.</summary>
    [Serializable]
    public class Line3
    {
        public Line3()
        {
        }

        public Line3(Point3 startPoint, Point3 endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Line3(Line3 line)
        {
            StartPoint = line.StartPoint == null ? null : new Point3(line.StartPoint);
            EndPoint = line.EndPoint == null ? null : new Point3(line.EndPoint);
        }

        public Point3 StartPoint { get; set; }

        public Point3 EndPoint { get; set; }
    }
}
