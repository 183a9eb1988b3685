/*
 * Wraps a DevExpress RowObjectCustomDrawEventArgs for custom painting of grid row objects. It
 * gives the graphics, cache, appearance, bounds and painter, wrapping each object in a new
 * LormeNix instance on every read. Handled writes through to the wrapped args.
 */
using System.Drawing;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace LormeNix.DevEx.Structure.EventArgs
{
    public class LormeNixDevExRowObjectCustomDrawEventArgs
    {
        private readonly RowObjectCustomDrawEventArgs _wrappedArgs;

        public LormeNixDevExRowObjectCustomDrawEventArgs(RowObjectCustomDrawEventArgs wrappedArgs)
        {
            _wrappedArgs = wrappedArgs;
        }

        public int RowHandle => _wrappedArgs.RowHandle;

        /// <summary>
        /// Casts Info to GridGroupRowInfo, so this only works when Info is a GridGroupRowInfo;
        /// otherwise an InvalidCastException is thrown.
        /// </summary>
        public LormeNixDevExGridGroupRowInfo Info => new LormeNixDevExGridGroupRowInfo((GridGroupRowInfo)_wrappedArgs.Info);

        public LormeNixDevExObjectPainter Painter => new LormeNixDevExObjectPainter(_wrappedArgs.Painter);

        /// <summary>
        /// Same cast rule: use this only when Painter is a GridGroupRowPainter. The untyped Painter
        /// property above works for any painter.
        /// </summary>
        public LormeNixDevExGridGroupRowPainter PainterAsGridGroupRowPainter => new LormeNixDevExGridGroupRowPainter((GridGroupRowPainter)_wrappedArgs.Painter);

        public bool Handled
        {
            get => _wrappedArgs.Handled;
            set => _wrappedArgs.Handled = value;
        }

        public Graphics Graphics => _wrappedArgs.Graphics;

        public LormeNixDevExAppearanceObject Appearance => new LormeNixDevExAppearanceObject(_wrappedArgs.Appearance);

        public Rectangle Bounds => _wrappedArgs.Bounds;

        public LormeNixDevExGraphicsCache Cache => new LormeNixDevExGraphicsCache(_wrappedArgs.Cache);
    }
}
