// Stand-in for DevComponents.DotNetBar's event argument types (DevComponents.DotNetBar2).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class BarClosingEventArgs : CancelEventArgs { }
    public class DockTabChangeEventArgs : EventArgs { }
    public class DockTabClosingEventArgs : CancelEventArgs { }
    public delegate void DockTabClosingEventHandler(object sender, DockTabClosingEventArgs e);
    public class ItemPaintArgs : EventArgs { }
    public class ItemRemovedEventArgs : EventArgs { }
    public class PopupOpenEventArgs : CancelEventArgs { }
    public class QatCustomizeDialogEventArgs : CancelEventArgs { }
    public class RibbonCustomizeEventArgs : CancelEventArgs { }
    public class SerializeItemEventArgs : EventArgs { }
    public delegate void SerializeItemEventHandler(object sender, SerializeItemEventArgs e);
    public class TabStripTabChangingEventArgs : CancelEventArgs { }
    public class TabStripTabMovedEventArgs : EventArgs { }
    public class MarkupLinkClickEventArgs : EventArgs { }
}
