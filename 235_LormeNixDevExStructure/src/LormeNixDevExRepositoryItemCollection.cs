/*
 * Adds wrapper repository items to a DevExpress repository collection by unwrapping them, and
 * passes on the collection's Add result.
 */
using DevExpress.XtraEditors.Repository;

namespace LormeNix.DevEx.Structure
{
	public class LormeNixDevExRepositoryItemCollection
	{
		private RepositoryItemCollection _collection;
		public LormeNixDevExRepositoryItemCollection(RepositoryItemCollection collection)
		{
			_collection = collection;
		}

		public int Add(LormeNixDevExRepositoryItem item)
		{
			return _collection.Add(item.WrappedRepositoryItem);
		}
	}
}
