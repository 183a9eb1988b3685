// Stand-in for DevComponents.DotNetBar.DotNetBarManager (DevComponents.DotNetBar2): owns a form's bars and dock sites, docks
// and removes bars, tracks open popups, dispatches shortcut keys, and writes and reads the bar layout definition (XML)
// with its SerializeItem/DeserializeItem/ContainerLoadControl/DefinitionLoaded events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;

namespace DevComponents.DotNetBar
{
    /// <summary>The bars a manager owns.</summary>
    public class Bars : CollectionBase
    {
        private readonly DotNetBarManager owner;

        internal Bars(DotNetBarManager owner)
        {
            this.owner = owner;
        }

        public Bar this[int index]
        {
            get { return (Bar)List[index]; }
        }

        public Bar this[string name]
        {
            get
            {
                foreach (Bar bar in List)
                    if (bar.Name == name)
                        return bar;
                return null;
            }
        }

        public int Add(Bar bar)
        {
            if (bar == null || List.Contains(bar))
                return List.IndexOf(bar);
            return List.Add(bar);
        }

        public void Remove(Bar bar)
        {
            if (List.Contains(bar))
                List.Remove(bar);
        }

        public bool Contains(Bar bar)
        {
            return List.Contains(bar);
        }

        public int IndexOf(Bar bar)
        {
            return List.IndexOf(bar);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            ((Bar)value).Owner = owner;
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            Bar bar = (Bar)value;
            if (bar.Owner == owner)
                bar.Owner = null;
        }
    }

    /// <summary>Shortcut keys the manager passes on to the focused control.</summary>
    public class ShortcutsCollection : List<eShortcut>
    {
    }

    public class DotNetBarManager : Component, IOwner, IOwnerMenuSupport, IOwnerAutoHideSupport
    {
        public delegate void BarClosingEventHandler(object sender, BarClosingEventArgs e);
        public delegate void DockTabChangeEventHandler(object sender, DockTabChangeEventArgs e);
        public delegate void PopupOpenEventHandler(object sender, PopupOpenEventArgs e);

        private readonly Bars bars;
        private readonly List<PopupItem> popups = new List<PopupItem>();
        private Form parentForm;
        private DockSite leftDockSite, rightDockSite, topDockSite, bottomDockSite;
        private DockSite toolbarLeftDockSite, toolbarRightDockSite, toolbarTopDockSite, toolbarBottomDockSite;
        private readonly AutoHidePanel leftAutoHidePanel = new AutoHidePanel { Dock = DockStyle.Left, Width = 0 };
        private readonly AutoHidePanel rightAutoHidePanel = new AutoHidePanel { Dock = DockStyle.Right, Width = 0 };
        private readonly AutoHidePanel topAutoHidePanel = new AutoHidePanel { Dock = DockStyle.Top, Height = 0 };
        private readonly AutoHidePanel bottomAutoHidePanel = new AutoHidePanel { Dock = DockStyle.Bottom, Height = 0 };
        private bool suspendLayout;

        public DotNetBarManager()
        {
            bars = new Bars(this);
        }

        public DotNetBarManager(IContainer container) : this()
        {
            container?.Add(this);
        }

        public event SerializeItemEventHandler SerializeItem;
        public event SerializeItemEventHandler DeserializeItem;
        /// <summary>Raised with a DockContainerItem as sender for each dock item a loaded definition brings back, so its control can be bound.</summary>
        public event EventHandler ContainerLoadControl;
        public event BarClosingEventHandler BarClosing;
        public event DockTabChangeEventHandler DockTabChange;
        public event EventHandler DefinitionLoaded;
        public event PopupOpenEventHandler PopupOpen;
        public event EventHandler PopupClose;
        /// <summary>Raised with the bar as sender when a bar is docked.</summary>
        public event EventHandler BarDock;
        /// <summary>Raised with the bar as sender when a bar is undocked (floats).</summary>
        public event EventHandler BarTearOff;

        public Bars Bars
        {
            get { return bars; }
        }

