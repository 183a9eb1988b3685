/*
 * Keeps EntityListColumn items in a CollectionBase-backed list, exposing typed add, insert,
 * lookup, removal and indexing over the inherited List. It can also reorder the items in place by
 * ascending ColumnOrder, using a private comparer passed to InnerList.Sort.
 */
using System;

namespace Daldaren.UI
{
	/// <summary>
	/// A collection of EntityListColumn objects.
	/// </summary>
	[Serializable]
	public class EntityListColumnCollection : System.Collections.CollectionBase
    {
        public EntityListColumnCollection()
		{
		}

        public int Add(EntityListColumn column)
        {
            return List.Add(column);
        }

        public void Insert(int index, EntityListColumn column)
        {
            List.Insert(index, column);
        }

        public int IndexOf(EntityListColumn column)
        {
            return List.IndexOf(column);
        }

        public void Remove(EntityListColumn column)
        {
            List.Remove(column);
        }

        public EntityListColumn this[int index]
        {
            get { return (EntityListColumn)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Sorts the list by the column order.
        /// </summary>
        public void Sort()
        {
            // Sorting InnerList rearranges the stored items directly. ArrayList sorting is not
            // stable, so columns with equal ColumnOrder may end in any relative order.
            InnerList.Sort(new EntityListColumnSort());
        }

        #region Comparison classes

        /// <summary>
        /// Sort the list by the column order.
        /// </summary>
        private class EntityListColumnSort : System.Collections.IComparer
		{
			public int Compare(object a, object b)
			{
                EntityListColumn columnA = a as EntityListColumn;
                EntityListColumn columnB = b as EntityListColumn;

                // Orders 3 and 1 return 1, so after sorting the column with order 1 comes first.
                if(columnA.ColumnOrder < columnB.ColumnOrder)
                {
                    return -1;
                }
                else if(columnA.ColumnOrder == columnB.ColumnOrder)
                {
                    return 0;
                }
                return 1;
            }
		}

		#endregion

	}
}
