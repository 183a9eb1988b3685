/*
 * Wraps a sequence in a WPF collection view and builds view filters that pass only the first item
 * for each key. The filter is a private object hidden behind a Predicate<object>, and its only
 * state is the key list the caller supplies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;

namespace LormeNix.Foundation.Utilities.UI
{
    public class CollectionViewHelper
    {
        /// <summary>
        /// Sources that implement IList get a ListCollectionView, which supports sorting and
        /// indexed access; all other sequences fall back to the base CollectionView.
        /// </summary>
        public static ICollectionView CreateCollectionView(IEnumerable enumerable)
        {
            if (enumerable == null)
            {
                throw new ArgumentException("Enumerable passed can't be null!");
            }

            if (enumerable is IList list)
            {
                return new ListCollectionView(list);
            }
            return new CollectionView(enumerable);
        }

        /// <summary>
        /// The caller's uniqueList serves as the filter's memory. It fills as items pass, and keys
        /// stay in it across filtering passes, so a later pass rejects items whose keys are already
        /// recorded unless the list is cleared first.
        /// </summary>
        public static Predicate<object> CreateUniqueFilter<TEntity, TUniqueType>(Func<TEntity, TUniqueType> getUniquenessMethod, IList<TUniqueType> uniqueList)
        {
            UniqueFilter<TEntity, TUniqueType> test = new CollectionViewHelper.UniqueFilter<TEntity, TUniqueType>(getUniquenessMethod, uniqueList);
            return new Predicate<object>(test.Filter);
        }

        private class UniqueFilter<TEntity, TUniqueType>
        {
            private Func<TEntity, TUniqueType> _getUniquenessMethod;
            private IList<TUniqueType> _uniqueItems;

            public Func<TEntity, TUniqueType> GetUniquenessMethod
            {
                get
                {
                    return this._getUniquenessMethod;
                }
                set
                {
                    this._getUniquenessMethod = value;
                }
            }

            public UniqueFilter(Func<TEntity, TUniqueType> getUniquenessMethod, IList<TUniqueType> uniqueList)
            {
                this._getUniquenessMethod = getUniquenessMethod;
                this._uniqueItems = uniqueList;
            }

            internal void Reset()
            {
                this._uniqueItems.Clear();
            }

            /// <summary>
            /// Items that are not TEntity are rejected. For keys A, B, A in that order, the results
            /// are true, true, false, and the list ends as [A, B]. Duplicates are found with the
            /// list's Contains.
            /// </summary>
            public bool Filter(object obj)
            {
                if (!(obj is TEntity entity))
                {
                    return false;
                }
                TUniqueType uniqueType = this.GetUniquenessMethod.Invoke(entity);
                bool flag = !this._uniqueItems.Contains(uniqueType);
                if (flag)
                {
                    this._uniqueItems.Add(uniqueType);
                }
                return flag;
            }
        }
    }
}
