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
	}
}
