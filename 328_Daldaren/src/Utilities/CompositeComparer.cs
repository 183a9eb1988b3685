using System;
using System.Collections.Generic;

namespace Daldaren.Utilities
{
    /// <summary>
    /// The <see cref="CompositeComparer"/> class may be used to construct
    /// multi-part comparisons for strings, numbers, dates, and other
    /// data types supported by the base <see cref="Comparer"/>  class.
    /// </summary>
    /// <remarks>
    /// <para>
    ///     This section is not meaningful until you are familiar with
    ///     value comparisons in .NET.  Start with the <see cref="Comparer"/>
    ///     class of the .NET Framework.
    /// </para>
    /// <para>
    ///     The .NET Framework provides many <see cref="Comparer{T}"/> classes.
    ///     However, you may find that a single type comparison is insufficient
    ///     for your purposes.  It may not seem obvious at first, but you cannot
    ///     simply compare two instances of <see cref="Int64"/> and some instances
    ///     of <see cref="Double"/>.  You need a comparer that compares an
    ///     <see cref="Int64"/> instance to another <see cref="Int64"/> instance
    ///     for the first part of the comparison, and a comparer that compares a
    ///     <see cref="Double"/> instance to another <see cref="Double"/> for the
    ///     second part of the comparison.
    /// </para>
    /// </remarks>
    /// <seealso cref="Comparer" />
    /// <seealso cref="System.StringComparer" />
    /// <seealso cref="System.Collections.Comparer" />
    [System.Diagnostics.DebuggerDisplayAttribute("(Count={Count})")]
    public sealed class CompositeComparer<T> : Comparer<T>
    {
        /// <summary>
        /// A collection of every comparer that has been added to this
        /// composite comparer.  Individual comparers will be used
        /// one-by-one, until an inequality (nonzero result) is found.
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.IComparer<T>> Comparers
        {
            get { return comparers; }
        }
        /// <summary>
        /// A collection of every comparer that has been added to this
        /// composite comparer.  Individual comparers will be used
        /// one-by-one, until an inequality (nonzero result) is found.
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.IComparer<T>> comparers =
            new System.Collections.Generic.List<System.Collections.Generic.IComparer<T>>();


        /// <summary>
        /// Constructs an empty composite comparer.  Before using this comparer,
        /// you should add one or more component comparers.
        /// </summary>
        /// <seealso cref="Add(IComparer{T})"/>
        /// <seealso cref="AddRange(IEnumerable{IComparer{T}})"/>
        public CompositeComparer()
        {
        }

        /// <summary>
        /// The initial comparers are checked and added through AddRange, so a null sequence or a
        /// null item throws here.
        /// </summary>
        public CompositeComparer(System.Collections.Generic.IEnumerable<System.Collections.Generic.IComparer<T>> componentComparers)
        {
            AddRange(componentComparers);
        }


        /// <summary>
        /// Compares two instances by using each component comparer, one-by-one,
        /// until an inequality result (nonzero) is found.  This method returns 0
        /// only if all component comparers return 0 (equality).
        /// </summary>
        /// <param name="left">
        /// The left side of the comparison.  Used as an argument to each
        /// component comparison delegate that is invoked.
        /// </param>
        /// <param name="right">
        /// The right side of the comparison.  Used as an argument to each
        /// component comparison delegate that is invoked.
        /// </param>
        /// <returns>
        /// Returns 0 if <paramref name="left"/> is equal to <paramref name="right"/>.
        /// Returns a negative integer if <paramref name="left"/> "less than" <paramref name="right"/>.
        /// Returns a positive integer if <paramref name="left"/> "greater than" <paramref name="right"/>.
        /// </returns>
        public override int Compare(T left, T right)
        {
            // This check comes first, so two nulls or the same instance count as equal without
            // calling any component comparer.
            if (ReferenceEquals(left, right))
                return 0;
            // Null sorts before any non-null value, and component comparers are never given a
            // null.
            if (left == null)
                return -1;
            if (right == null)
                return +1;

            // Order matters: later comparers only break ties left by earlier ones. An empty
            // composite treats every pair of non-null values as equal.
            foreach (System.Collections.Generic.IComparer<T> comparer in Comparers)
            {
                int compareResult = comparer.Compare(left, right);
                if (compareResult != 0)
                    return compareResult;
            }

            // All components returned zero, or there are none.
            return 0;
        }


