using System;

namespace LormeNix.ProductionShared.Geometry
{
    /// <summary>A closed interval of values, grown one value at a time; the empty one holds none.</summary>
    public sealed class Interval
    {
        public static readonly Interval Empty = new Interval(double.PositiveInfinity, double.NegativeInfinity);

        public Interval(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; }

        public double Max { get; }

        public bool IsEmpty => Min > Max;

        /// <summary>The width of the interval; zero when it is empty or holds one value.</summary>
        public double Range => IsEmpty ? 0.0 : Max - Min;

        /// <summary>The smallest interval that holds this one and the value.</summary>
        public Interval Add(double value)
        {
            return new Interval(Math.Min(Min, value), Math.Max(Max, value));
        }
    }
}
