using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridColumnCollection : IEnumerable, IEnumerable<LormeNixDevExGridColumn>
    {
        #region Inner classes

        /// <summary>
        /// Subclassing the grid collection lets every column that DevExpress creates be made
        /// through the LormeNix wrapper, and lets ToLormeNix find the owning wrapper from the
        /// DevExpress collection.
        /// </summary>
        private class InheritedColumnCollection : GridColumnCollection
        {
            readonly LormeNixDevExGridColumnCollection _lormeNixOwner;

            internal LormeNixDevExGridColumnCollection LormeNixOwner
            {
                get { return _lormeNixOwner; }
            }

            public InheritedColumnCollection(LormeNixDevExGridColumnCollection lormeNixOwner, GridView view)
                : base(view)
            {
                _lormeNixOwner = lormeNixOwner;
            }

            protected override GridColumn CreateColumn()
            {
                // Columns the grid creates itself come out as LormeNix columns, so that column
                // ToLormeNix conversions have a wrapper to return.
                var column = new LormeNixDevExGridColumn(_lormeNixOwner.View);
                return column.WrappedGridColumn;
            }
        }

        #endregion Inner classes

        readonly InheritedColumnCollection _wrappedColumns;

        internal static LormeNixDevExGridColumnCollection ToLormeNix(GridColumnCollection columnCollection)
        {
            var inherited = columnCollection as InheritedColumnCollection;
            if (inherited == null)
            {
                // Null means the collection was not created by this wrapper.
                return null;
            }
            return inherited.LormeNixOwner;
        }

        internal GridColumnCollection WrappedColumns
        {
            get { return _wrappedColumns; }
        }

        internal LormeNixDevExGridColumnCollection(GridView view)
        {
            _wrappedColumns = new InheritedColumnCollection(this, view);
        }

        public LormeNixDevExGridView View
        {
            get { return _wrappedColumns.View.ToLormeNix(); }
        }

        public Int32 Count
        {
            get { return _wrappedColumns.Count; }
        }

        public LormeNixDevExGridColumn GetAtPosition(int position)
        {
            return _wrappedColumns[position].ToLormeNix();
        }

        public LormeNixDevExGridColumn GetAtVisiblePosition(int position)
        {
            // Any position within range that no visible column has, such as the index of a
            // hidden column, falls through and returns null.
            if (position < 0 || position >= _wrappedColumns.Count)
            {
                throw new IndexOutOfRangeException(string.Format("Index {0} is out of range", position));
            }
            foreach (GridColumn col in _wrappedColumns)
            {
                if (col.VisibleIndex == position)
                {
                    return col.ToLormeNix();
                }
            }
            return null;
        }

        public void RemoveAt(int position)
        {
            _wrappedColumns.RemoveAt(position);
        }

        public LormeNixDevExGridColumn ColumnByName(string name)
        {
            // When no column has the name, the result depends on ToLormeNix being called on the
            // null that the grid returns.
            return _wrappedColumns.ColumnByName(name).ToLormeNix();
        }

        public LormeNixDevExGridColumn ColumnByFieldName(string name)
        {
            return _wrappedColumns.ColumnByFieldName(name).ToLormeNix();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            foreach (GridColumn col in _wrappedColumns)
            {
                yield return col.ToLormeNix();
            }
        }

        IEnumerator<LormeNixDevExGridColumn> IEnumerable<LormeNixDevExGridColumn>.GetEnumerator()
        {
            foreach (GridColumn col in _wrappedColumns)
            {
                yield return col.ToLormeNix();
            }
        }

        /// <summary>
        /// Passthrough to allow the programmer to remove a DevEx column from the collection.
        /// </summary>
        /// <param name="col"></param>
        public void Remove(LormeNixDevExGridColumn col)
        {
            _wrappedColumns.Remove(col.WrappedGridColumn);
        }

        /// <summary>
        /// Passthrough to clear the collection.
        /// </summary>
        public void Clear()
        {
            _wrappedColumns.Clear();
        }
    }
}
