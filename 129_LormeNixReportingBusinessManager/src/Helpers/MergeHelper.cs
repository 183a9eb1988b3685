using System;
using System.Collections.Generic;

namespace LormeNix.Reporting.BusinessManagers.Helpers
{
	/// <summary>
	/// Helper class for merging types
	/// </summary>
	public static class MergeHelper
	{
		/// <summary>
		/// Matches two collections by comparing values
		/// </summary>
		/// <typeparam name="T">The type of element in the collection.</typeparam>
		/// <param name="lhs">The left-hand collection (target).</param>
		/// <param name="rhs">The right-hand collection (source).</param>
		/// <param name="comparer">The comparer used to sort and order the two collections.</param>
		/// <param name="rhsMissing">The collection of missing items found while matching, if specified.</param>
		/// <returns>The collection of key/value pairs where the keys have a matching value in the value object.</returns>
		/// <remarks>This method will do its best to match identical elements in each collection.  It gives up when it finds elements that are greater than the current element.</remarks>
		public static KeyValuePair<T, T>[] Match<T>(this IEnumerable<T> lhs, IEnumerable<T> rhs, IComparer<T> comparer, ICollection<T> rhsMissing = null)
		{
			List<KeyValuePair<T, T>> matchedData = new List<KeyValuePair<T, T>>();

			if (lhs != null && rhs != null)
			{
				List<T> lhsSorted = new List<T>(lhs);
				List<T> rhsSorted = new List<T>(rhs);

				// Both copies must be sorted by the same comparer, because the walk below depends
				// on both being in ascending order.
				lhsSorted.Sort(comparer);
				rhsSorted.Sort(comparer);

				int rhsIndex = 0;
				foreach (T lhsObj in lhsSorted)
				{
					while (rhsIndex < rhsSorted.Count)
					{
						T rhsObj = rhsSorted[rhsIndex];
						// A positive result means the rhs item is smaller than every remaining lhs
						// item, so it has no match and is recorded as missing. A negative result
						// moves on to the next lhs item and keeps the same rhs position.
						int val = comparer.Compare(lhsObj, rhsObj);
						if (val == 0)
						{
							// Each rhs item matches at most one lhs item. For example, lhs [1,1]
							// and rhs [1] gives one pair.
							matchedData.Add(new KeyValuePair<T, T>(lhsObj, rhsObj));
							++rhsIndex;
							break;
						}
						else if (val > 0)
						{
							++rhsIndex;
							if (rhsMissing != null)
							{
								rhsMissing.Add(rhsObj);
							}
						}
						else
						{
							break;
						}
					}

					if (rhsIndex >= rhsSorted.Count)
					{
						// Once rhs is used up, the remaining lhs items cannot match.
						break;
					}
				}

				if (rhsMissing != null)
				{
					// Rhs items after the last match are all treated as missing.
					for (; rhsIndex < rhsSorted.Count; ++rhsIndex)
					{
						rhsMissing.Add(rhsSorted[rhsIndex]);
					}
				}
			}

			return matchedData.ToArray();
		}

		/// <summary>
		/// Finds the element present in collection source that is not present in the collection target.
		/// </summary>
		/// <typeparam name="T">The type of element in the collection.</typeparam>
		/// <param name="target">The collection that may be missing elements from the source collection.</param>
		/// <param name="source">The collection of items we are looking to find in the target collection.</param>
		/// <param name="comparer">The comparer used to order and sort the two collections.</param>
		/// <returns>The collection of elements present in the source collection that are not present in the target collection.</returns>
		public static ICollection<T> FindMissing<T>(this IEnumerable<T> target, IEnumerable<T> source, IComparer<T> comparer)
		{
			List<T> missingItems = null;

			if (source != null)
			{
				// Have to have two non-null collections to do any manipulation
				if (target != null)
				{
					// This only tests whether the target has any items. An empty or null target
					// returns a copy of the whole source.
					foreach (T obj in target)
					{
						// First check is to determine if we'll be creating a list of missing elements
						missingItems = new List<T>();
						break;
					}
				}

				// If the target collection is null, then every element in the source collection is missing from target
				if (missingItems == null)
				{
					return new List<T>(source);
				}
				else
				{
					// Collections aren't always sorted so sort them first
					List<T> targetSorted = new List<T>(target);
					targetSorted.Sort(comparer);

					foreach (T obj in source)
					{
						// Binary search needs targetSorted ordered by the same comparer. Source
						// duplicates that are missing are each added.
						int index = targetSorted.BinarySearch(obj, comparer);
						if (index < 0)
						{
							missingItems.Add(obj);
						}
					}

					return missingItems;
				}
			}

			return new List<T>(0);
		}
	}
}
