// Stand-in for DevComponents.UI.ContentManager.LayoutManagerLayoutEventArgs (DevComponents.DotNetBar2): passed to a
// TabStrip's BeforeNewBlockLayout for each block (tab) it lays out.
using System;

namespace DevComponents.UI.ContentManager
{
    public class LayoutManagerLayoutEventArgs : EventArgs
    {
        public LayoutManagerLayoutEventArgs() { }
    }
}
