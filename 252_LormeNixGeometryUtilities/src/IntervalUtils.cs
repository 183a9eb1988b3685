using System;
using LormeNix.Geometry;
using Utilities = LormeNix.Geometry.Utilities;


namespace LormeNix.Geometry.Utilities
{
    /// <summary>
    /// Static utility methods for Interval.
    /// </summary>
    public static class IntervalUtils
    {
        /// <summary>
        ///   <para>Re-orders an specified interval, such that Minimum has a smaller value than Maximum.</para>
        /// </summary>
        /// <remarks>
        ///   <para>This method leaves the given interval unchanged if Minimum is smaller than (or equal to) 
        /// Maximum.
        ///   Otherwise, it swaps their values.</para>
        /// </remarks>
        public static void EnforceOrder(Interval interval)
        {
            // Equal ends stay as they are; only a reversed interval is swapped.
            if (interval.Minimum > interval.Maximum)
            {
                float temp = interval.Minimum;
                interval.Minimum = interval.Maximum;
                interval.Maximum = temp;
            }
        }

        /// <summary>
        ///   <para>Compares two specified Interval instances. </para>
        /// </summary>
        /// <overloads>
        ///   <para>Tests whether two specified Interval instances are not equal.</para>
        /// </overloads>
        /// <param name="lhs">An Interval or null reference.</param>
        /// <param name="rhs">An Interval or null reference.</param>
        /// <returns>
        ///   <para><see langword="true"/> if <em>lhs</em> and <em>rhs</em> are
        /// not approximately equal; otherwise, <see langword="false"/>.</para>
        /// </returns>
        public static bool AreNotEqual(Interval lhs, Interval rhs)
        {
            return !AreEqual(lhs, rhs);
        }

        /// <summary>
        ///   <para>Compares two specified Interval instances. </para>
        /// </summary>
        /// <overloads>
        ///   <para>Tests whether two specified Interval instances are equal.</para>
        /// </overloads>
        /// <param name="lhs">The first Interval to compare.</param>
        /// <param name="rhs">The second Interval to compare.</param>
        /// <returns>
        ///   <para><see langword="true"/> if <em>lhs</em> and <em>rhs</em> are
        /// approximately equal; otherwise, <see langword="false"/>.</para>
        /// </returns>
        public static bool AreEqual(Interval lhs, Interval rhs)
        {
            if (lhs == null && rhs == null)
                return true;
            if (lhs == null || rhs == null)
                return false;

            // Each end must match within a fixed 0.0001, e.g. [1, 2] equals [1.00005, 2] but not
            // [1.0002, 2].
            return Math.Abs(lhs.Minimum - rhs.Minimum) < 0.0001 &&
                   Math.Abs(lhs.Maximum - rhs.Maximum) < 0.0001;
        }

        /// <summary>
        /// <para>Expands an interval by the specified value on both sides.  </para>
        /// </summary>
        /// <remarks>This function enlarges the interval by stretching 
        /// out its extremes, <em>by</em> from each side.</remarks>
        /// <param name="interval">Interval object to enlarge.</param>
        /// <param name="value">Value to use to enlarge the interval from either side.</param>
        public static void Enlarge(Interval interval, float value)
        {
            // The interval must already be ordered; a reversed one throws before anything changes.
            if (interval.Minimum > interval.Maximum)
            {
                throw new InvalidOperationException("Minimum should not be greater than Maximum");
            }
            // A negative value shrinks the interval. For [0, 1] and value -1 this gives [1, 0],
            // which the next step swaps to [0, 1].
            interval.Minimum = interval.Minimum - value;
            interval.Maximum = interval.Maximum + value;

            // Restores Minimum ≤ Maximum after a shrink that passed the midpoint.
            EnforceOrder(interval);
        }

        /// <summary>
        /// Determines whether the specified value is contained within this interval using the given tolerance. 
        /// </summary>
        /// <param name="interval">Interval to test whether it contains the value</param>
        /// <param name="value">Value to test</param>
        /// <param name="tolerance">Tolerance for comparison.</param>
        /// <returns>If the value is outside the interval but within the tolerance of an extreme, 
        /// such as the <see cref="Interval.Minimum"/> or <see cref="Interval.Maximum"/> of the interval, 
        /// the function returns <see langword="true"/>.</returns>
        public static bool Contains(Interval interval, float value, float tolerance)
        {
            // A reversed interval throws instead of reporting false.
            if (interval.Minimum > interval.Maximum)
            {
                throw new InvalidOperationException("Minimum should not be greater than Maximum");
            }
            bool contains = false;
            // The ends count as inside; the tolerance checks below only widen the range outward.
            if (value >= interval.Minimum && value <= interval.Maximum)
                contains = true;
            else if (Tolerance.CompareDouble(value, interval.Maximum, tolerance) == 0)
                contains = true;
            else if (Tolerance.CompareDouble(value, interval.Minimum, tolerance) == 0)
                contains = true;

            return contains;
        }

        /// <summary>
        /// <para>Determines the intersection of this interval with another interval, within the give tolerance.</para>
        /// <para>If the intervals don't intersect, the function returns <see langword="null"/>.</para>
        /// <para>If they do intersect, the interval returned is the interval such that
        /// its <see cref="Interval.Minimum"/> is the maximum of the minimums of the two intervals,
        /// and its <see cref="Interval.Maximum"/> is the minimum of the maximums of the two intervals.</para> 
        /// </summary>
        /// <param name="interval1">The interval.</param>
        /// <param name="interval2">The other interval.</param>
        /// <param name="tolerance">Tolerance.</param>
        /// <returns>If the intervals don't intersect, the function returns a <see langword="null"/>.</returns>
        public static Interval IntersectWith(Interval interval1, Interval interval2, float tolerance)
        {
            // Both intervals must be non-null and ordered, otherwise it throws.
            if (interval1 == null || interval2 == null)
            {
                throw new ArgumentNullException("interval");
            }

            if (interval2.Minimum > interval2.Maximum)
            {
                throw new ArgumentException("Minimum should not be greater than Maximum", "interval");
            }
            if (interval1.Minimum > interval1.Maximum)
            {
                throw new InvalidOperationException("Minimum should not be greater than Maximum");
            }

            // Intervals don't intersect
            if (interval1.Minimum > (interval2.Maximum + tolerance) || interval1.Maximum < (interval2.Minimum - tolerance))
                return null;

            // Gaps up to the tolerance still count as touching, but the result is not widened. For
            // [0, 1] and [1.001, 2] with tolerance 0.01 the result is [1.001, 1], whose Minimum is
            // above its Maximum.
            float newMin = Math.Max(interval1.Minimum, interval2.Minimum);
            float newMax = Math.Min(interval1.Maximum, interval2.Maximum);

            return new Interval(newMin, newMax);
        }

    }
}
