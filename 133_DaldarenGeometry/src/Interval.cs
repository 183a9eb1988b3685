/*
 * Represents a closed one-dimensional range of floats, stored as a min and max pair. It provides
 * overlap tests, the length of an overlap, and joins that widen a range to cover a value or
 * another range. Instances are immutable. Create orders its two arguments, while the constructor
 * stores them as given, so a range built directly can have Min above Max.
 */
namespace Daldaren.Geometry
{
    using System;

    public struct Interval : IEquatable<Interval>
    {
        public static readonly Interval Empty = new Interval(0f, 0f);
        /// <summary>
        /// Inverted so that joining anything into it yields exactly that input: Join(Void, 3) gives
        /// ( 3, 3 ). Its Range is negative.
        /// </summary>
        public static readonly Interval Void = new Interval(float.MaxValue, float.MinValue);
        private readonly float min;
        private readonly float max;

        public float Min { get { return this.min; } }
        public float Max { get { return this.max; } }

        public float Range
        {
            get { return this.Max - this.Min; }
        }

        public Interval(float minValue, float maxValue)
        {
            this.min = minValue;
            this.max = maxValue;
        }

        /// <summary>
        /// Bounds are inclusive, so ranges that only touch, such as (0,1) and (1,2), count as
        /// overlapping.
        /// </summary>
        public bool Overlaps(Interval other)
        {
            if (this.Min > other.Max || this.Max < other.Min)
                return false;

            return true;
        }

        /// <summary>
        /// Negative when the ranges are disjoint: (0,1) and (3,4) give 1 - 3 = -2.
        /// </summary>
        public float GetOverlapRange(Interval other)
        {
            float min = Math.Max(this.Min, other.Min);
            float max = Math.Min(this.Max, other.Max);

            return max - min;
        }

        public bool Equals(Interval other)
        {
            return this.Min == other.Min && this.Max == other.Max;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Interval))
                return base.Equals(obj);

            Interval interval = (Interval)obj;

            return this.Equals(interval);
        }

        public override int GetHashCode()
        {
            // Any range whose Min equals Max hashes to 0, because the two identical hashes cancel
            // under XOR.
            return this.Min.GetHashCode() ^ this.Max.GetHashCode();
        }

        public static bool operator ==(Interval interval1, Interval interval2)
        {
            return interval1.Equals(interval2);
        }

        public static bool operator !=(Interval interval1, Interval interval2)
        {
            return !interval1.Equals(interval2);
        }

        public override string ToString()
        {
            return String.Format("( {0}, {1} ) - Range: {2}", Min, Max, Range);
        }

        public static Interval Join(Interval interval, float value)
        {
            float min, max;

            min = Math.Min(interval.Min, value);
            max = Math.Max(interval.Max, value);

            return new Interval(min, max);
        }

        public static Interval Join(Interval interval1, Interval interval2)
        {
            float min, max;

            min = Math.Min(interval1.Min, interval2.Min);
            max = Math.Max(interval1.Max, interval2.Max);

            return new Interval(min, max);
        }

        /// <summary>
        /// Unlike the constructor, this sorts its inputs: Create(5, 2) gives ( 2, 5 ).
        /// </summary>
        public static Interval Create(float value1, float value2)
        {
            float min, max;

            min = Math.Min(value1, value2);
            max = Math.Max(value1, value2);

            return new Interval(min, max);
        }
    }
}
