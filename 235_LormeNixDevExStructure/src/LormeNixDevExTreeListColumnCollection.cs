using System.Collections.Generic;
using System.Collections;
using DevExpress.XtraTreeList.Columns;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Represents a TreeListColumnCollection wrapper
	/// </summary>
	public class LormeNixDevExTreeListColumnCollection : IEnumerable<LormeNixDevExTreeListColumn>
	{
		/// <summary>
		/// All reads and adds go through to this collection.
		/// </summary>
		private TreeListColumnCollection _wrappedTreeListColumnCollection;

        /// <summary>
        /// Constructs a LormeNixDevExTreeListColumnCollection
        /// </summary>
        /// <param name="collection">Reference to DevExpress TreeListColumnCollection</param>
        public LormeNixDevExTreeListColumnCollection(TreeListColumnCollection collection)
		{
			_wrappedTreeListColumnCollection = collection;
		}

        /// <summary>
        /// Column at index
        /// </summary>
        /// <param name="index">index to column</param>
        /// <returns>Column at index</returns>
        public LormeNixDevExTreeListColumn this[int index]
		{
			// Each access makes a new wrapper, so indexing twice gives two objects over one
			// column.
			get { return new LormeNixDevExTreeListColumn(_wrappedTreeListColumnCollection[index]); }
		}

        /// <summary>
        /// Add a column
        /// </summary>
        /// <returns>Added Column</returns>
        public LormeNixDevExTreeListColumn Add()
		{
			// The column is added to the tree list first and then wrapped.
			return new LormeNixDevExTreeListColumn(_wrappedTreeListColumnCollection.Add());
		}

        /// <summary>
        /// Get enumerator for column collection
        /// </summary>
        /// <returns>Column collection enumerator</returns>
        public IEnumerator<LormeNixDevExTreeListColumn> GetEnumerator()
		{
			// Enumeration is lazy and reads the live collection, so changing it while iterating is
			// subject to its enumerator rules.
			foreach (TreeListColumn col in _wrappedTreeListColumnCollection)
			{
				yield return new LormeNixDevExTreeListColumn(col);
			}
		}

        /// <summary>
        /// Get column collection enumerator
        /// </summary>
        /// <returns>collection enumarator</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
