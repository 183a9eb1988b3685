/*
 * Wraps a DevExpress XtraTabPageCollection. It unwraps LormeNix pages on Add and Move, and maps
 * pages back to their wrappers when they are read by index or by enumeration.
 */
using DevExpress.XtraTab;
using System.Collections;
using System.Collections.Generic;

namespace LormeNix.DevEx.Structure
{
	/// <summary>
	/// Each page is mapped back to its wrapper on read; pages not made by LormeNixDevExXtraTabPage
	/// come back as null.
	/// </summary>
	public class LormeNixDevExXtraTabPageCollection : IEnumerable
	{
		private XtraTabPageCollection _wrappedXtraTabPageCollection;
		internal  XtraTabPageCollection wrappedXtraTabPageCollection
		{
			get { return _wrappedXtraTabPageCollection; }
		}

		public LormeNixDevExXtraTabPageCollection(XtraTabPageCollection collection)
		{
			_wrappedXtraTabPageCollection = collection;
		}

		public int Count
		{
			get{ return _wrappedXtraTabPageCollection.Count;}
		}

		public void Add(LormeNixDevExXtraTabPage page)
		{
			_wrappedXtraTabPageCollection.Add(page.WrappedPage);
		}

		public LormeNixDevExXtraTabPage GetPageAtIndex(int index)
		{
			// The wrapped collection's indexer does the lookup; the page found is then mapped back
			// through ToLormeNix.
			return _wrappedXtraTabPageCollection[index].ToLormeNix();
		}

		public void RemoveAt(int index)
		{
			_wrappedXtraTabPageCollection.RemoveAt(index);
		}

		public void Move(int newPos, LormeNixDevExXtraTabPage page)
		{
			// newPos is the target index in the wrapped collection; page is unwrapped first, so it
			// must be non-null.
			_wrappedXtraTabPageCollection.Move(newPos, page.WrappedPage);
		}

		public void Clear()
		{
			_wrappedXtraTabPageCollection.Clear();
		}

    public IEnumerator GetEnumerator()
    {
      // The iterator runs lazily, so each page is converted only when the enumerator reaches it.
      foreach (XtraTabPage page in _wrappedXtraTabPageCollection)
        yield return page.ToLormeNix();
    }
	}

}
