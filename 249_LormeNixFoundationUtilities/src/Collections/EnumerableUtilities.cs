using System;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Foundation.Utilities.Collections
{
	/// <summary>
	/// Sequence helpers of the formula instructions: errors gathered along a calculation, and the
	/// calculators an install may leave unset.
	/// </summary>
	public static class EnumerableUtilities
	{
		/// <summary>The items followed by one more item.</summary>
		public static IEnumerable<T> Append<T>(IEnumerable<T> items, T item)
		{
			return items.Concat(new[] { item });
		}

		/// <summary>The items without the null ones, in their order.</summary>
		public static IEnumerable<T> RemoveNulls<T>(this IEnumerable<T> items)
			where T : class
		{
			return items.Where(item => item != null);
		}

		/// <summary>Each item followed by all of its descendants, depth first, in their order.</summary>
		public static IEnumerable<T> TraverseDepthFirst<T>(this IEnumerable<T> items, Func<T, IEnumerable<T>> children)
		{
			foreach (var item in items)
			{
				yield return item;
				foreach (var descendant in TraverseDepthFirst(children(item), children))
				{
					yield return descendant;
				}
			}
		}
	}
}