        /// <summary>
        /// Adds a component comparer to the end of this composite comparer.
        /// </summary>
        /// <param name="componentComparer">
        /// The comparer to add to the end of this composite comparer.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="componentComparer"/> is null.
        /// </exception>
        /// <seealso cref="AddRange"/>
        /// <seealso cref="Insert"/>
        /// <seealso cref="InsertRange"/>
        public void Add(System.Collections.Generic.IComparer<T> componentComparer)
        {
            // Null components are rejected here so that Compare can call every stored comparer
            // without a null check.
            if (componentComparer == null)
                throw new ArgumentNullException("componentComparer parameter is null.");

            Comparers.Add(componentComparer);
        }


        /// <summary>
        /// Adds a sequence of component comparers, in the specified order,
        /// to the end of this composite comparer.
        /// </summary>
        /// <param name="componentComparers">
        /// An enumerable source of component comparers to append to the end of
        /// this composite comparer, in the specified order.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="componentComparers"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// One or more items in the <paramref name="componentComparers"/>
        /// sequence are null.
        /// </exception>
        /// <seealso cref="Add"/>
        /// <seealso cref="Insert"/>
        /// <seealso cref="InsertRange"/>
        public void AddRange(System.Collections.Generic.IEnumerable<System.Collections.Generic.IComparer<T>> componentComparers)
        {
            if (componentComparers == null)
                throw new ArgumentNullException("componentComparers parameter is null.");

            // Every item is checked before anything is added, so a null item leaves the composite
            // unchanged. The sequence is enumerated twice, so it must yield the same items both
            // times.
            foreach (System.Collections.Generic.IComparer<T> componentComparer in componentComparers)
            {
                if (componentComparer == null)
                    throw new ArgumentException("One or more component comparers are null.");
            }

            // This adds the comparers from the second pass over the sequence, not the ones checked
            // above.
            Comparers.AddRange(componentComparers);
        }


        /// <summary>
        /// Inserts the specified comparer at the position in the composite comparer
        /// indicated by the specified index.  The index may be less than
        /// or equal to the number of items in the composite comparer.
        /// </summary>
        /// <param name="index">
        /// The zero-based index representing the position in this composite comparer
        /// where a component comparer should be inserted.
        /// </param>
        /// <param name="componentComparer">
        /// The component comparer to insert at the position indicated by the
        /// <paramref name="index"/> parameter.
        /// </param>
        /// <exception cref="IndexOutOfRangeException">
        /// <paramref name="index"/> is out of bounds.  The index must be within the range:  0 to Count, inclusive.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="componentComparer"/> is null.
        /// </exception>
        /// <seealso cref="Add"/>
        /// <seealso cref="AddRange"/>
        /// <seealso cref="InsertRange"/>
        public void Insert(int index, System.Collections.Generic.IComparer<T> componentComparer)
        {
            // Count itself is allowed, which appends at the end. The index is checked before the
            // null check, so a bad index is reported first.
            if (index < 0 || index > Count)
                throw new IndexOutOfRangeException(
                    string.Format("The index must be between 0 and Count, inclusive.  Count:  {0}.  Index:  {1}.", Count, index));

            if (componentComparer == null)
                throw new ArgumentNullException("componentComparer parameter is null.");

            Comparers.Insert(index, componentComparer);
        }


        /// <summary>
        /// Inserts a sequence of comparers, in the specified order, at the position
        /// in the composite comparer indicated by the specified index.  The index may be less
        /// than or equal to the number of items in the composite comparer.
        /// </summary>
        /// <param name="index">
        /// The zero-based index representing the position in this composite comparer where
        /// the sequence of component comparers should be inserted.
        /// </param>
        /// <param name="componentComparers">
        /// An enumerable source of component comparers to insert at the position
        /// indicated by the <paramref name="index"/> parameter, in the specified order.
        /// </param>
        /// <exception cref="IndexOutOfRangeException">
        /// <paramref name="index"/> is out of bounds.  The index must be within the range:  0 to Count, inclusive.
        /// </exception>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="componentComparers"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// One or more of the comparers in <paramref name="componentComparers"/> is <c>null</c>.
        /// </exception>
        /// <seealso cref="Add"/>
        /// <seealso cref="AddRange"/>
        /// <seealso cref="Insert"/>
        public void InsertRange(int index, System.Collections.Generic.IEnumerable<System.Collections.Generic.IComparer<T>> componentComparers)
        {
            // Count is allowed here too, which appends the whole sequence at the end.
            if (index < 0 || index > Count)
                throw new IndexOutOfRangeException(
                    string.Format("The index must be within the range 0 to Count, inclusive.  Count:  {0}.  Index:  {1}.", Count, index));

            if (componentComparers == null)
                throw new ArgumentNullException("componentComparers parameter is null.");

            // All items are checked first, so nothing is inserted when any of them is null.
            foreach (System.Collections.Generic.IComparer<T> componentComparer in componentComparers)
            {
                if (componentComparer == null)
                    throw new ArgumentException("One or more component comparers are null.");
            }

            Comparers.InsertRange(index, componentComparers);
        }


