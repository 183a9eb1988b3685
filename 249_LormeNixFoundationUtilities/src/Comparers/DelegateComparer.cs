using System;
using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities.Comparers
{
    /// <summary>
    /// This class is used as an IComparer generic class with a function that does the comparing.
    /// </summary>
    /// <typeparam name="T">The type of objects to compare.</typeparam>
    public class DelegateComparer<T> : IComparer<T>
    {
        /// <summary>
        /// The comparison function.
        /// </summary>
        private readonly Func<T, T, int> _comparison;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateComparer&lt;T&gt;"/> class with a required comparison function.
        /// </summary>
        /// <param name="comparison">The comparison function to make this comparer with.</param>
        public DelegateComparer(Func<T, T, int> comparison)
        {
            if (comparison == null)
            {
                // Failing here, not at the first Compare, keeps the error at the place where the
                // comparer is built.
                throw new ArgumentNullException("comparison");
            }

            _comparison = comparison;
        }

        /// <summary>
        /// Compares the two items using the comparison function.
        /// </summary>
        /// <param name="x">first item</param>
        /// <param name="y">second item</param>
        /// <returns>the result of the comparison function</returns>
        public int Compare(T x, T y)
        {
            // Nulls go straight to the delegate, which must handle them.
            return _comparison(x, y);
        }
    }
}