        public Form ParentForm
        {
            get { return parentForm; }
            set
            {
                if (parentForm == value)
                    return;
                if (parentForm != null)
                    parentForm.KeyDown -= ParentForm_KeyDown;
                parentForm = value;
                if (parentForm != null)
                {
                    parentForm.KeyPreview = true;
                    parentForm.KeyDown += ParentForm_KeyDown;
                }
            }
        }

        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public bool ShowResetButton { get; set; }
        public string DefinitionName { get; set; } = "";
        public bool MdiSystemItemVisible { get; set; } = true;
        public bool AlwaysShowFullMenus { get; set; }
        public bool ShowFullMenusOnHover { get; set; } = true;
        public bool ShowToolTips { get; set; } = true;
        public bool ShowShortcutKeysInToolTips { get; set; }
        public ShortcutsCollection AutoDispatchShortcuts { get; } = new ShortcutsCollection();

        /// <summary>Holds the context menus; its items are popped up.</summary>
        public ContextMenuBar GlobalContextMenuBar
        {
            get { return globalContextMenuBar; }
            set
            {
                globalContextMenuBar = value;
                if (value != null)
                    value.Owner = this;
            }
        }
        private ContextMenuBar globalContextMenuBar;

        /// <summary>While true the dock sites do not lay out; setting false lays them out once.</summary>
        public bool SuspendLayout
        {
            get { return suspendLayout; }
            set
            {
                suspendLayout = value;
                foreach (DockSite site in DockSites())
                {
                    if (value)
                        site.SuspendLayout();
                    else
                    {
                        site.ResumeLayout(true);
                        site.SizeToBars();
                    }
                }
            }
        }

        public DockSite LeftDockSite { get { return leftDockSite; } set { leftDockSite = AttachSite(value); } }
        public DockSite RightDockSite { get { return rightDockSite; } set { rightDockSite = AttachSite(value); } }
        public DockSite TopDockSite { get { return topDockSite; } set { topDockSite = AttachSite(value); } }
        public DockSite BottomDockSite { get { return bottomDockSite; } set { bottomDockSite = AttachSite(value); } }
        public DockSite ToolbarLeftDockSite { get { return toolbarLeftDockSite; } set { toolbarLeftDockSite = AttachSite(value); } }
        public DockSite ToolbarRightDockSite { get { return toolbarRightDockSite; } set { toolbarRightDockSite = AttachSite(value); } }
        public DockSite ToolbarTopDockSite { get { return toolbarTopDockSite; } set { toolbarTopDockSite = AttachSite(value); } }
        public DockSite ToolbarBottomDockSite { get { return toolbarBottomDockSite; } set { toolbarBottomDockSite = AttachSite(value); } }

        public AutoHidePanel LeftAutoHidePanel { get { return leftAutoHidePanel; } }
        public AutoHidePanel RightAutoHidePanel { get { return rightAutoHidePanel; } }
        public AutoHidePanel TopAutoHidePanel { get { return topAutoHidePanel; } }
        public AutoHidePanel BottomAutoHidePanel { get { return bottomAutoHidePanel; } }

        private DockSite AttachSite(DockSite site)
        {
            if (site != null)
                site.Owner = this;
            return site;
        }

        private IEnumerable<DockSite> DockSites()
        {
            foreach (DockSite site in new[] { leftDockSite, rightDockSite, topDockSite, bottomDockSite, toolbarLeftDockSite, toolbarRightDockSite, toolbarTopDockSite, toolbarBottomDockSite })
                if (site != null)
                    yield return site;
        }

        /// <summary>The dock-window site of a side (toolbars use the toolbar sites when there are any).</summary>
        private DockSite SiteFor(Bar bar, eDockSide side)
        {
            bool toolbar = bar.LayoutType != eLayoutType.DockContainer;
            switch (side)
            {
                case eDockSide.Left: return (toolbar ? toolbarLeftDockSite : null) ?? leftDockSite;
                case eDockSide.Right: return (toolbar ? toolbarRightDockSite : null) ?? rightDockSite;
                case eDockSide.Top: return (toolbar ? toolbarTopDockSite : null) ?? topDockSite;
                case eDockSide.Bottom: return (toolbar ? toolbarBottomDockSite : null) ?? bottomDockSite;
                default: return null;
            }
        }

        /// <summary>Docks the bar on the side (it joins Bars when it is not yet there); eDockSide.None makes it float.</summary>
        public void Dock(Bar bar, eDockSide side)
        {
            if (bar == null)
                return;
            bars.Add(bar);
            DockSite site = SiteFor(bar, side);
            if (site == null)
            {
                Float(bar);
                return;
            }
            site.DockBar(bar);
            BarDock?.Invoke(bar, EventArgs.Empty);
        }

