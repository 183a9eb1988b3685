using System.Collections.Generic;
using LormeNix.Reporting.Utilities.MathHelper;

namespace LormeNix.Reporting.FrameImageRenderer
{
    /// <summary>
    /// Represents points that can be sorted.
    /// </summary>
    /// <remarks>
    /// Use this if not dealing with points and their labels for joints, screws, etc.
    /// </remarks>
    /// <remarks>
    /// Use of the [see cref="Add"/> method will add points to the labeled point list and ensure the points are still
    /// sorted.
    /// 
    /// This is useful because we want the order to be the same to make testing easier when running the samples using
    /// different rendering versions.
    /// </remarks>
    internal class SortedLabelledPoints : LabelledPointList
    {
        /// <summary>
        /// A comparison class to be able to efficiently sort points.
        /// </summary>
        private class PointComparer : IComparer<KeyValuePair<Vector2, string>>
        {
            public int Compare(KeyValuePair<Vector2, string> lhs, KeyValuePair<Vector2, string> rhs)
            {
                // X values within 0.1 count as one column and are then ordered by exact Y;
                // otherwise by X. Ties return 0, so BinarySearch can find an existing match.
                if (Tolerance.IsNearEqual(lhs.Key.X, rhs.Key.X, 0.1))
                {
                    return lhs.Key.Y == rhs.Key.Y ? 0 : (lhs.Key.Y < rhs.Key.Y ? -1 : 1);
                }

                return (lhs.Key.X < rhs.Key.X) ? -1 : 1;
            }

            public static readonly PointComparer Instance = new PointComparer();
        }

        /// <summary>
        /// Create a new collection.
        /// </summary>
        /// <seealso cref="List{}"/>
        public SortedLabelledPoints()
        {
        }

        /// <summary>
        /// Create a new collection with the specified initial capacity.
        /// </summary>
        /// <param name="capacity">The initial capacity of the collection.</param>
        public SortedLabelledPoints(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
        /// Create a new collection with a specified set of initial values.
        /// </summary>
        /// <param name="values">The initial list of values.</param>
        public SortedLabelledPoints(IEnumerable<KeyValuePair<Vector2, string>> values)
            : base(values)
        {
            // Initial values are sorted once here, and Add keeps that order afterwards.
            Sort(PointComparer.Instance);
        }

        /// <summary>
        /// Add a point to the list at the proper location.
        /// </summary>
        /// <param name="point">The location to add.</param>
        /// <param name="label">The label associated with the point.</param>
        public override void Add(Vector2 point, string label)
        {
            KeyValuePair<Vector2, string> value = new KeyValuePair<Vector2, string>(point, label);
            // BinarySearch needs the list to be already sorted with this same comparer.
            int index = BinarySearch(value, PointComparer.Instance);
            if (index < 0)
            {
                // A negative result is the complement of the insertion point; for example, -3
                // means insert at index 2.
                Insert(~index, value);
            }
            else
            {
                // A duplicate point is inserted before the existing match, so both entries are
                // kept.
                Insert(index, value);
            }
        }
    }
}
