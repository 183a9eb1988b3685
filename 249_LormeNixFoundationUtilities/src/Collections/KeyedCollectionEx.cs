using System;
using System.Collections.ObjectModel;

namespace LormeNix.Foundation.Utilities.Collections
{
    /// <summary>
    /// A keyed collection whose key is read from each item by the function it is built with (the
    /// entity map of the common business entities, part 228, keyed by entity id).
    /// </summary>
    public class KeyedCollectionEx<TKey, TItem> : KeyedCollection<TKey, TItem>
    {
        private readonly Func<TItem, TKey> _getKey;

        public KeyedCollectionEx(Func<TItem, TKey> getKey)
        {
            _getKey = getKey ?? throw new ArgumentNullException(nameof(getKey));
        }

        protected override TKey GetKeyForItem(TItem item)
        {
            return _getKey(item);
        }
    }
}
