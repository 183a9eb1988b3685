/*
 * Wraps a DevExpress GridHitInfo, which describes where a point in a grid view landed: column,
 * row, panels or group areas. The hit-test kind is mapped to LormeNix enums. Most properties are
 * read-only pass-throughs. Column, HitPoint, HitTest and RowHandle can also be set, and those
 * writes go straight into the wrapped object.
 */
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using LormeNix.DevEx.Structure.Enums;
using System.Drawing;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridHitInfo
    {
        private GridHitInfo _wrappedHitInfo;

        internal GridHitInfo WrappedHitInfo
        {
            get { return _wrappedHitInfo; }
        }

        /// <summary>
        /// Starts from a new GridHitInfo, so each value holds that type's default until it is set.
        /// </summary>
        public LormeNixDevExGridHitInfo()
        {
            _wrappedHitInfo = new GridHitInfo();
        }

        /// <summary>
        /// Internal, so only this assembly can wrap an existing hit result. The instance is kept as
        /// given.
        /// </summary>
        internal LormeNixDevExGridHitInfo(GridHitInfo info)
        {
            _wrappedHitInfo = info;
        }

        /// <summary>
        /// The setter unwraps via WrappedGridColumn, so assigning null throws
        /// NullReferenceException. The getter converts through ToLormeNix on each read.
        /// </summary>
        public LormeNixDevExGridColumn Column
        {
            get { return _wrappedHitInfo.Column.ToLormeNix(); }
            set { _wrappedHitInfo.Column  = value.WrappedGridColumn; }
        }

        public Point HitPoint
        {
            get { return _wrappedHitInfo.HitPoint; }
            set { _wrappedHitInfo.HitPoint = value; }
        }

        /// <summary>
        /// Translated in both directions by GridHitTestConverter.
        /// </summary>
        public LormeNixDevExGridHitTest HitTest
        {
            get { return GridHitTestConverter.ConvertFromDevExpress(_wrappedHitInfo.HitTest); }
            set { _wrappedHitInfo.HitTest = GridHitTestConverter.ConvertFromLormeNix(value); }
        }

        public bool InColumn
        {
            get
            {
                return _wrappedHitInfo.InColumn;
            }
        }

        public bool InColumnPanel
        {
            get
            {
                return _wrappedHitInfo.InColumnPanel;
            }
        }

        public bool InDataRow
        {
            get
            {
                return _wrappedHitInfo.InDataRow;
            }
        }

        public bool InFilterPanel
        {
            get
            {
                return _wrappedHitInfo.InFilterPanel;
            }
        }

        public bool InGroupColumn
        {
            get
            {
                return _wrappedHitInfo.InGroupColumn;
            }
        }

        public bool InGroupPanel
        {
            get
            {
                return _wrappedHitInfo.InGroupPanel;
            }
        }

        public bool InGroupRow
        {
            get
            {
                return _wrappedHitInfo.InGroupRow;
            }
        }

        public bool InRow
        {
            get
            {
                return _wrappedHitInfo.InRow;
            }
        }

        public bool InRowCell
        {
            get
            {
                return _wrappedHitInfo.InRowCell;
            }
        }

        public int RowHandle
        {
            get { return _wrappedHitInfo.RowHandle; }
            set { _wrappedHitInfo.RowHandle = value; }
        }
    }
}
