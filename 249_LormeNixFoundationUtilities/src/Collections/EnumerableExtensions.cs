using System.Collections.Generic;

namespace LormeNix.Foundation.Utilities.Collections
{
	public static class EnumerableExtensions
	{
		/// <summary>
		/// The item as a sequence of one.
		/// </summary>
		public static IEnumerable<T> ToEnumerable<T>(this T item)
		{
			yield return item;
		}

		/// <summary>
		/// The items with the first of each key, in their order.
		/// </summary>
		public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, System.Func<T, TKey> keySelector)
		{
			HashSet<TKey> keys = new HashSet<TKey>();
			foreach (T item in items)
			{
				if (keys.Add(keySelector(item)))
				{
					yield return item;
				}
			}
		}
	}
}
