// Stand-in for DevComponents.DotNetBar's TabStrip, TabItem, TabsCollection, TabColors and TabColorScheme
// (DevComponents.DotNetBar2): a strip of tabs that paints them, selects one on click (SelectedTabChanging may cancel),
// lets the user drag a tab to another place (TabMoved), and with MdiForm set keeps one tab per MDI child window.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.UI.ContentManager;

namespace DevComponents.DotNetBar
{
    /// <summary>One tab of a TabStrip.</summary>
    [ToolboxItem(false)]
    public class TabItem : Component
    {
        private string text = "";
        private bool visible = true;
        private Icon icon;

        public TabItem() { }

        public string Name { get; set; } = "";
        public object Tag { get; set; }
        public string Tooltip { get; set; } = "";
        public Image Image { get; set; }
        public bool CloseButtonVisible { get; set; } = true;
        public Color PredefinedColor { get; set; } = Color.Empty;

        /// <summary>The control the tab stands for (an MDI child form, a docked control).</summary>
        public Control AttachedControl { get; set; }

        /// <summary>The dock item the tab stands for on a dock bar.</summary>
        internal BaseItem AttachedItem { get; set; }

        /// <summary>The strip that holds the tab.</summary>
        public TabStrip Parent { get; internal set; }

        public string Text
        {
            get { return text; }
            set { text = value ?? ""; Parent?.RecalcLayout(); }
        }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; Parent?.RecalcLayout(); }
        }

        public Icon Icon
        {
            get { return icon; }
            set { icon = value; Parent?.RecalcLayout(); }
        }

        /// <summary>The size tab icons are shown at.</summary>
        public Size IconSize
        {
            get { return new Size(16, 16); }
        }

        /// <summary>Where the tab is shown, in the strip's client coordinates.</summary>
        public Rectangle DisplayRectangle { get; internal set; }

        public bool IsSelected
        {
            get { return Parent != null && Parent.SelectedTab == this; }
        }

        public bool IsMouseOver
        {
            get { return Parent != null && Parent.MouseOverTab == this; }
        }

        public override string ToString()
        {
            return text;
        }
    }

    /// <summary>The tabs of a strip, in display order.</summary>
    public class TabsCollection : CollectionBase
    {
        private readonly TabStrip owner;

        internal TabsCollection(TabStrip owner)
        {
            this.owner = owner;
        }

        public TabItem this[int index]
        {
            get { return (TabItem)List[index]; }
        }

        public TabItem this[string name]
        {
            get
            {
                foreach (TabItem tab in List)
                    if (tab.Name == name)
                        return tab;
                return null;
            }
        }

        public int Add(TabItem tab)
        {
            return List.Add(tab);
        }

        public void Insert(int index, TabItem tab)
        {
            List.Insert(index, tab);
        }

        public void Remove(TabItem tab)
        {
            if (List.Contains(tab))
                List.Remove(tab);
        }

        public bool Contains(TabItem tab)
        {
            return List.Contains(tab);
        }

        public int IndexOf(TabItem tab)
        {
            return List.IndexOf(tab);
        }

        public TabItem[] ToArray()
        {
            TabItem[] tabs = new TabItem[Count];
            List.CopyTo(tabs, 0);
            return tabs;
        }

        /// <summary>Takes the tab out without the selection moving (for reordering).</summary>
        public void _Remove(TabItem tab)
        {
            InnerList.Remove(tab);
        }

        /// <summary>Puts the tab in at the index without the selection moving (for reordering).</summary>
        public void _Insert(int index, TabItem tab)
        {
            InnerList.Insert(Math.Max(0, Math.Min(index, InnerList.Count)), tab);
            tab.Parent = owner;
            owner.RecalcLayout();
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            ((TabItem)value).Parent = owner;
            owner.RecalcLayout();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            TabItem tab = (TabItem)value;
            if (tab.Parent == owner)
                tab.Parent = null;
            owner.OnTabRemoved(tab, index);
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            owner.OnTabRemoved(null, -1);
        }
    }

    /// <summary>The colours one tab is painted with.</summary>
    public class TabColors
    {
        public Color BackColor { get; set; } = SystemColors.Control;
        public Color BackColor2 { get; set; } = Color.Empty;
        public int BackColorGradientAngle { get; set; } = 90;
        public Color BorderColor { get; set; } = SystemColors.ControlDark;
        public Color TextColor { get; set; } = SystemColors.ControlText;
    }

    /// <summary>The tab colours of a tab strip style.</summary>
    public class TabColorScheme
    {
        public TabColorScheme() : this(eTabStripStyle.Flat) { }

        public TabColorScheme(eTabStripStyle style)
        {
            Style = style;
            switch (style)
            {
                case eTabStripStyle.Office2007Document:
                case eTabStripStyle.Office2007Dock:
                    TabItemBackground = Color.FromArgb(221, 234, 249);
                    TabItemSelectedBackground = Color.FromArgb(255, 255, 255);
                    TabItemBorder = Color.FromArgb(141, 178, 227);
                    break;
                case eTabStripStyle.Metro:
                    TabItemBackground = Color.FromArgb(240, 240, 240);
                    TabItemSelectedBackground = Color.FromArgb(43, 87, 154);
                    TabItemSelectedText = Color.White;
                    TabItemBorder = Color.FromArgb(43, 87, 154);
                    break;
                case eTabStripStyle.VS2005:
                case eTabStripStyle.VS2005Dock:
                    TabItemBackground = Color.FromArgb(236, 233, 216);
                    TabItemSelectedBackground = Color.White;
                    TabItemBorder = Color.FromArgb(172, 168, 153);
                    break;
            }
        }

        public eTabStripStyle Style { get; }
        public Color TabItemBackground { get; set; } = SystemColors.Control;
        public Color TabItemSelectedBackground { get; set; } = SystemColors.Window;
        public Color TabItemHotBackground { get; set; } = SystemColors.ControlLight;
        public Color TabItemText { get; set; } = SystemColors.ControlText;
        public Color TabItemSelectedText { get; set; } = SystemColors.ControlText;
        public Color TabItemBorder { get; set; } = SystemColors.ControlDark;
    }

    public delegate void TabStripTabChangedEventHandler(object sender, TabStripTabChangedEventArgs e);

    public class TabStripTabChangedEventArgs : EventArgs
    {
        public TabStripTabChangedEventArgs(TabItem oldTab, TabItem newTab, eEventSource source)
        {
            OldTab = oldTab;
            NewTab = newTab;
            EventSource = source;
        }

        public TabItem OldTab { get; }
        public TabItem NewTab { get; }
        public eEventSource EventSource { get; }
    }

    public class TabStrip : Control
    {
        private readonly TabsCollection tabs;
        private TabItem selectedTab;
        private TabItem mouseOverTab;
        private TabItem dragTab;
        private Form mdiForm;
        private eTabStripStyle style = eTabStripStyle.Flat;
        private TabColorScheme colorScheme = new TabColorScheme();
        private eTabStripAlignment tabAlignment = eTabStripAlignment.Top;
        private const int CloseButtonSize = 12;

        public TabStrip()
        {
            tabs = new TabsCollection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Height = 24;
        }

        public event TabStripTabChangingEventHandler SelectedTabChanging;
        public event TabStripTabChangedEventHandler SelectedTabChanged;
        public event TabStripTabMovedEventHandler TabMoved;
        /// <summary>Raised with the new tab as sender when an MDI child opens and gets its tab.</summary>
        public event EventHandler TabItemOpen;
        /// <summary>Raised with the tab as sender when its MDI child closed and the tab was removed.</summary>
        public event EventHandler TabItemClose;
        /// <summary>Raised for each visible tab while the strip lays them out; a handler may move the tab.</summary>
        public event LayoutManagerLayoutEventHandler BeforeNewBlockLayout;

        public TabsCollection Tabs
        {
            get { return tabs; }
        }

        public bool CanReorderTabs { get; set; } = true;
        public bool CloseButtonVisible { get; set; }
        public bool CloseButtonOnTabsVisible { get; set; }
        public bool MdiAutoHide { get; set; } = true;
        public bool MdiTabbedDocuments { get; set; }
        public bool ShowMdiChildIcon { get; set; } = true;
        public Font SelectedTabFont { get; set; }

        public eTabStripStyle Style
        {
            get { return style; }
            set { style = value; colorScheme = new TabColorScheme(value); Invalidate(); }
        }

        public TabColorScheme ColorScheme
        {
            get { return colorScheme; }
            set { colorScheme = value ?? new TabColorScheme(style); Invalidate(); }
        }

        public eTabStripAlignment TabAlignment
        {
            get { return tabAlignment; }
            set { tabAlignment = value; Invalidate(); }
        }

        internal TabItem MouseOverTab
        {
            get { return mouseOverTab; }
        }

        public TabItem SelectedTab
        {
            get { return selectedTab; }
            set { SelectTab(value, eEventSource.Code); }
        }

        public int SelectedTabIndex
        {
            get { return selectedTab == null ? -1 : tabs.IndexOf(selectedTab); }
            set { SelectedTab = value >= 0 && value < tabs.Count ? tabs[value] : null; }
        }

        /// <summary>Selects the tab unless SelectedTabChanging cancels; an MDI child tab activates its form.</summary>
        private void SelectTab(TabItem tab, eEventSource source)
        {
            if (tab == selectedTab)
                return;
            TabStripTabChangingEventArgs changing = new TabStripTabChangingEventArgs(selectedTab, tab, source);
            SelectedTabChanging?.Invoke(this, changing);
            if (changing.Cancel)
                return;
            TabItem old = selectedTab;
            selectedTab = tab;
            if (tab?.AttachedControl is Form child && mdiForm != null && child.MdiParent == mdiForm && mdiForm.ActiveMdiChild != child)
                child.Activate();
            Invalidate();
            SelectedTabChanged?.Invoke(this, new TabStripTabChangedEventArgs(old, tab, source));
        }

        internal void OnTabRemoved(TabItem tab, int index)
        {
            if (tab == null || tab == selectedTab)
            {
                selectedTab = null;
                if (tabs.Count > 0)
                    SelectTab(tabs[Math.Max(0, Math.Min(index, tabs.Count - 1))], eEventSource.Code);
            }
            if (mouseOverTab == tab)
                mouseOverTab = null;
            RecalcLayout();
        }

        /// <summary>The form whose MDI children get one tab each.</summary>
        public Form MdiForm
        {
            get { return mdiForm; }
            set
            {
                if (mdiForm == value)
                    return;
                if (mdiForm != null)
                    mdiForm.MdiChildActivate -= MdiForm_MdiChildActivate;
                mdiForm = value;
                if (mdiForm != null)
                    mdiForm.MdiChildActivate += MdiForm_MdiChildActivate;
            }
        }

        private TabItem FindTab(Control control)
        {
            foreach (TabItem tab in tabs)
                if (tab.AttachedControl == control)
                    return tab;
            return null;
        }

        private void MdiForm_MdiChildActivate(object sender, EventArgs e)
        {
            if (!MdiTabbedDocuments || mdiForm == null)
                return;
            Form child = mdiForm.ActiveMdiChild;
            if (child == null)
                return;
            TabItem tab = FindTab(child);
            if (tab == null)
            {
                tab = new TabItem { Text = child.Text, Name = child.Name, AttachedControl = child };
                if (ShowMdiChildIcon && child.Icon != null)
                    tab.Icon = new Icon(child.Icon, tab.IconSize);
                tabs.Add(tab);
                child.TextChanged += (s, a) => tab.Text = child.Text;
                child.FormClosed += (s, a) =>
                {
                    tabs.Remove(tab);
                    TabItemClose?.Invoke(tab, EventArgs.Empty);
                };
                TabItemOpen?.Invoke(tab, EventArgs.Empty);
            }
            if (selectedTab != tab)
            {
                selectedTab = tab;
                Invalidate();
            }
            if (MdiAutoHide)
                Visible = tabs.Count > 0;
        }

        /// <summary>The colours of one tab; the selected tab takes the scheme's selected colours.</summary>
        public virtual TabColors GetTabColors(TabItem tab)
        {
            return CreateTabColors(colorScheme, tab);
        }

        protected TabColors CreateTabColors(TabColorScheme scheme, TabItem tab)
        {
            bool selected = tab != null && tab == selectedTab;
            bool hot = tab != null && tab == mouseOverTab;
            return new TabColors
            {
                BackColor = selected ? scheme.TabItemSelectedBackground : (hot ? scheme.TabItemHotBackground : scheme.TabItemBackground),
                BorderColor = scheme.TabItemBorder,
                TextColor = selected ? scheme.TabItemSelectedText : scheme.TabItemText,
            };
        }

        /// <summary>The tab at the point in client coordinates, or null.</summary>
        public TabItem HitTest(int x, int y)
        {
            foreach (TabItem tab in tabs)
                if (tab.Visible && tab.DisplayRectangle.Contains(x, y))
                    return tab;
            return null;
        }

        /// <summary>Places the visible tabs side by side; BeforeNewBlockLayout may move each one.</summary>
        public void RecalcLayout()
        {
            if (IsDisposed)
                return;
            Point position = new Point(2, 0);
            int visibleIndex = 0;
            using (Graphics g = CreateGraphics())
            {
                foreach (TabItem tab in tabs)
                {
                    if (!tab.Visible)
                    {
                        tab.DisplayRectangle = Rectangle.Empty;
                        continue;
                    }
                    Font font = tab == selectedTab && SelectedTabFont != null ? SelectedTabFont : Font;
                    int width = TextRenderer.MeasureText(g, tab.Text, font).Width + 12;
                    if (tab.Icon != null && ShowMdiChildIcon)
                        width += tab.IconSize.Width + 4;
                    if (CloseButtonOnTabsVisible && tab.CloseButtonVisible)
                        width += CloseButtonSize + 4;
                    tab.DisplayRectangle = new Rectangle(position, new Size(width, Height - 2));
                    LayoutManagerLayoutEventArgs args = new LayoutManagerLayoutEventArgs(tab, position, visibleIndex);
                    BeforeNewBlockLayout?.Invoke(this, args);
                    position = args.CurrentPosition;
                    tab.DisplayRectangle = new Rectangle(new Point(position.X, tabAlignment == eTabStripAlignment.Bottom ? 0 : 2), new Size(width, Height - 2));
                    position.X += width + 1;
                    visibleIndex++;
                }
            }
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            RecalcLayout();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            RecalcLayout();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(BackColor);
            foreach (TabItem tab in tabs)
            {
                if (!tab.Visible)
                    continue;
                Rectangle r = tab.DisplayRectangle;
                TabColors colors = GetTabColors(tab) ?? CreateTabColors(colorScheme, tab);
                using (SolidBrush back = new SolidBrush(colors.BackColor))
                    e.Graphics.FillRectangle(back, r);
                using (Pen border = new Pen(colors.BorderColor))
                    e.Graphics.DrawRectangle(border, r.X, r.Y, r.Width - 1, r.Height - 1);
                Rectangle textRect = Rectangle.Inflate(r, -4, 0);
                if (tab.Icon != null && ShowMdiChildIcon)
                {
                    e.Graphics.DrawIcon(tab.Icon, new Rectangle(textRect.X, r.Y + (r.Height - 16) / 2, 16, 16));
                    textRect = new Rectangle(textRect.X + 20, textRect.Y, Math.Max(0, textRect.Width - 20), textRect.Height);
                }
                if (CloseButtonOnTabsVisible && tab.CloseButtonVisible)
                {
                    Rectangle close = CloseButtonBounds(tab);
                    using (Pen pen = new Pen(colors.TextColor))
                    {
                        e.Graphics.DrawLine(pen, close.Left + 2, close.Top + 2, close.Right - 2, close.Bottom - 2);
                        e.Graphics.DrawLine(pen, close.Right - 2, close.Top + 2, close.Left + 2, close.Bottom - 2);
                    }
                    textRect.Width = Math.Max(0, textRect.Width - CloseButtonSize - 4);
                }
                Font font = tab == selectedTab && SelectedTabFont != null ? SelectedTabFont : Font;
                TextRenderer.DrawText(e.Graphics, tab.Text, font, textRect, colors.TextColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        private static Rectangle CloseButtonBounds(TabItem tab)
        {
            Rectangle r = tab.DisplayRectangle;
            return new Rectangle(r.Right - CloseButtonSize - 4, r.Y + (r.Height - CloseButtonSize) / 2, CloseButtonSize, CloseButtonSize);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            TabItem tab = HitTest(e.X, e.Y);
            if (tab == null || e.Button != MouseButtons.Left)
                return;
            if (CloseButtonOnTabsVisible && tab.CloseButtonVisible && CloseButtonBounds(tab).Contains(e.Location))
            {
                if (tab.AttachedControl is Form child)
                    child.Close();
                else
                    tabs.Remove(tab);
                return;
            }
            SelectTab(tab, eEventSource.Mouse);
            dragTab = CanReorderTabs ? tab : null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            TabItem over = HitTest(e.X, e.Y);
            if (over != mouseOverTab)
            {
                mouseOverTab = over;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            mouseOverTab = null;
            Invalidate();
        }

        /// <summary>Dropping a dragged tab on another moves it there; TabMoved may cancel the move.</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            TabItem target = HitTest(e.X, e.Y);
            TabItem dragged = dragTab;
            dragTab = null;
            if (dragged != null && target != null && target != dragged && e.Button == MouseButtons.Left)
            {
                int oldIndex = tabs.IndexOf(dragged);
                int newIndex = tabs.IndexOf(target);
                TabStripTabMovedEventArgs args = new TabStripTabMovedEventArgs(dragged, oldIndex, newIndex);
                TabMoved?.Invoke(this, args);
                if (!args.Cancel && tabs.IndexOf(dragged) == oldIndex)
                {
                    tabs._Remove(dragged);
                    tabs._Insert(newIndex, dragged);
                }
            }
            base.OnMouseUp(e);
        }
    }
}
