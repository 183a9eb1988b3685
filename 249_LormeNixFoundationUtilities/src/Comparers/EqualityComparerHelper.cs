using System;
using System.Collections.Generic;

// ReSharper disable CheckNamespace
namespace LormeNix.Foundation.Utilities.Comparers
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// This class is used to create a new instance of an IEqualityComparer using two functional delegates
    /// as those found in <see cref="EqualityComparer{T}"/>.
    /// </summary>
    public sealed class EqualityComparerHelper
    {
        /// <summary>
        /// This inner class is used as a proxy for the actual IEqualityComparer created with the delegates for Equals and GetHashCode.
        /// </summary>
        /// <typeparam name="T">The type of object being compared.</typeparam>
        private sealed class EqualityComparerEx<T> : EqualityComparer<T>
        {
            /// <summary>
            /// The Equals delegate.
            /// </summary>
            private readonly Func<T, T, bool> _equalsMethod;

            /// <summary>
            /// The GetHashCode delegate.
            /// </summary>
            private readonly Func<T, int> _getHashCodeMethod;

            /// <summary>
            /// Initializes a new instance of the <see cref="EqualityComparerEx&lt;T&gt;"/> class. with required delegates for 
            /// Equals and GetHashCode.
            /// </summary>
            /// <param name="equalsMethod">The Equals method.</param>
            /// <param name="getHashCodeMethod">The GetHashCode method.</param>
            public EqualityComparerEx(Func<T, T, bool> equalsMethod, Func<T, int> getHashCodeMethod)
            {
                // Not checked for null here; Create is the only place this class is built and it
                // checks both delegates.
                _equalsMethod = equalsMethod;
                _getHashCodeMethod = getHashCodeMethod;
            }

            /// <summary>
            /// Determines whether the two items are equal.
            /// </summary>
            /// <param name="x">first item</param>
            /// <param name="y">second item</param>
            /// <returns>true if the items are equal</returns>
            public override bool Equals(T x, T y)
            {
                // Deriving from EqualityComparer lets the untyped IEqualityComparer calls reach
                // these typed overrides.
                return _equalsMethod(x, y);
            }

            /// <summary>
            /// Returns the hashcode for an item.
            /// </summary>
            /// <param name="obj">the item</param>
            /// <returns>the hashcode</returns>
            public override int GetHashCode(T obj)
            {
                // Hash-based collections need this to agree with the equals delegate: equal items
                // must give equal hashes.
                return _getHashCodeMethod(obj);
            }    
        }

        /// <summary>
        /// Creates an instance of an IEqualityComparer using two functional delegates.
        /// </summary>
        /// <typeparam name="T">The type of object being tested for equality.</typeparam>
        /// <param name="equalsMethod">A function that will be used as the <see cref="EqualityComparer{T}.Equals(T,T)"/> method of an equality comparer.</param>
        /// <param name="getHashCodeMethod">A function that will be used as the <see cref="EqualityComparer{T}.GetHashCode(T)"/> method of an equality comparer.</param>
        /// <returns>An IEqualityComparer whose implementation uses the specified delegates.</returns>
        public static IEqualityComparer<T> Create<T>(Func<T, T, bool> equalsMethod, Func<T, int> getHashCodeMethod)
        {
            // Both delegates are checked here so a null one fails at creation rather than at the
            // first comparison.
            if (equalsMethod == null)
            {
                throw new ArgumentNullException("equalsMethod");
            }

            if (getHashCodeMethod == null)
            {
                throw new ArgumentNullException("getHashCodeMethod");
            }

            return new EqualityComparerEx<T>(equalsMethod, getHashCodeMethod);
        }
    }
}
