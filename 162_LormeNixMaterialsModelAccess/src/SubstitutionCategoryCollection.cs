using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LormeNix.Materials.ModelAccess
{
    /// <summary>
    /// Read-only snapshot of categories; the contents are fixed once constructed and there is no
    /// way to add or remove items afterwards.
    /// </summary>
    public sealed class SubstitutionCategoryCollection : IEnumerable<SubstitutionCategoryHandle>
    {
        readonly SubstitutionCategoryHandle[] _active;

        /// <summary>
        /// The number of items in the collection.
        /// </summary>
        public int Count
        {
            get { return _active.Length; }
        }

        /// <summary>
        /// Indexer that returns an item at a specific index.
        /// </summary>
        /// <param name="index">Zero based index to requested item.</param>
        /// <returns>The item at the specified index.</returns>
        public SubstitutionCategoryHandle this[int index]
        {
            get { return _active[index]; }
        }

        public SubstitutionCategoryCollection(IEnumerable<SubstitutionCategoryHandle> categories)
        {
            // Copies the sequence into an array, so later changes to the source do not show here
            // and it is enumerated only once; a null sequence throws here.
            _active = categories.ToArray();
        }

        #region Implmentation of IEnumerable.GetEnumerator

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collections.Generic.IEnumerator&lt;T&gt; 
        /// that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<SubstitutionCategoryHandle> GetEnumerator()
        {
            // Iterates the private array through an iterator so callers cannot cast the enumerator
            // back to the array.
            foreach (SubstitutionCategoryHandle category in _active)
                yield return category;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An IEnumerator object that can be used 
        /// to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _active.GetEnumerator();
        }

        #endregion
    }
}
