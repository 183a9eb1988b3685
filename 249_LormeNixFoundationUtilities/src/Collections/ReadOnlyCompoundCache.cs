#region Usings

using System.Collections.Generic;

#endregion

namespace LormeNix.Foundation.Utilities.Collections
{
	/// <summary>
	/// Read-only cache with a collection of several read-only caches inside.
	/// </summary>
	/// <typeparam name="TKey">Type of the key that is used to identify data in the cache.</typeparam>
	/// <typeparam name="TValue">Type of the value that is used to store data in the cache.</typeparam>
	public sealed class ReadOnlyCompoundCache<TKey, TValue> : CompoundCacheBase<TKey, TValue, IReadOnlyCache<TKey, TValue>>
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ReadOnlyCompoundCache{TKey, TValue}"/> class.
		/// </summary>
		/// <param name="caches">List of read-only caches to be contained in this compound read-only cache.</param>
		public ReadOnlyCompoundCache(IEnumerable<IReadOnlyCache<TKey, TValue>> caches) : base(caches)
		{
		}

		#endregion
	}
}