        /// <summary>
        /// Removes the first occurrance of the specified comparer from this composite comparer.
        /// </summary>
        /// <param name="componentComparer">
        /// The component comparer instance to remove from the composite (if present).
        /// The comparer must exist in identical form at least once in this composite
        /// comparer, or else nothing will occur.  The equality operator is used.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="componentComparer"/> is null.
        /// </exception>
        public void Remove(System.Collections.Generic.IComparer<T> componentComparer)
        {
            if (componentComparer == null)
                throw new ArgumentNullException("componentComparer parameter is null.");

            // Only the first match is removed. The list's default equality is used, and a comparer
            // that is not present is ignored without error.
            Comparers.Remove(componentComparer);
        }


        /// <summary>
        /// Removes a component comparer from this composite comparer, if present,
        /// at the specified position (index).
        /// </summary>
        /// <param name="index">
        /// The index of the component comparer to remove.  The index must be within
        /// the range of:  0 to (Count - 1), inclusive.  The index must refer to an
        /// existing item already present in this composite comparer.
        /// </param>
        /// <exception cref="IndexOutOfRangeException">
        /// <paramref name="index"/> is out of bounds.  The index must be within the range:  0 to (Count - 1), inclusive.
        /// </exception>
        public void RemoveAt(int index)
        {
            // Unlike Insert, Count itself is out of range here because it names no existing item.
            if (index < 0 || index >= Count)
                throw new IndexOutOfRangeException(
                    string.Format("The index must be within the range 0 to (Count - 1), inclusive.  Count:  {0}.  Index:  {1}.", Count, index));

            Comparers.RemoveAt(index);
        }


        /// <summary>
        /// Removes all component comparers from this composite comparer.
        /// You may re-add comparer components afterward.
        /// </summary>
        /// <seealso cref="RemoveAll(Predicate{IComparer{T}})"/>
        public void RemoveAll()
        {
            Comparers.Clear();
        }


        /// <summary>
        /// Removes all component comparers from this composite comparer, that
        /// match the specified criteria.
        /// </summary>
        /// <param name="match">
        /// A delegate representing a method to call used for comparison.  All items
        /// in the composite that match (return true) will be removed.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="match"/> is null.
        /// </exception>
        /// <seealso cref="RemoveAll"/>
        public void RemoveAll(Predicate<System.Collections.Generic.IComparer<T>> match)
        {
            if (match == null)
                throw new ArgumentNullException("match parameter is null.");

            // Every matching component is removed, not just the first one.
            Comparers.RemoveAll(match);
        }


        /// <summary>
        /// Gets an integer that represents the number of comparers that make
        /// up this composite comparer.  Empty composite comparers contain
        /// zero internal comparers.  Other numbers contain one or more
        /// comparers (each possibly empty or nested).
        /// </summary>
        /// <value>
        /// The total number comparers constituting this composite comparer.
        /// </value>
        public int Count
        {
            // The index checks in Insert, RemoveAt and the indexer all use this value.
            get { return Comparers.Count; }
        }


        /// <summary>
        /// Gets an enumerator over all of the components in this composite comparer,
        /// in their specified order.
        /// </summary>
        public System.Collections.Generic.IEnumerator<System.Collections.Generic.IComparer<T>> ComponentComparers
        {
            // This returns the list's own enumerator, so the enumeration fails if the composite is
            // changed while it runs.
            get { return Comparers.GetEnumerator() as System.Collections.Generic.IEnumerator<System.Collections.Generic.IComparer<T>>; }
        }


        /// <summary>
        /// Gets the component comparer at the specified index position.  The index
        /// of the first component comparer is 0.
        /// </summary>
        /// <param name="index">
        /// The location of the component comparer that is to be retrieved.
        /// The index must be within the range 0 to (Count - 1), inclusive.
        /// </param>
        /// <returns>
        /// The component comparer at the specified index.
        /// </returns>
        /// <exception cref="IndexOutOfRangeException">
        /// <paramref name="index"/> is out of bounds.  The index must be within the range:  0 to (Count - 1), inclusive.
        /// </exception>
        public System.Collections.Generic.IComparer<T> this[int index]
        {
            get
            {
                // The index is checked here so that a bad index throws IndexOutOfRangeException
                // with this message instead of the list's own exception.
                if (index < 0 || index >= Count)
                    throw new IndexOutOfRangeException(
                        string.Format("The index must be within the range 0 to (Count - 1), inclusive.  Count:  {0}.  Index:  {1}.", Count, index));
                return Comparers[index];
            }
        }
    }
}