        /// <summary>Takes the bar off its dock site and shows it in a tool window at InitalFloatLocation (else its Location).</summary>
        internal void Float(Bar bar)
        {
            if (bar.Parent is DockSite site)
                site.UndockBar(bar);
            bar.SetDockSide(eDockSide.None);
            if (parentForm == null)
                return;
            // The bar's own visibility, before a new tool window (still hidden) holds it.
            bool visible = bar.Visible;
            if (!(bar.Parent is FloatingBarForm floating))
            {
                Size size = bar.Size.IsEmpty ? new Size(256, 196) : bar.Size;
                Point location = bar.InitalFloatLocation.IsEmpty ? bar.Location : bar.InitalFloatLocation;
                floating = new FloatingBarForm(bar) { Location = location, ClientSize = size, Owner = parentForm };
                // The framework closes a form with its owner; Mono leaves it open.
                parentForm.FormClosed += (sender, e) => floating.Dispose();
            }
            floating.Visible = visible;
            BarTearOff?.Invoke(bar, EventArgs.Empty);
        }

        /// <summary>Takes the bar off its site or floating window and out of Bars.</summary>
        public void RemoveBar(Bar bar)
        {
            if (bar == null)
                return;
            if (bar.Parent is DockSite site)
                site.UndockBar(bar);
            else if (bar.Parent is FloatingBarForm floating)
            {
                floating.Controls.Remove(bar);
                floating.Dispose();
            }
            bars.Remove(bar);
        }

        /// <summary>The items named so on every bar (and the global context menu bar), at any depth.</summary>
        public ArrayList GetItems(string itemName)
        {
            return GetItems(itemName, null);
        }

        /// <summary>The items named so and of the type (or derived from it), at any depth.</summary>
        public ArrayList GetItems(string itemName, Type itemType)
        {
            ArrayList found = new ArrayList();
            foreach (Bar bar in bars)
                Collect(bar.Items, itemName, itemType, found);
            if (globalContextMenuBar != null && !bars.Contains(globalContextMenuBar))
                Collect(globalContextMenuBar.Items, itemName, itemType, found);
            return found;
        }

        private static void Collect(SubItemsCollection items, string itemName, Type itemType, ArrayList found)
        {
            foreach (BaseItem item in items)
            {
                if (item.Name == itemName && (itemType == null || itemType.IsInstanceOfType(item)))
                    found.Add(item);
                Collect(item.SubItems, itemName, itemType, found);
            }
        }

        public void RegisterPopup(PopupItem objPopup)
        {
            if (objPopup == null || popups.Contains(objPopup))
                return;
            popups.Add(objPopup);
            objPopup.PopupOpen += Popup_PopupOpen;
            objPopup.PopupClose += Popup_PopupClose;
        }

        public void UnregisterPopup(PopupItem objPopup)
        {
            if (objPopup == null || !popups.Remove(objPopup))
                return;
            objPopup.PopupOpen -= Popup_PopupOpen;
            objPopup.PopupClose -= Popup_PopupClose;
        }

        public void ClosePopups()
        {
            foreach (PopupItem popup in popups.ToArray())
                popup.ClosePopup();
        }

        private void Popup_PopupOpen(object sender, PopupOpenEventArgs e)
        {
            PopupOpen?.Invoke(sender, e);
        }

        private void Popup_PopupClose(object sender, EventArgs e)
        {
            PopupClose?.Invoke(sender, e);
        }

        internal void OnBarClosing(Bar bar, BarClosingEventArgs e)
        {
            BarClosing?.Invoke(bar, e);
        }

        internal void OnDockTabChange(Bar bar, DockTabChangeEventArgs e)
        {
            DockTabChange?.Invoke(bar, e);
        }

        /// <summary>Passes the shortcuts in AutoDispatchShortcuts on to the focused control instead of the bars.</summary>
        private void ParentForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (AutoDispatchShortcuts.Contains((eShortcut)e.KeyData))
                return;
            foreach (Bar bar in bars)
                if (DispatchShortcut(bar.Items, e.KeyData))
                {
                    e.Handled = true;
                    return;
                }
        }

