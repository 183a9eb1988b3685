using DevExpress.XtraTreeList;
using LormeNix.DevEx.Structure;
using System.Drawing;

namespace LormeNix.DevEx.Structure.EventArgs
{
    /// <summary>
    /// Summary description for LormeNixDevExCustomDrawNodeCellEventArgs.
    /// This class exposes the data needed for DevEx custom draw node event args.
    /// </summary>
    public class LormeNixDevExCustomDrawNodeCellEventArgs
    {
        private CustomDrawNodeCellEventArgs _wrappedEventArgs;
        /// <summary>
        /// Initializes a new instance of the <see cref="LormeNixDevExCustomDrawNodeCellEventArgs"/> class.
        /// </summary>
        /// <param name="args"></param>
        public LormeNixDevExCustomDrawNodeCellEventArgs(CustomDrawNodeCellEventArgs args)
        {
            // The wrapped args are shared, so Handled and DefaultDraw act on the tree list's
            // current draw call.
            _wrappedEventArgs = args;
        }
        /// <summary>
        /// Calls the default handler of the TreeList during the process of the drawing operation of the current node cell.
        /// </summary>
        public void DefaultDraw()
        {
            // Draws the cell with default painting right away. Handlers usually set Handled
            // afterwards so the default drawing is not repeated.
            _wrappedEventArgs.DefaultDraw();
        }
        /// <summary>
        /// Returns the coordinates of the rectangle that is used when drawing the current node cell.
        /// </summary>
        public Rectangle Bounds
        {
            get
            {
                return _wrappedEventArgs.Bounds;
            }
        }
        /// <summary>
        /// Returns a value representing the cache of graphics objects, which is used during the drawing operation of the current node cell.
        /// </summary>
        public LormeNixDevExGraphicsCache Cache
        {
            get
            {
                // A new wrapper is created on each read, and so are Column and Node.
                return new LormeNixDevExGraphicsCache(_wrappedEventArgs.Cache);
            }
        }
        /// <summary>
        /// gets or sets a value that specifies whether the treeList should process the draw event, or a custom handler.
        /// When the Boolean value is true, indicates that the control does not process the draw event by itself; otherwise, it does.
        /// </summary>
        public bool Handled
        {
            get
            {
                return _wrappedEventArgs.Handled;
            }
            set
            {
                _wrappedEventArgs.Handled = value;
            }
        }
        /// <summary>
        /// Returns the column of the current cell.
        /// </summary>
        public object CellData
        {
            get { return _wrappedEventArgs.CellData; }
        }
        public Graphics Graphics
        {
            get { return _wrappedEventArgs.Graphics; }
        }
        public LormeNixDevExTreeListColumn Column
        {
            // The wrapped column is not checked for null before wrapping.
            get { return new LormeNixDevExTreeListColumn(_wrappedEventArgs.Column); }
        }
        /// <summary>
        /// Returns the node of the current cell.
        /// </summary>
        public LormeNixDevExTreeListNode Node
        {
            get { return new LormeNixDevExTreeListNode(_wrappedEventArgs.Node); }
        }
    }
}
