/*
 * Enumerates the views of a grid control, yielding the LormeNix wrapper of each through
 * ToLormeNix.
 */
using System.Collections;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
    /// <summary>
    /// Lormenix wrapper around the DevExpress GridControlViewCollection
    /// </summary>
    public class LormeNixDevExGridControlViewCollectioncs : IEnumerable
    {
        private GridControlViewCollection _wrappedGridControlViewCollection;

        internal GridControlViewCollection WrappedGridControlViewCollection
        {
            get { return _wrappedGridControlViewCollection; }
        }

        public LormeNixDevExGridControlViewCollectioncs(GridControlViewCollection collection)
        {
            _wrappedGridControlViewCollection = collection;
        }

        public IEnumerator GetEnumerator()
        {
            // The foreach casts every element to GridView, so a view of any other type in the
            // collection throws InvalidCastException during enumeration.
            foreach (GridView col in _wrappedGridControlViewCollection)
            {
                yield return col.ToLormeNix();
            }     
        }

    }
}
