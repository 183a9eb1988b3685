/*
 * Wraps grid column header draw arguments, exposing their bounds, caption area, draw state and
 * column in LormeNix types; State is mapped through ObjectStateConverter on every access, and the
 * column is turned into its LormeNix wrapper on each read.
 */
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Drawing;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExGridColumnInfoArgs
    {
        private GridColumnInfoArgs _wrappedGridColumnInfoArgs;

        internal GridColumnInfoArgs WrappedArgs
        {
            get { return _wrappedGridColumnInfoArgs; }
        }

        public LormeNixDevExGridColumnInfoArgs(GridColumnInfoArgs args)
        {
            _wrappedGridColumnInfoArgs = args;
        }

        /// <summary>
        /// Bounds is read-only here, while CaptionRect can be set.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return _wrappedGridColumnInfoArgs.Bounds;
            }
        }

        public LormeNixDevExObjectState State
        {
            get
            {
                return ObjectStateConverter.ConvertFromDevExpress(
                    _wrappedGridColumnInfoArgs.State);
            }
            set
            {
                // The converted value is stored in the DevExpress args themselves, so code holding
                // those args reads the new state.
                _wrappedGridColumnInfoArgs.State =
                    ObjectStateConverter.ConvertFromLormeNix(value);
            }
        }

        public Rectangle CaptionRect
        {
            get
            {
                return _wrappedGridColumnInfoArgs.CaptionRect;
            }
            set
            {
                _wrappedGridColumnInfoArgs.CaptionRect = value;
            }
        }

        public LormeNixDevExGridColumn Column
        {
            get
            {
                var column = _wrappedGridColumnInfoArgs.Column;
                // A null column gives null before ToLormeNix is reached.
                return column == null ? null : column.ToLormeNix();
            }
        }
    }
}
