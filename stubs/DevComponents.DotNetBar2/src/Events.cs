// Stand-in for DevComponents.DotNetBar's event argument types and delegates (DevComponents.DotNetBar2).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace DevComponents.DotNetBar
{
    /// <summary>Raised before a bar closes; Cancel keeps it open.</summary>
    public class BarClosingEventArgs : CancelEventArgs
    {
    }

    /// <summary>Raised when the selected dock tab of a bar changes.</summary>
    public class DockTabChangeEventArgs : EventArgs
    {
        public DockTabChangeEventArgs(BaseItem oldTab, BaseItem newTab)
        {
            OldTab = oldTab;
            NewTab = newTab;
        }

        public BaseItem OldTab { get; }
        public BaseItem NewTab { get; }
    }

    /// <summary>Raised when a dock tab closes; RemoveDockTab says whether the item leaves the bar or is only hidden.</summary>
    public class DockTabClosingEventArgs : CancelEventArgs
    {
        public DockTabClosingEventArgs(DockContainerItem item, bool removeDockTab)
        {
            DockContainerItem = item;
            RemoveDockTab = removeDockTab;
        }

        public DockContainerItem DockContainerItem { get; }
        public bool RemoveDockTab { get; set; }
    }

    public delegate void DockTabClosingEventHandler(object sender, DockTabClosingEventArgs e);

    /// <summary>What an item paints with.</summary>
    public class ItemPaintArgs : EventArgs
    {
        public ItemPaintArgs(Control control, Graphics graphics, ColorScheme colors)
        {
            ContainerControl = control;
            Graphics = graphics;
            Colors = colors ?? new ColorScheme();
            Font = control?.Font ?? Control.DefaultFont;
        }

        public Control ContainerControl { get; }
        public Graphics Graphics { get; }
        public ColorScheme Colors { get; }
        public Font Font { get; set; }
    }

    /// <summary>The colours items are painted with.</summary>
    public class ColorScheme
    {
        public Color ItemText { get; set; } = SystemColors.ControlText;
        public Color ItemDisabledText { get; set; } = SystemColors.GrayText;
        public Color ItemHotText { get; set; } = SystemColors.ControlText;
        public Color ItemHotBackground { get; set; } = SystemColors.Highlight;
        public Color ItemCheckedBackground { get; set; } = SystemColors.ControlLight;
        public Color ItemSeparator { get; set; } = SystemColors.ControlDark;
        public Color BarBackground { get; set; } = SystemColors.Control;
    }

    /// <summary>Raised after an item left a container.</summary>
    public class ItemRemovedEventArgs : EventArgs
    {
        public ItemRemovedEventArgs(BaseItem parent)
        {
            Parent = parent;
        }

        public BaseItem Parent { get; }
    }

    /// <summary>Raised before a popup opens; Cancel keeps it closed.</summary>
    public class PopupOpenEventArgs : CancelEventArgs
    {
    }

    /// <summary>Raised before the quick access toolbar's customize dialog shows; Dialog may be replaced or cleared.</summary>
    public class QatCustomizeDialogEventArgs : CancelEventArgs
    {
        public QatCustomizeDialogEventArgs(Form dialog)
        {
            Dialog = dialog;
        }

        public Form Dialog { get; set; }
    }

    /// <summary>Raised around ribbon customisation: the item (ContextObject) and, for the customize menu, its popup.</summary>
    public class RibbonCustomizeEventArgs : CancelEventArgs
    {
        public RibbonCustomizeEventArgs(object contextObject, BaseItem popupMenu)
        {
            ContextObject = contextObject;
            PopupMenu = popupMenu;
        }

        public object ContextObject { get; }
        public BaseItem PopupMenu { get; }
    }

    /// <summary>Raised for each item written to or read from a layout definition; CustomXmlElement holds the item's own attributes.</summary>
    public class SerializeItemEventArgs : EventArgs
    {
        public SerializeItemEventArgs(BaseItem item, XmlElement itemXmlElement, XmlElement customXmlElement)
        {
            Item = item;
            ItemXmlElement = itemXmlElement;
            CustomXmlElement = customXmlElement;
        }

        public BaseItem Item { get; }
        public XmlElement ItemXmlElement { get; }
        public XmlElement CustomXmlElement { get; }
    }

    public delegate void SerializeItemEventHandler(object sender, SerializeItemEventArgs e);

    /// <summary>Raised before the selected tab of a TabStrip changes; Cancel keeps the old one.</summary>
    public class TabStripTabChangingEventArgs : CancelEventArgs
    {
        public TabStripTabChangingEventArgs(TabItem oldTab, TabItem newTab, eEventSource source)
        {
            OldTab = oldTab;
            NewTab = newTab;
            EventSource = source;
        }

        public TabItem OldTab { get; }
        public TabItem NewTab { get; }
        public eEventSource EventSource { get; }
    }

    public delegate void TabStripTabChangingEventHandler(object sender, TabStripTabChangingEventArgs e);

    /// <summary>Raised when the user drags a tab to a new place; Cancel undoes the move.</summary>
    public class TabStripTabMovedEventArgs : CancelEventArgs
    {
        public TabStripTabMovedEventArgs(TabItem tab, int oldIndex, int newIndex)
        {
            Tab = tab;
            OldIndex = oldIndex;
            NewIndex = newIndex;
        }

        public TabItem Tab { get; }
        public int OldIndex { get; }
        public int NewIndex { get; }
    }

    public delegate void TabStripTabMovedEventHandler(object sender, TabStripTabMovedEventArgs e);

    /// <summary>Raised when a link in tooltip markup is clicked.</summary>
    public class MarkupLinkClickEventArgs : EventArgs
    {
        public MarkupLinkClickEventArgs(string name, string href)
        {
            Name = name;
            HRef = href;
        }

        public string Name { get; }
        public string HRef { get; }
    }

    public delegate void MarkupLinkClickEventHandler(object sender, MarkupLinkClickEventArgs e);
}
