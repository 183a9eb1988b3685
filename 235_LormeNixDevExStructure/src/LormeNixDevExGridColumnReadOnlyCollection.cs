/*
 * Presents a read-only grid column collection as LormeNix columns: Count and indexed access pass
 * through, and enumeration converts each column as it is reached.
 */
using System.Collections;
using DevExpress.XtraGrid.Columns;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridColumnReadOnlyCollection :IEnumerable 
    {
        private GridColumnReadOnlyCollection _wrappedGridColumnReadOnlyCollection;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="collection"></param>
        public LormeNixDevExGridColumnReadOnlyCollection(GridColumnReadOnlyCollection collection)
        {
            _wrappedGridColumnReadOnlyCollection = collection;
        }

         
	public int Count {
        get { return _wrappedGridColumnReadOnlyCollection.Count; }
	}
    public LormeNixDevExGridColumn GetColumnBylevel(int level)
    {
        // level is used directly as the collection index, so it must lie between 0 and Count - 1.
        return _wrappedGridColumnReadOnlyCollection[level].ToLormeNix();
    }
	public System.Collections.IEnumerator GetEnumerator() {
		foreach (GridColumn col in _wrappedGridColumnReadOnlyCollection) {
			yield return col.ToLormeNix();
		}
	}
    }
}
