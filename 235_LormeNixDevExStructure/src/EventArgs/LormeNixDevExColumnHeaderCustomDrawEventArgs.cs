using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// This class exposes the data needed for DevEx column header custom draw event args.
    /// </summary>
    public class LormeNixDevExColumnHeaderCustomDrawEventArgs
    {
        /// <summary>
        /// Every property reads through to this wrapped object, so changes reach the grid's draw
        /// event.
        /// </summary>
        private ColumnHeaderCustomDrawEventArgs _wrappedArgs;
        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNixDevExColumnHeaderCustomDrawEventArgs"/> class.
        /// </summary>
        /// <param name="args"></param>
        public LormeNixDevExColumnHeaderCustomDrawEventArgs(ColumnHeaderCustomDrawEventArgs args)
        {
            _wrappedArgs = args;
        }
        /// <summary>
        /// Returns a LormeNixDevExGridColumn value that is the column object.
        /// </summary>
        public LormeNixDevExGridColumn Column
        {
            // Converts to the program's column type on each read.
            get { return _wrappedArgs.Column.ToLormeNix(); }
        }
        /// <summary>
        /// Returns a LormeNixDevExGridColumnInfoArgs value that is the column info object.
        /// </summary>
        public LormeNixDevExGridColumnInfoArgs Info
        {
            get
            {
                // A new wrapper is created on each read, so don't compare instances by reference.
                // The same holds for Painter and Cache.
                return new LormeNixDevExGridColumnInfoArgs(_wrappedArgs.Info);
            }
        }
        /// <summary>
        /// Returns a LormeNixDevExObjectPainter value that is the painter object.
        /// </summary>
        public LormeNixDevExObjectPainter Painter
        {
            get { return new LormeNixDevExObjectPainter(_wrappedArgs.Painter); }
        }
        /// <summary>
        /// Returns a LormeNixDevExGraphicsCache value that is the cache object.
        /// </summary>
        public LormeNixDevExGraphicsCache Cache
        {
            get { return new LormeNixDevExGraphicsCache(_wrappedArgs.Cache); }
        }

        /// <summary>
        /// gets or sets a value that specifies whether the grid control should process the draw event, or a custom handler.
        /// When the Boolean value is true, indicates that the control does not process the draw event by itself; otherwise, it does.
        /// </summary>
        public bool Handled
        {
            get { return _wrappedArgs.Handled; }
            // Written straight to the grid's event args, so it must be set inside the handler
            // before it returns.
            set { _wrappedArgs.Handled = value; }
        }
    }
}
