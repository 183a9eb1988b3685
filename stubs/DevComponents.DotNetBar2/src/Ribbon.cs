// Stand-in for DevComponents.DotNetBar's ribbon (DevComponents.DotNetBar2): RibbonForm, RibbonControl, RibbonStrip (the row
// of quick access items and tabs), RibbonPanel (a tab's page) and RibbonBar (a group of commands on a page). The ribbon
// shows the selected tab's panel below the strip; collapsed, it pops the panel up over the form on demand.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>A form that hosts a RibbonControl.</summary>
    public class RibbonForm : Form
    {
        public RibbonForm() { }

        /// <summary>Whether the caption is drawn with desktop composition (glass); ignored where there is none.</summary>
        public bool EnableGlass { get; set; } = true;
    }

    public delegate void RibbonCustomizeEventHandler(object sender, RibbonCustomizeEventArgs e);
    public delegate void QatCustomizeDialogEventHandler(object sender, QatCustomizeDialogEventArgs e);

    /// <summary>The ribbon's strip: the quick access items, then the tabs.</summary>
    public class RibbonStrip : ItemControl
    {
        private readonly GenericItemContainer quickToolbar;

        public RibbonStrip()
        {
            quickToolbar = new GenericItemContainer { ContainerControl = this };
            Height = 26;
        }

        /// <summary>The quick access toolbar's items.</summary>
        public SubItemsCollection QuickToolbarItems
        {
            get { return quickToolbar.SubItems; }
        }

        internal RibbonControl Ribbon { get; set; }

        /// <summary>Handles a click on the MDI system caption item: the active MDI child is closed.</summary>
        public void MDISysItemClick(object sender, EventArgs e)
        {
            Form form = FindForm();
            Form child = form?.ActiveMdiChild;
            child?.Close();
        }

        internal void OnTabChecked(RibbonTabItem tab)
        {
            Ribbon?.OnTabChecked(tab);
        }

        public override void RecalcLayout()
        {
            if (IsDisposed)
                return;
            Rectangle bounds = ItemsBounds;
            Size qat = ItemLayout.Arrange(QuickToolbarItems, new Point(bounds.X + 2, bounds.Y + 2), eOrientation.Horizontal, 2, 0);
            int x = bounds.X + 2 + (qat.Width > 0 ? qat.Width + 12 : 0);
            ItemLayout.Arrange(Items, new Point(x, bounds.Y + 2), eOrientation.Horizontal, 2, 0);
            // items aligned far go to the right edge
            int right = bounds.Right - 2;
            for (int i = Items.Count - 1; i >= 0; i--)
            {
                BaseItem item = Items[i];
                if (item.Visible && item.ItemAlignment == eItemAlignment.Far)
                {
                    right -= item.Size.Width;
                    item.DisplayRectangle = new Rectangle(new Point(right, item.DisplayRectangle.Y), item.Size);
                    right -= 2;
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ItemPaintArgs p = new ItemPaintArgs(this, e.Graphics, ColorScheme);
            foreach (BaseItem item in QuickToolbarItems)
                if (item.Visible && item.Displayed)
                    item.Paint(p);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            BaseItem qat = ItemLayout.HitTest(QuickToolbarItems, e.Location);
            if (qat != null)
            {
                if (e.Button == MouseButtons.Left && qat.Enabled)
                    qat.RaiseClick(eEventSource.Mouse);
                else if (e.Button == MouseButtons.Right)
                    Ribbon?.ShowCustomizeMenu(qat, PointToScreen(e.Location));
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                BaseItem item = HitTest(e.X, e.Y);
                if (item != null)
                {
                    Ribbon?.ShowCustomizeMenu(item, PointToScreen(e.Location));
                    return;
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            if (HitTest(e.X, e.Y) is RibbonTabItem && Ribbon != null)
                Ribbon.Expanded = !Ribbon.Expanded;
        }
    }

    /// <summary>The page of a ribbon tab: its RibbonBars side by side.</summary>
    public class RibbonPanel : Panel
    {
        public RibbonPanel()
        {
            Visible = false;
        }

        /// <summary>The tab this panel belongs to.</summary>
        public RibbonTabItem RibbonTabItem { get; internal set; }

        public ElementStyle Style { get; } = new ElementStyle();

        /// <summary>Places the panel's ribbon bars from the left, each at its auto-size height.</summary>
        public void LayoutRibbons()
        {
            SuspendLayout();
            int x = Padding.Left;
            List<Control> ordered = new List<Control>();
            foreach (Control c in Controls)
                ordered.Add(c);
            ordered.Sort((a, b) => a.TabIndex.CompareTo(b.TabIndex));
            foreach (Control c in ordered)
            {
                if (!(c is RibbonBar bar) || !bar.Visible)
                    continue;
                bar.RecalcLayout();
                bar.Location = new Point(x, Padding.Top);
                bar.Height = Math.Max(bar.Height, Height - Padding.Vertical);
                x += bar.Width + 2;
            }
            ResumeLayout(true);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                LayoutRibbons();
        }
    }

    /// <summary>A group of commands on a ribbon page, with its title below.</summary>
    public class RibbonBar : ItemControl
    {
        private const int TitleHeight = 16;

        public RibbonBar() { }

        public bool AutoOverflowEnabled { get; set; } = true;
        public ElementStyle TitleStyle { get; } = new ElementStyle();

        protected override Rectangle ItemsBounds
        {
            get
            {
                Rectangle r = ClientRectangle;
                return new Rectangle(r.X, r.Y, r.Width, Math.Max(0, r.Height - TitleHeight));
            }
        }

        /// <summary>Sizes the bar to its items' width (at least its title's) and lays them out.</summary>
        public override void RecalcLayout()
        {
            if (IsDisposed)
                return;
            Size used = ItemLayout.Arrange(Items, new Point(2, 2), LayoutOrientation, 2, 0);
            int titleWidth = TextRenderer.MeasureText(Text ?? "", Font).Width + 8;
            int width = Math.Max(used.Width + 4, titleWidth);
            if (Dock == DockStyle.None || Dock == DockStyle.Left || Dock == DockStyle.Right)
                if (Width != width)
                    Width = width;
            Invalidate();
        }

        public override int GetAutoSizeHeight()
        {
            Size used = ItemLayout.Arrange(Items, new Point(2, 2), LayoutOrientation, 2, 0);
            return used.Height + 4 + TitleHeight;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle title = new Rectangle(0, Height - TitleHeight, Width, TitleHeight);
            TextRenderer.DrawText(e.Graphics, Text, Font, title, SystemColors.GrayText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            using (Pen pen = new Pen(SystemColors.ControlDark))
                e.Graphics.DrawLine(pen, Width - 1, 2, Width - 1, Height - 3);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            RecalcLayout();
        }
    }

    /// <summary>
    /// The ribbon: a RibbonStrip on top and the selected tab's RibbonPanel below. Collapsed (Expanded false) it shows
    /// the strip only, and PopupRibbon shows the selected panel over the form until CloseRibbonMenu.
    /// </summary>
    public class RibbonControl : ContainerControl
    {
        private readonly RibbonStrip ribbonStrip;
        private RibbonTabItem selectedTab;
        private bool expanded = true;
        private bool popupMode;
        private int expandedHeight = 150;
        private string titleText = "";
        private bool qatPositionedBelowRibbon;

        public RibbonControl()
        {
            ribbonStrip = new RibbonStrip { Dock = DockStyle.Top, Ribbon = this };
            Controls.Add(ribbonStrip);
            Height = expandedHeight;
        }

        public event EventHandler ExpandedChanged;
        public event EventHandler SelectedRibbonTabChanged;
        public event EventHandler QatPlacementChanged;
        public event RibbonCustomizeEventHandler BeforeCustomizeMenuPopup;
        public event QatCustomizeDialogEventHandler BeforeQatCustomizeDialog;
        public event RibbonCustomizeEventHandler BeforeAddItemToQuickAccessToolbar;
        public event RibbonCustomizeEventHandler BeforeRemoveItemFromQuickAccessToolbar;
        public event EventHandler AfterAddItemToQuickAccessToolbar;
        public event EventHandler AfterRemoveItemFromQuickAccessToolbar;
        public event EventHandler AfterQatDialogChangesApplied;
        public event EventHandler BeforeRibbonPanelPopup;
        public event EventHandler AfterRibbonPanelPopup;

        public RibbonStrip RibbonStrip
        {
            get { return ribbonStrip; }
        }

        /// <summary>The tabs and the items on the strip.</summary>
        public SubItemsCollection Items
        {
            get { return ribbonStrip.Items; }
        }

        public SubItemsCollection QuickToolbarItems
        {
            get { return ribbonStrip.QuickToolbarItems; }
        }

        /// <summary>Names of the commands the QAT customize menu offers first.</summary>
        public List<string> QatFrequentCommands { get; } = new List<string>();

        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public bool CanCustomize { get; set; } = true;
        public bool CaptionVisible { get; set; }
        public Font CaptionFont { get; set; }
        public Font KeyTipsFont { get; set; }
        public int TabGroupHeight { get; set; } = 14;
        public bool MouseWheelTabScrollEnabled { get; set; } = true;

        public string TitleText
        {
            get { return titleText; }
            set
            {
                titleText = value ?? "";
                Form form = FindForm();
                if (CaptionVisible && form != null && form.Text != titleText)
                    form.Text = titleText;
            }
        }

        public bool QatPositionedBelowRibbon
        {
            get { return qatPositionedBelowRibbon; }
            set
            {
                if (qatPositionedBelowRibbon == value)
                    return;
                qatPositionedBelowRibbon = value;
                QatPlacementChanged?.Invoke(this, EventArgs.Empty);
                RecalcLayout();
            }
        }

        /// <summary>The height of the ribbon with a tab's panel shown.</summary>
        public int ExpandedHeight
        {
            get { return expandedHeight; }
            set
            {
                expandedHeight = value;
                if (expanded)
                    Height = value;
            }
        }

        /// <summary>Whether the selected tab's panel is shown below the strip; collapsed leaves only the strip.</summary>
        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value)
                    return;
                if (popupMode)
                    CloseRibbonMenu();
                expanded = value;
                Height = value ? expandedHeight : GetCollapsedHeight();
                if (selectedTab?.Panel != null)
                    selectedTab.Panel.Visible = value;
                ExpandedChanged?.Invoke(this, EventArgs.Empty);
                RecalcLayout();
            }
        }

        /// <summary>Whether a collapsed ribbon shows its selected panel as a popup.</summary>
        public bool IsPopupMode
        {
            get { return popupMode; }
        }

        public RibbonTabItem SelectedRibbonTabItem
        {
            get { return selectedTab; }
            set
            {
                if (value != null)
                    value.Checked = true;
            }
        }

        /// <summary>The height of the strip alone.</summary>
        public int GetCollapsedHeight()
        {
            return ribbonStrip.Height + Padding.Vertical;
        }

        /// <summary>Creates a tab with its panel; the caller adds both to the ribbon.</summary>
        public RibbonTabItem CreateRibbonTab(string text, string name)
        {
            RibbonPanel panel = new RibbonPanel { Dock = DockStyle.Fill, Name = name ?? "" };
            RibbonTabItem tab = new RibbonTabItem(name ?? "", text ?? "") { Panel = panel };
            SetRibbonPanelStyle(panel);
            return tab;
        }

        /// <summary>Gives a panel the ribbon's look.</summary>
        public void SetRibbonPanelStyle(RibbonPanel panel)
        {
            if (panel == null)
                return;
            panel.Style.Class = "RibbonPanel";
            panel.Style.CornerType = eCornerType.Square;
            panel.Padding = new Padding(3, 0, 3, 3);
            panel.BackColor = SystemColors.ControlLightLight;
        }

        /// <summary>Selects the first visible tab.</summary>
        public void SelectFirstVisibleRibbonTab()
        {
            foreach (BaseItem item in Items)
                if (item is RibbonTabItem tab && tab.Visible)
                {
                    tab.Checked = true;
                    return;
                }
        }

        internal void OnTabChecked(RibbonTabItem tab)
        {
            if (tab.Checked)
            {
                if (selectedTab == tab)
                    return;
                selectedTab = tab;
                if (tab.Panel != null)
                {
                    if (tab.Panel.Parent != this)
                        Controls.Add(tab.Panel);
                    tab.Panel.Visible = expanded;
                    tab.Panel.BringToFront();
                }
                OnSelectedRibbonTabChanged(EventArgs.Empty);
            }
            else if (selectedTab == tab)
            {
                if (tab.Panel != null)
                    tab.Panel.Visible = false;
                selectedTab = null;
                OnSelectedRibbonTabChanged(EventArgs.Empty);
            }
        }

        protected virtual void OnSelectedRibbonTabChanged(EventArgs e)
        {
            SelectedRibbonTabChanged?.Invoke(this, e);
        }

        /// <summary>Shows the collapsed ribbon's selected panel over the form, below the strip.</summary>
        public void PopupRibbon(Control control, eEventSource source)
        {
            if (expanded || selectedTab?.Panel == null)
                return;
            Form form = FindForm();
            if (form == null)
                return;
            BeforeRibbonPanelPopup?.Invoke(this, EventArgs.Empty);
            RibbonPanel panel = selectedTab.Panel;
            if (panel.Parent != form)
            {
                panel.Parent?.Controls.Remove(panel);
                panel.Dock = DockStyle.None;
                form.Controls.Add(panel);
            }
            Point location = form.PointToClient(PointToScreen(new Point(0, ribbonStrip.Bottom)));
            panel.Bounds = new Rectangle(location, new Size(Width, Math.Max(expandedHeight - GetCollapsedHeight(), 60)));
            panel.Visible = true;
            panel.BringToFront();
            popupMode = true;
            OnAfterRibbonPanelPopup(EventArgs.Empty);
        }

        /// <summary>Closes the popped-up panel and puts it back in the ribbon.</summary>
        public void CloseRibbonMenu()
        {
            if (!popupMode)
                return;
            popupMode = false;
            RibbonPanel panel = selectedTab?.Panel;
            if (panel != null)
            {
                panel.Visible = false;
                panel.Parent?.Controls.Remove(panel);
                panel.Dock = DockStyle.Fill;
                Controls.Add(panel);
            }
        }

        protected virtual void OnAfterRibbonPanelPopup(EventArgs e)
        {
            AfterRibbonPanelPopup?.Invoke(this, e);
        }

        /// <summary>Lays out the strip and the selected panel again.</summary>
        public void RecalcLayout()
        {
            ribbonStrip.RecalcLayout();
            selectedTab?.Panel?.LayoutRibbons();
            PerformLayout();
            Invalidate(true);
        }

        /// <summary>
        /// The right-click menu of a strip or QAT item: add to or remove from the quick access toolbar, and the QAT
        /// placement. BeforeCustomizeMenuPopup may change it or cancel it.
        /// </summary>
        internal void ShowCustomizeMenu(BaseItem item, Point screen)
        {
            if (!CanCustomize || !item.CanCustomize)
                return;
            ButtonItem menu = new ButtonItem("syscustomizepopupmenu");
            bool inQat = QuickToolbarItems.Contains(item);
            ButtonItem addRemove = new ButtonItem("sysqataddremove", inQat ? "Remove from Quick Access Toolbar" : "Add to Quick Access Toolbar");
            addRemove.Click += (s, e) =>
            {
                RibbonCustomizeEventArgs args = new RibbonCustomizeEventArgs(item, menu);
                if (inQat)
                {
                    BeforeRemoveItemFromQuickAccessToolbar?.Invoke(this, args);
                    if (args.Cancel)
                        return;
                    QuickToolbarItems.Remove(item);
                    AfterRemoveItemFromQuickAccessToolbar?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    BeforeAddItemToQuickAccessToolbar?.Invoke(this, args);
                    if (args.Cancel)
                        return;
                    AfterAddItemToQuickAccessToolbar?.Invoke(this, EventArgs.Empty);
                }
                RecalcLayout();
            };
            menu.SubItems.Add(addRemove);
            ButtonItem placement = new ButtonItem("sysqatplacement", qatPositionedBelowRibbon ? "Show Quick Access Toolbar Above the Ribbon" : "Show Quick Access Toolbar Below the Ribbon");
            placement.BeginGroup = true;
            placement.Click += (s, e) => QatPositionedBelowRibbon = !QatPositionedBelowRibbon;
            menu.SubItems.Add(placement);
            ButtonItem customize = new ButtonItem("sysqatcustomize", "Customize Quick Access Toolbar...");
            customize.Click += (s, e) => ShowQatCustomizeDialog();
            menu.SubItems.Add(customize);

            RibbonCustomizeEventArgs popupArgs = new RibbonCustomizeEventArgs(item, menu);
            BeforeCustomizeMenuPopup?.Invoke(this, popupArgs);
            if (popupArgs.Cancel)
                return;
            menu.PopupMenu(screen);
        }

        /// <summary>BeforeQatCustomizeDialog decides the dialog (the suite clears it and shows its own); a dialog left is shown.</summary>
        internal void ShowQatCustomizeDialog()
        {
            QatCustomizeDialogEventArgs args = new QatCustomizeDialogEventArgs(null);
            BeforeQatCustomizeDialog?.Invoke(this, args);
            if (args.Cancel || args.Dialog == null)
                return;
            if (args.Dialog.ShowDialog(FindForm()) == DialogResult.OK)
                AfterQatDialogChangesApplied?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (!MouseWheelTabScrollEnabled || selectedTab == null)
                return;
            List<RibbonTabItem> tabs = new List<RibbonTabItem>();
            foreach (BaseItem item in Items)
                if (item is RibbonTabItem tab && tab.Visible)
                    tabs.Add(tab);
            int index = tabs.IndexOf(selectedTab) + (e.Delta > 0 ? -1 : 1);
            if (index >= 0 && index < tabs.Count)
                tabs[index].Checked = true;
        }
    }
}

namespace DevComponents.DotNetBar.Ribbon
{
    /// <summary>Stand-in for DevComponents.DotNetBar.Ribbon.QatToolbar: a quick access toolbar shown as its own bar (below the ribbon).</summary>
    public class QatToolbar : ItemControl
    {
        public QatToolbar() { }
    }
}
