// Stand-in for DevComponents.UI.ContentManager.LayoutManagerLayoutEventArgs (DevComponents.DotNetBar2): passed to a
// TabStrip's BeforeNewBlockLayout for each block (tab) it lays out. A handler may move CurrentPosition, where the block
// is placed; later blocks follow it.
using System;
using System.Drawing;

namespace DevComponents.UI.ContentManager
{
    public class LayoutManagerLayoutEventArgs : EventArgs
    {
        /// <summary>Where the block goes; a field so handlers can change X or Y in place.</summary>
        public Point CurrentPosition;

        public LayoutManagerLayoutEventArgs(object block, Point currentPosition, int blockVisibleIndex)
        {
            Block = block;
            CurrentPosition = currentPosition;
            BlockVisibleIndex = blockVisibleIndex;
        }

        public object Block { get; }

        /// <summary>Index of the block among the visible blocks.</summary>
        public int BlockVisibleIndex { get; }

        /// <summary>Set by a handler to leave the block out of this layout pass.</summary>
        public bool Cancel { get; set; }
    }

    public delegate void LayoutManagerLayoutEventHandler(object sender, LayoutManagerLayoutEventArgs e);
}
