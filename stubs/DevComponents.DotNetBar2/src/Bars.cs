// Stand-in for DevComponents.DotNetBar's bars and docking (DevComponents.DotNetBar2): Bar (a toolbar, status bar or dock
// window), ContextMenuBar, DockSite, DocumentDockContainer, DocumentDockUIManager, AutoHidePanel and the owner interfaces.
// A dock-window bar shows the control of its selected DockContainerItem, with a tab strip below when it has several.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>What owns bars and popups (the DotNetBarManager).</summary>
    public interface IOwner
    {
        Form ParentForm { get; set; }
    }

    /// <summary>An owner that tracks open popups.</summary>
    public interface IOwnerMenuSupport
    {
        void RegisterPopup(PopupItem objPopup);
        void UnregisterPopup(PopupItem objPopup);
        void ClosePopups();
    }

    /// <summary>An owner with panels that auto-hidden bars collapse into.</summary>
    public interface IOwnerAutoHideSupport
    {
        AutoHidePanel LeftAutoHidePanel { get; }
        AutoHidePanel RightAutoHidePanel { get; }
        AutoHidePanel TopAutoHidePanel { get; }
        AutoHidePanel BottomAutoHidePanel { get; }
    }

    public class Bar : ItemControl
    {
        private DockContainerItem selectedDockItem;
        private TabStrip dockTabControl;
        private eLayoutType layoutType = eLayoutType.Toolbar;
        private bool autoHide;
        private bool syncing;
        private const int CaptionHeight = 18;

        public Bar()
        {
            ItemAdded += Bar_ItemAdded;
            ItemRemoved += Bar_ItemRemoved;
        }

        public Bar(string barCaption) : this()
        {
            Text = barCaption;
        }

        /// <summary>Raised before a dock tab closes; the handler decides RemoveDockTab or cancels.</summary>
        public event DockTabClosingEventHandler DockTabClosing;
        /// <summary>Raised after a dock tab closed.</summary>
        public event DockTabClosingEventHandler DockTabClosed;
        public event DotNetBarManager.DockTabChangeEventHandler DockTabChange;

        public object Owner { get; internal set; }
        public eBarType BarType { get; set; } = eBarType.Toolbar;
        /// <summary>
        /// The side the bar is docked on. Set on a bar its manager owns, it docks the bar there (None floats it), a new
        /// bar too, which reads None before it is placed; on a bar without a manager it is only recorded.
        /// </summary>
        public eDockSide DockSide
        {
            get { return dockSide; }
            set
            {
                if (dockSide == value && Parent != null)
                    return;
                if (Owner is DotNetBarManager manager)
                    manager.Dock(this, value);
                else
                    dockSide = value;
            }
        }
        private eDockSide dockSide = eDockSide.None;

        internal void SetDockSide(eDockSide side)
        {
            dockSide = side;
        }
        public eOrientation DockOrientation { get; set; } = eOrientation.Horizontal;
        public eGrabHandleStyle GrabHandleStyle { get; set; } = eGrabHandleStyle.None;
        public bool AutoSyncBarCaption { get; set; }
        public bool AutoOverflowEnabled { get; set; } = true;
        public bool CanAutoHide { get; set; } = true;
        public bool CanCustomize { get; set; } = true;
        public bool CanHide { get; set; }
        public bool CanUndock { get; set; } = true;
        public bool CanDockDocument { get; set; }
        public bool CloseSingleTab { get; set; }
        public bool HideFloatingInactive { get; set; } = true;
        public bool LockDockPosition { get; set; }
        public bool MenuBar { get; set; }
        public bool Stretch { get; set; }
        public int AutoHideAnimationTime { get; set; } = 100;
        public Point InitalFloatLocation { get; set; } = Point.Empty;

        /// <summary>Whether the bar sits on a dock site (not floating).</summary>
        public bool Docked
        {
            get { return DockSide != eDockSide.None && Parent is DockSite; }
        }

        public eBarState BarState
        {
            get { return autoHide ? eBarState.AutoHide : (Docked ? eBarState.Docked : eBarState.Floating); }
        }

        public bool AutoHide
        {
            get { return autoHide; }
            set
            {
                if (autoHide == value || (value && !CanAutoHide))
                    return;
                autoHide = value;
                RecalcLayout();
            }
        }

        public eLayoutType LayoutType
        {
            get { return layoutType; }
            set { layoutType = value; RecalcLayout(); }
        }

        /// <summary>The tabs of a dock-window bar (one per DockContainerItem); null for a toolbar.</summary>
        public TabStrip DockTabControl
        {
            get { return layoutType == eLayoutType.DockContainer ? EnsureDockTabControl() : null; }
        }

        private TabStrip EnsureDockTabControl()
        {
            if (dockTabControl == null)
            {
                dockTabControl = new TabStrip { Dock = DockStyle.Bottom, Height = 22, Visible = false };
                dockTabControl.SelectedTabChanged += (s, e) =>
                {
                    if (!syncing && dockTabControl.SelectedTab?.AttachedItem is DockContainerItem item)
                        SelectedDockContainerItem = item;
                };
                Controls.Add(dockTabControl);
            }
            return dockTabControl;
        }

        /// <summary>The dock item whose control the bar shows.</summary>
        public DockContainerItem SelectedDockContainerItem
        {
            get { return selectedDockItem; }
            set
            {
                if (selectedDockItem == value)
                    return;
                DockContainerItem old = selectedDockItem;
                selectedDockItem = value;
                foreach (BaseItem item in Items)
                    if (item is DockContainerItem dock)
                    {
                        dock.SetSelected(dock == value);
                        if (dock.Control != null)
                            dock.Control.Visible = dock == value && dock.Visible;
                    }
                if (value != null && AutoSyncBarCaption)
                    Text = value.Text;
                SyncDockTabs();
                DockTabChangeEventArgs e = new DockTabChangeEventArgs(old, value);
                DockTabChange?.Invoke(this, e);
                (Owner as DotNetBarManager)?.OnDockTabChange(this, e);
            }
        }

        /// <summary>Index of the selected dock item among the bar's items; set to an index that holds no item (-1), it keeps the selection.</summary>
        public int SelectedDockTab
        {
            get { return selectedDockItem == null ? -1 : Items.IndexOf(selectedDockItem); }
            set { SelectedDockContainerItem = value >= 0 && value < Items.Count ? Items[value] as DockContainerItem : selectedDockItem; }
        }

        /// <summary>Area left for the docked control: below the caption and above the tabs.</summary>
        protected override Rectangle ItemsBounds
        {
            get
            {
                Rectangle r = ClientRectangle;
                if (layoutType == eLayoutType.DockContainer && GrabHandleStyle == eGrabHandleStyle.Caption)
                    r = new Rectangle(r.X, r.Y + CaptionHeight, r.Width, Math.Max(0, r.Height - CaptionHeight));
                return r;
            }
        }

        public override void RecalcLayout()
        {
            if (layoutType != eLayoutType.DockContainer)
            {
                base.RecalcLayout();
                // a toolbar docked on the top or bottom is as tall as its items
                if (!IsDisposed && (dockSide == eDockSide.Top || dockSide == eDockSide.Bottom) && Items.Count > 0)
                {
                    int height = GetAutoSizeHeight();
                    if (height > 0 && Height != height)
                        Height = height;
                }
                return;
            }
            if (IsDisposed)
                return;
            Rectangle r = ItemsBounds;
            if (dockTabControl != null && dockTabControl.Visible)
                r.Height = Math.Max(0, r.Height - dockTabControl.Height);
            foreach (BaseItem item in Items)
                if (item is DockContainerItem dock)
                {
                    dock.Displayed = dock.Visible;
                    dock.DisplayRectangle = r;
                    if (dock.Control != null)
                        dock.Control.Bounds = r;
                }
            Invalidate();
        }

        private void Bar_ItemAdded(object sender, EventArgs e)
        {
            if (sender is DockContainerItem dock)
            {
                if (dock.Control != null && dock.Control.Parent != this)
                    HostControl(dock.Control);
                if (selectedDockItem == null && dock.Visible)
                    SelectedDockContainerItem = dock;
                else
                {
                    if (dock.Control != null)
                        dock.Control.Visible = false;
                    SyncDockTabs();
                }
            }
        }

        private void Bar_ItemRemoved(object sender, ItemRemovedEventArgs e)
        {
            if (sender is DockContainerItem dock)
            {
                if (dock.Control != null && dock.Control.Parent == this)
                    Controls.Remove(dock.Control);
                if (selectedDockItem == dock)
                {
                    selectedDockItem = null;
                    DockContainerItem next = null;
                    foreach (BaseItem item in Items)
                        if (item is DockContainerItem other && other.Visible)
                        {
                            next = other;
                            break;
                        }
                    SelectedDockContainerItem = next;
                }
                SyncDockTabs();
            }
        }

        /// <summary>
        /// Puts a dock item's control on the bar; a form shown as a window of the main form's MDI area leaves that
        /// area first (Mono refuses an MDI child in another control's collection). Mono keeps its MDI window
        /// manager's handlers on the form's move, size, text and visibility events after that (also where the caller
        /// took it out), and they fail once the form has no MDI parent, so they are taken off.
        /// </summary>
        private void HostControl(Control control)
        {
            if (control is Form form)
            {
                if (form.MdiParent != null)
                    form.MdiParent = null;
                form.TopLevel = false;
                EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
                foreach (Type type in new[] { typeof(Control), typeof(Form) })
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
                    {
                        object key = field.FieldType == typeof(object) ? field.GetValue(null) : null;
                        Delegate handlers = key == null ? null : events[key];
                        foreach (Delegate handler in handlers?.GetInvocationList() ?? new Delegate[0])
                            if (handler.Target != null && handler.Target.GetType().Name == "MdiWindowManager")
                                events.RemoveHandler(key, handler);
                    }
            }
            Controls.Add(control);
        }

        internal void OnDockContainerControlChanged(DockContainerItem item, Control oldControl)
        {
            if (oldControl != null && oldControl.Parent == this)
                Controls.Remove(oldControl);
            if (item.Control != null)
            {
                HostControl(item.Control);
                item.Control.Visible = item == selectedDockItem && item.Visible;
            }
            RecalcLayout();
        }

        /// <summary>Keeps the tab strip's tabs in step with the dock items: one tab per visible item.</summary>
        internal void SyncDockTabs()
        {
            if (layoutType != eLayoutType.DockContainer)
                return;
            TabStrip strip = EnsureDockTabControl();
            syncing = true;
            try
            {
                strip.Tabs.Clear();
                int visible = 0;
                foreach (BaseItem item in Items)
                    if (item is DockContainerItem dock && dock.Visible)
                    {
                        TabItem tab = new TabItem { Text = dock.Text, Name = dock.Name, AttachedItem = dock, AttachedControl = dock.Control };
                        strip.Tabs.Add(tab);
                        if (dock == selectedDockItem)
                            strip.SelectedTab = tab;
                        visible++;
                    }
                strip.Visible = visible > 1;
            }
            finally
            {
                syncing = false;
            }
            RecalcLayout();
        }

        /// <summary>Closes a dock tab: DockTabClosing decides, then the item is removed or hidden and DockTabClosed follows.</summary>
        public void CloseDockTab(DockContainerItem item)
        {
            if (item == null || !Items.Contains(item))
                return;
            DockTabClosingEventArgs e = new DockTabClosingEventArgs(item, false);
            DockTabClosing?.Invoke(this, e);
            if (e.Cancel)
                return;
            if (e.RemoveDockTab)
                Items.Remove(item);
            else
            {
                item.Visible = false;
                if (selectedDockItem == item)
                    Bar_ItemRemoved(item, new ItemRemovedEventArgs(ItemsContainer));
                SyncDockTabs();
            }
            DockTabClosed?.Invoke(this, e);
            bool anyVisible = false;
            foreach (BaseItem other in Items)
                if (other.Visible)
                    anyVisible = true;
            if (!anyVisible)
                CloseBar();
        }

        /// <summary>Closes the bar as its close button would: the owner's BarClosing may cancel; otherwise the bar hides.</summary>
        public void CloseBar()
        {
            BarClosingEventArgs e = new BarClosingEventArgs();
            (Owner as DotNetBarManager)?.OnBarClosing(this, e);
            if (!e.Cancel)
                Hide();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (Parent is FloatingBarForm floating)
                floating.Text = Text;
            Invalidate();
        }

        /// <summary>A floating bar's window shows and hides with it; a bar shown without a place floats.</summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Parent is FloatingBarForm floating)
                floating.Visible = Visible;
            else if (Visible && Parent == null && Owner is DotNetBarManager manager && !(this is ContextMenuBar))
                manager.Float(this);
            (Parent as DockSite)?.SizeToBars();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (layoutType == eLayoutType.DockContainer && GrabHandleStyle == eGrabHandleStyle.Caption)
            {
                Rectangle caption = new Rectangle(0, 0, Width, CaptionHeight);
                e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, caption);
                TextRenderer.DrawText(e.Graphics, Text, Font, caption, SystemColors.ActiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }
    }

    /// <summary>A bar that holds context menus: its items are popped up, not shown.</summary>
    public class ContextMenuBar : Bar
    {
        public ContextMenuBar()
        {
            Visible = false;
        }
    }

    /// <summary>The tool window a floating bar is shown in.</summary>
    internal class FloatingBarForm : Form
    {
        internal FloatingBarForm(Bar bar)
        {
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = bar.Text;
            bar.Dock = DockStyle.Fill;
            Controls.Add(bar);
            FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    bar.CloseBar();
                }
            };
        }
    }

    /// <summary>Lays out the bars docked on a side: one after the other across the side.</summary>
    public class DockSite : Control
    {
        private DocumentDockContainer documentDockContainer;

        public DockSite()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        public DocumentDockContainer DocumentDockContainer
        {
            get { return documentDockContainer; }
            set
            {
                documentDockContainer = value;
                if (value != null)
                    value.Site_ = this;
            }
        }

        public object Owner { get; internal set; }

        /// <summary>The side this site docks bars on, from its Dock.</summary>
        internal eDockSide Side
        {
            get
            {
                switch (Dock)
                {
                    case DockStyle.Left: return eDockSide.Left;
                    case DockStyle.Right: return eDockSide.Right;
                    case DockStyle.Top: return eDockSide.Top;
                    case DockStyle.Bottom: return eDockSide.Bottom;
                    case DockStyle.Fill: return eDockSide.Document;
                    default: return eDockSide.None;
                }
            }
        }

        public DocumentDockUIManager GetDocumentUIManager()
        {
            return new DocumentDockUIManager(this);
        }

        /// <summary>Puts the bar on this site.</summary>
        internal void DockBar(Bar bar)
        {
            // the bar's size across the side, taken before docking stretches it along the site
            bool vertical = Side == eDockSide.Left || Side == eDockSide.Right;
            int extent = vertical ? bar.Width : bar.Height;
            if (extent > 0)
                extents[bar] = extent;
            bar.Parent?.Controls.Remove(bar);
            bar.SetDockSide(Side);
            // left and right sites stack bars downwards; top and bottom sites put them side by side, or one
            // above the other when a bar stretches across the site
            if (Side == eDockSide.Left || Side == eDockSide.Right)
                bar.Dock = DockStyle.Top;
            else if (Side == eDockSide.Top || Side == eDockSide.Bottom)
                bar.Dock = bar.Stretch ? DockStyle.Top : DockStyle.Left;
            else
                bar.Dock = DockStyle.Fill;
            Controls.Add(bar);
            documentDockContainer?.Bars.Add(bar);
            SizeToBars();
        }

        private readonly System.Collections.Generic.Dictionary<Bar, int> extents = new System.Collections.Generic.Dictionary<Bar, int>();

        internal void UndockBar(Bar bar)
        {
            extents.Remove(bar);
            if (bar.Parent == this)
                Controls.Remove(bar);
            documentDockContainer?.Bars.Remove(bar);
            SizeToBars();
        }

        /// <summary>Sizes the site across its side to its largest visible bar (0 when empty).</summary>
        internal void SizeToBars()
        {
            int extent = 0;
            bool vertical = Side == eDockSide.Left || Side == eDockSide.Right;
            foreach (Control c in Controls)
                if (c is Bar bar && bar.Visible)
                {
                    int own = vertical ? bar.Width : bar.Height;
                    if (extents.TryGetValue(bar, out int saved) && (vertical || bar.LayoutType == eLayoutType.DockContainer))
                        own = Math.Max(own, saved);
                    extent = Math.Max(extent, own);
                }
            if (Side == eDockSide.Left || Side == eDockSide.Right)
                Width = extent;
            else if (Side == eDockSide.Top || Side == eDockSide.Bottom)
                Height = extent;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            SizeToBars();
        }
    }

    /// <summary>The bars a dock site holds, in order.</summary>
    public class DocumentDockContainer
    {
        public DocumentDockContainer() { }

        internal DockSite Site_ { get; set; }
        public ArrayList Bars { get; } = new ArrayList();
        public eOrientation Orientation { get; set; } = eOrientation.Horizontal;
    }

    /// <summary>Docks bars on a site.</summary>
    public class DocumentDockUIManager
    {
        private readonly DockSite site;

        public DocumentDockUIManager(DockSite site)
        {
            this.site = site;
        }

        public DockSite Container
        {
            get { return site; }
        }

        public void Dock(Bar bar)
        {
            site.DockBar(bar);
        }

        public void UnDock(Bar bar)
        {
            site.UndockBar(bar);
        }
    }

    /// <summary>The strip that auto-hidden bars collapse into; hovering it shows the bar.</summary>
    public class AutoHidePanel : Control
    {
        public AutoHidePanel() { }

        public bool EnableHoverExpand { get; set; } = true;
        public bool EnableFocusCollapse { get; set; } = true;
        /// <summary>Milliseconds after the mouse leaves before the shown bar hides again.</summary>
        public int AutoHideTimeout { get; set; } = 800;
        /// <summary>Milliseconds of hover before the bar shows.</summary>
        public int AutoShowTimeout { get; set; } = 800;
    }
}
