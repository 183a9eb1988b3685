// Stand-in for DevComponents.DotNetBar's SuperTabControl, SuperTabStrip, SuperTabControlPanel and SuperTabControlBox
// (DevComponents.DotNetBar2): the tab control the ribbon's backstage is built on. The strip lists the SuperTabItems on
// the left; selecting one shows its AttachedControl (a SuperTabControlPanel) in the rest of the control.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>Spacing around each tab of a SuperTabControl.</summary>
    public class SuperTabItemPadding
    {
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }

    /// <summary>The system box of a SuperTabControl: its menu and close buttons.</summary>
    public class SuperTabControlBox : BaseItem
    {
        public SuperTabControlBox()
        {
            MenuBox = new BaseItem("sysmenubox");
            CloseBox = new BaseItem("sysclosebox");
        }

        public BaseItem MenuBox { get; }
        public BaseItem CloseBox { get; }
    }

    /// <summary>The strip of a SuperTabControl: its tabs in a column.</summary>
    [ToolboxItem(false)]
    public class SuperTabStrip : ItemControl
    {
        public SuperTabStrip()
        {
            LayoutOrientation = eOrientation.Vertical;
            Dock = DockStyle.Left;
            Width = 132;
        }

        public SuperTabControl Owner { get; internal set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            BaseItem selected = Owner?.SelectedTab;
            if (selected != null && selected.Displayed)
                using (Pen pen = new Pen(SystemColors.Highlight, 2))
                    e.Graphics.DrawRectangle(pen, Rectangle.Inflate(selected.DisplayRectangle, -1, -1));
        }
    }

    /// <summary>The page a SuperTabItem shows.</summary>
    public class SuperTabControlPanel : Panel
    {
        public SuperTabControlPanel() { }

        /// <summary>The tab this panel belongs to.</summary>
        public SuperTabItem TabItem { get; set; }

        public eStyleBackgroundImage BackgroundImagePosition { get; set; } = eStyleBackgroundImage.Stretch;

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (BackgroundImage != null && BackgroundImagePosition == eStyleBackgroundImage.Center)
            {
                e.Graphics.Clear(BackColor);
                Size size = BackgroundImage.Size;
                e.Graphics.DrawImage(BackgroundImage, new Rectangle((Width - size.Width) / 2, (Height - size.Height) / 2, size.Width, size.Height));
                return;
            }
            base.OnPaintBackground(e);
        }
    }

    public class SuperTabControl : Control, ISupportInitialize
    {
        private readonly SuperTabStrip tabStrip;
        private SuperTabItem selectedTab;
        private Font tabFont;
        private eTabStripAlignment tabAlignment = eTabStripAlignment.Left;

        public SuperTabControl()
        {
            tabStrip = new SuperTabStrip { Owner = this };
            tabStrip.ItemAdded += (s, e) =>
            {
                if (selectedTab == null && s is SuperTabItem tab && tab.Visible)
                    SelectedTab = tab;
            };
            tabStrip.ItemRemoved += (s, e) =>
            {
                if (s == selectedTab)
                {
                    selectedTab = null;
                    SelectedTabIndex = 0;
                }
            };
            Controls.Add(tabStrip);
            ControlBox = new SuperTabControlBox();
        }

        public event EventHandler SelectedTabChanged;

        public SubItemsCollection Tabs
        {
            get { return tabStrip.Items; }
        }

        public SuperTabStrip TabStrip
        {
            get { return tabStrip; }
        }

        public SuperTabControlBox ControlBox { get; }
        public SuperTabItemPadding ItemPadding { get; } = new SuperTabItemPadding();
        public bool ReorderTabsEnabled { get; set; } = true;
        public Font SelectedTabFont { get; set; }
        public int TabHorizontalSpacing { get; set; }
        public int TabVerticalSpacing { get; set; }
        public eSuperTabStyle TabStyle { get; set; } = eSuperTabStyle.Office2007;

        public Font TabFont
        {
            get { return tabFont ?? Font; }
            set { tabFont = value; tabStrip.Font = value ?? Font; }
        }

        /// <summary>Where the tabs are: Left/Right as a column, Top/Bottom as a row.</summary>
        public eTabStripAlignment TabAlignment
        {
            get { return tabAlignment; }
            set
            {
                tabAlignment = value;
                switch (value)
                {
                    case eTabStripAlignment.Top: tabStrip.Dock = DockStyle.Left; break;
                    case eTabStripAlignment.Bottom: tabStrip.Dock = DockStyle.Left; break;
                    case eTabStripAlignment.Right: tabStrip.Dock = DockStyle.Right; break;
                    default: tabStrip.Dock = DockStyle.Left; break;
                }
            }
        }

        public SuperTabItem SelectedTab
        {
            get { return selectedTab; }
            set
            {
                if (selectedTab == value)
                    return;
                selectedTab = value;
                foreach (Control control in Controls)
                    if (control is SuperTabControlPanel panel)
                        panel.Visible = value != null && (panel == value.AttachedControl || panel.TabItem == value);
                SelectedPanel?.BringToFront();
                tabStrip.Invalidate();
                SelectedTabChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int SelectedTabIndex
        {
            get { return selectedTab == null ? -1 : Tabs.IndexOf(selectedTab); }
            set
            {
                SuperTabItem tab = null;
                for (int i = Math.Max(0, value); i < Tabs.Count && tab == null; i++)
                    if (Tabs[i] is SuperTabItem candidate && candidate.Visible)
                        tab = candidate;
                SelectedTab = tab;
            }
        }

        /// <summary>The panel of the selected tab.</summary>
        public SuperTabControlPanel SelectedPanel
        {
            get
            {
                if (selectedTab?.AttachedControl is SuperTabControlPanel attached)
                    return attached;
                foreach (Control control in Controls)
                    if (control is SuperTabControlPanel panel && panel.TabItem == selectedTab && selectedTab != null)
                        return panel;
                return null;
            }
        }

        void ISupportInitialize.BeginInit()
        {
            SuspendLayout();
            tabStrip.BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            tabStrip.EndUpdate();
            ResumeLayout(false);
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is SuperTabControlPanel panel)
            {
                panel.Visible = selectedTab != null && (panel == selectedTab.AttachedControl || panel.TabItem == selectedTab);
                panel.BringToFront();
            }
        }
    }
}
