// Part of LormeNix.ProductionShared.Driver, which no part of the suite holds; written from its
// callers with only the members they use.
using System;

namespace LormeNix.ProductionShared.Driver.Utilities.DimensionMaths
{
    /// <summary>An angle, kept in radians.</summary>
    public class Angle
    {
        public double Radians { get; set; }

        public double Degrees => Radians * 180.0 / Math.PI;
    }

    /// <summary>A point of a record file's drawing, in millimetres.</summary>
    public class Coordinate
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>One side of a record file's polygon, from its start point to its end point.</summary>
    public class LineSegment
    {
        public Coordinate StartPoint { get; set; }

        public Coordinate EndPoint { get; set; }

        /// <summary>The side's direction, anticlockwise from the x axis.</summary>
        public Angle Angle => new Angle { Radians = Math.Atan2(EndPoint.Y - StartPoint.Y, EndPoint.X - StartPoint.X) };
    }
}