        private static bool DispatchShortcut(SubItemsCollection items, Keys keys)
        {
            foreach (BaseItem item in items)
            {
                if (item.Enabled && item is ButtonItem button && button.Shortcuts.Contains((eShortcut)keys))
                {
                    button.RaiseClick(eEventSource.Keyboard);
                    return true;
                }
                if (DispatchShortcut(item.SubItems, keys))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the layout of the bars: each bar (name, text, side, layout, state, size, float location, selected tab) and its
        /// dock items (name, text, visible, size), raising SerializeItem for each item so the caller can add attributes.
        /// </summary>
        public XmlDocument SetupDefinition()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("dotnetbarlayout");
            doc.AppendChild(root);
            XmlElement barsElement = doc.CreateElement("bars");
            root.AppendChild(barsElement);
            foreach (Bar bar in bars)
            {
                if (bar is ContextMenuBar || bar.LayoutType != eLayoutType.DockContainer)
                    continue;
                XmlElement barElement = doc.CreateElement("bar");
                barElement.SetAttribute("name", bar.Name);
                barElement.SetAttribute("text", bar.Text);
                barElement.SetAttribute("dockside", bar.DockSide.ToString());
                barElement.SetAttribute("layout", ((int)bar.LayoutType).ToString(CultureInfo.InvariantCulture));
                barElement.SetAttribute("visible", bar.Visible.ToString());
                barElement.SetAttribute("autohide", bar.AutoHide.ToString());
                barElement.SetAttribute("width", bar.Width.ToString(CultureInfo.InvariantCulture));
                barElement.SetAttribute("height", bar.Height.ToString(CultureInfo.InvariantCulture));
                barElement.SetAttribute("floatx", bar.InitalFloatLocation.X.ToString(CultureInfo.InvariantCulture));
                barElement.SetAttribute("floaty", bar.InitalFloatLocation.Y.ToString(CultureInfo.InvariantCulture));
                barElement.SetAttribute("selectedtab", bar.SelectedDockTab.ToString(CultureInfo.InvariantCulture));
                XmlElement itemsElement = doc.CreateElement("items");
                barElement.AppendChild(itemsElement);
                foreach (BaseItem item in bar.Items)
                {
                    if (!(item is DockContainerItem dock))
                        continue;
                    XmlElement itemElement = doc.CreateElement("item");
                    itemElement.SetAttribute("name", dock.Name);
                    itemElement.SetAttribute("text", dock.Text);
                    itemElement.SetAttribute("visible", dock.Visible.ToString());
                    itemElement.SetAttribute("width", dock.Width.ToString(CultureInfo.InvariantCulture));
                    itemElement.SetAttribute("height", dock.Height.ToString(CultureInfo.InvariantCulture));
                    XmlElement custom = doc.CreateElement("custom");
                    itemElement.AppendChild(custom);
                    SerializeItem?.Invoke(this, new SerializeItemEventArgs(dock, itemElement, custom));
                    itemsElement.AppendChild(itemElement);
                }
                barsElement.AppendChild(barElement);
            }
            return doc;
        }

        /// <summary>
        /// Rebuilds the dock-window bars from a definition written by SetupDefinition: the dock-window bars there are
        /// replaced, each item raises DeserializeItem and then ContainerLoadControl (to bind its control), each bar is
        /// docked or floated as saved, and DefinitionLoaded follows.
        /// </summary>
        public void LoadDefinition(XmlDocument definition)
        {
            if (definition?.DocumentElement == null)
                return;
            foreach (Bar bar in new ArrayList(bars))
                if (bar.LayoutType == eLayoutType.DockContainer && !(bar is ContextMenuBar))
                    RemoveBar(bar);

            foreach (XmlElement barElement in definition.DocumentElement.SelectNodes("bars/bar"))
            {
                Bar bar = new Bar(barElement.GetAttribute("text"))
                {
                    Name = barElement.GetAttribute("name"),
                    LayoutType = eLayoutType.DockContainer,
                    BarType = eBarType.DockWindow,
                    AutoSyncBarCaption = true,
                    Size = new Size(ReadInt(barElement, "width", 256), ReadInt(barElement, "height", 196)),
                    InitalFloatLocation = new Point(ReadInt(barElement, "floatx", 0), ReadInt(barElement, "floaty", 0)),
                };
                bars.Add(bar);
                foreach (XmlElement itemElement in barElement.SelectNodes("items/item"))
                {
                    DockContainerItem dock = new DockContainerItem(itemElement.GetAttribute("name"), itemElement.GetAttribute("text"));
                    dock.Size = new Size(ReadInt(itemElement, "width", 0), ReadInt(itemElement, "height", 0));
                    dock.Visible = ReadBool(itemElement, "visible", true);
                    XmlElement custom = itemElement["custom"] ?? definition.CreateElement("custom");
                    DeserializeItem?.Invoke(this, new SerializeItemEventArgs(dock, itemElement, custom));
                    bar.Items.Add(dock);
                }
                foreach (BaseItem item in bar.Items.ToArray())
                    if (item is DockContainerItem dock && bars.Contains(bar))
                        ContainerLoadControl?.Invoke(dock, EventArgs.Empty);
                if (!bars.Contains(bar))
                    continue;
                int selected = ReadInt(barElement, "selectedtab", 0);
                if (selected >= 0 && selected < bar.Items.Count && bar.Items[selected].Visible)
                    bar.SelectedDockTab = selected;
                bar.AutoHide = ReadBool(barElement, "autohide", false);
                if (Enum.TryParse(barElement.GetAttribute("dockside"), out eDockSide side) && side != eDockSide.None)
                    Dock(bar, side);
                else
                    Float(bar);
                if (!ReadBool(barElement, "visible", true))
                    bar.Visible = false;
            }
            DefinitionLoaded?.Invoke(this, EventArgs.Empty);
        }

        private static int ReadInt(XmlElement element, string name, int fallback)
        {
            return int.TryParse(element.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : fallback;
        }

        private static bool ReadBool(XmlElement element, string name, bool fallback)
        {
            return bool.TryParse(element.GetAttribute(name), out bool value) ? value : fallback;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ParentForm = null;
            base.Dispose(disposing);
        }
    }

    /// <summary>Helpers for bars and dock items.</summary>
    public static class BarUtilities
    {
        /// <summary>Shows or hides a dock item; its bar hides with its last visible item and shows again with the first.</summary>
        public static void SetDockContainerVisible(DockContainerItem item, bool visible)
        {
            if (item == null)
                return;
            item.Visible = visible;
            Bar bar = item.ContainerControl as Bar;
            if (bar == null)
                return;
            if (visible)
            {
                if (bar.SelectedDockContainerItem == null || !bar.SelectedDockContainerItem.Visible)
                    bar.SelectedDockContainerItem = item;
                else if (item.Control != null)
                    item.Control.Visible = item == bar.SelectedDockContainerItem;
                bar.SyncDockTabs();
                if (!bar.Visible)
                    bar.Visible = true;
                if (bar.Parent is FloatingBarForm floating && !floating.Visible)
                    floating.Show();
            }
            else
            {
                if (item.Control != null)
                    item.Control.Visible = false;
                if (bar.SelectedDockContainerItem == item)
                {
                    DockContainerItem next = null;
                    foreach (BaseItem other in bar.Items)
                        if (other is DockContainerItem dock && dock.Visible)
                        {
                            next = dock;
                            break;
                        }
                    bar.SelectedDockContainerItem = next;
                }
                bar.SyncDockTabs();
                bool anyVisible = false;
                foreach (BaseItem other in bar.Items)
                    anyVisible |= other.Visible;
                if (!anyVisible)
                    bar.Visible = false;
            }
            (bar.Parent as DockSite)?.SizeToBars();
        }
    }

    /// <summary>Image helpers.</summary>
    public static class BarFunctions
    {
        /// <summary>A greyed copy of the icon, for a disabled item.</summary>
        public static Icon CreateDisabledIcon(Icon icon)
        {
            if (icon == null)
                return null;
            using (Bitmap source = icon.ToBitmap())
            using (Bitmap grey = new Bitmap(source.Width, source.Height))
            {
                using (Graphics g = Graphics.FromImage(grey))
                    ControlPaint.DrawImageDisabled(g, source, 0, 0, Color.Transparent);
                return Icon.FromHandle(grey.GetHicon());
            }
        }
    }
}
