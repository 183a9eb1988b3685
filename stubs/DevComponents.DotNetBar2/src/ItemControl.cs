// Stand-in for DevComponents.DotNetBar.ItemControl and its item layout (DevComponents.DotNetBar2): the Windows Forms
// control that hosts a row or column of items, lays them out, paints them, shows their tooltips and turns mouse input
// into their events. ItemPanel, MenuPanel, RibbonBar, RibbonStrip and Bar build on it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>The root item whose sub-items are a control's Items.</summary>
    [ToolboxItem(false)]
    public class GenericItemContainer : ItemContainer
    {
        public GenericItemContainer() { }
    }

    /// <summary>Lays a collection of items out in a row or a column.</summary>
    internal static class ItemLayout
    {
        /// <summary>
        /// Places the visible items one after the other from origin (in a row or a column); with wrapExtent
        /// above 0 a row (column) wraps there. Containers place their own sub-items. Returns the size used.
        /// </summary>
        internal static Size Arrange(SubItemsCollection items, Point origin, eOrientation orientation, int spacing, int wrapExtent, bool measure = true)
        {
            int x = origin.X, y = origin.Y, lineSize = 0, width = 0, height = 0;
            foreach (BaseItem item in items)
            {
                if (item == null)
                    continue;
                if (!item.Visible)
                {
                    item.Displayed = false;
                    continue;
                }
                if (measure)
                    item.RecalcSize();
                Size size = item.Size;
                if (orientation == eOrientation.Horizontal)
                {
                    if (wrapExtent > 0 && x > origin.X && x - origin.X + size.Width > wrapExtent)
                    {
                        x = origin.X;
                        y += lineSize + spacing;
                        lineSize = 0;
                    }
                    if (item.BeginGroup && x > origin.X)
                        x += 6;
                    item.DisplayRectangle = new Rectangle(new Point(x, y), size);
                    x += size.Width + spacing;
                    lineSize = Math.Max(lineSize, size.Height);
                }
                else
                {
                    if (wrapExtent > 0 && y > origin.Y && y - origin.Y + size.Height > wrapExtent)
                    {
                        y = origin.Y;
                        x += lineSize + spacing;
                        lineSize = 0;
                    }
                    if (item.BeginGroup && y > origin.Y)
                        y += 4;
                    item.DisplayRectangle = new Rectangle(new Point(x, y), size);
                    y += size.Height + spacing;
                    lineSize = Math.Max(lineSize, size.Width);
                }
                item.Displayed = true;
                if (item is ItemContainer container && container.SubItems.Count > 0)
                    container.ArrangeSubItems();
                width = Math.Max(width, item.DisplayRectangle.Right - origin.X);
                height = Math.Max(height, item.DisplayRectangle.Bottom - origin.Y);
            }
            return new Size(width, height);
        }

        /// <summary>The deepest visible item at the point, looking into containers.</summary>
        internal static BaseItem HitTest(SubItemsCollection items, Point p)
        {
            foreach (BaseItem item in items)
            {
                if (item == null || !item.Visible || !item.Displayed || !item.DisplayRectangle.Contains(p))
                    continue;
                if (item is ItemContainer container)
                    return HitTest(container.SubItems, p) ?? item;
                return item;
            }
            return null;
        }
    }

    /// <summary>A control hosting items.</summary>
    [ToolboxItem(false)]
    public class ItemControl : ScrollableControl
    {
        public delegate void ItemRemovedEventHandler(object sender, ItemRemovedEventArgs e);

        private readonly GenericItemContainer itemContainer;
        private readonly ToolTip toolTip = new ToolTip();
        private BaseItem hotItem;
        private eOrientation layoutOrientation = eOrientation.Horizontal;
        private bool multiLine;
        private int updateCount;

        public ItemControl()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            itemContainer = new GenericItemContainer { ContainerControl = this };
            itemContainer.SubItems.ItemAdded += (s, e) => OnItemAdded(s, e);
            itemContainer.SubItems.ItemRemoved += (s, e) => OnItemRemoved(s, e);
        }

        /// <summary>Raised with the item as sender after an item joined Items.</summary>
        public event EventHandler ItemAdded;
        /// <summary>Raised with the item as sender after an item left Items.</summary>
        public event ItemRemovedEventHandler ItemRemoved;
        public event EventHandler ItemClick;

        public SubItemsCollection Items
        {
            get { return itemContainer.SubItems; }
        }

        /// <summary>The root item that holds Items.</summary>
        public GenericItemContainer ItemsContainer
        {
            get { return itemContainer; }
        }

        public eOrientation LayoutOrientation
        {
            get { return layoutOrientation; }
            set { layoutOrientation = value; itemContainer.LayoutOrientation = value; RecalcLayout(); }
        }

        public bool MultiLine
        {
            get { return multiLine; }
            set { multiLine = value; itemContainer.MultiLine = value; RecalcLayout(); }
        }

        public int ItemSpacing { get; set; }
        public bool ShowToolTips { get; set; } = true;
        public bool FadeEffect { get; set; }
        public bool ContainerControlProcessDialogKey { get; set; }
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public ElementStyle BackgroundStyle { get; } = new ElementStyle();
        public ColorScheme ColorScheme { get; set; } = new ColorScheme();

        /// <summary>The item under the mouse.</summary>
        public BaseItem HotSubItem
        {
            get { return hotItem; }
            set
            {
                if (hotItem == value)
                    return;
                BaseItem old = hotItem;
                hotItem = value;
                old?.InternalMouseLeave();
                hotItem?.InternalMouseEnter();
                Invalidate();
            }
        }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0)
                updateCount--;
            if (updateCount == 0)
                RecalcLayout();
        }

        /// <summary>The client area the items are laid out in.</summary>
        protected virtual Rectangle ItemsBounds
        {
            get { return ClientRectangle; }
        }

        /// <summary>Lays the items out again and repaints.</summary>
        public virtual void RecalcLayout()
        {
            if (updateCount > 0 || IsDisposed)
                return;
            Rectangle bounds = ItemsBounds;
            Point origin = new Point(bounds.X + 2 + AutoScrollPosition.X, bounds.Y + 2 + AutoScrollPosition.Y);
            int wrap = multiLine ? (layoutOrientation == eOrientation.Horizontal ? bounds.Width - 4 : bounds.Height - 4) : 0;
            Size used = ItemLayout.Arrange(Items, origin, layoutOrientation, ItemSpacing, wrap);
            if (AutoScroll)
                AutoScrollMinSize = new Size(used.Width + 4, used.Height + 4);
            Invalidate();
        }

        /// <summary>Measures the items: the size the control needs to show them all.</summary>
        public virtual void RecalcSize()
        {
            RecalcLayout();
        }

        /// <summary>The height that shows all items (plus any caption).</summary>
        public virtual int GetAutoSizeHeight()
        {
            Rectangle bounds = ItemsBounds;
            Size used = ItemLayout.Arrange(Items, new Point(bounds.X + 2, bounds.Y + 2), layoutOrientation, ItemSpacing, 0);
            return used.Height + 4 + (Height - bounds.Height);
        }

        /// <summary>The item at the point in client coordinates, or null.</summary>
        public BaseItem HitTest(int x, int y)
        {
            return ItemLayout.HitTest(Items, new Point(x, y));
        }

        protected virtual void OnItemAdded(object item, EventArgs e)
        {
            ItemAdded?.Invoke(item, e);
        }

        protected virtual void OnItemRemoved(object item, ItemRemovedEventArgs e)
        {
            if (hotItem == item)
                hotItem = null;
            ItemRemoved?.Invoke(item, e);
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            RecalcLayout();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            RecalcLayout();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Color back = BackgroundStyle.BackColor.IsEmpty ? BackColor : BackgroundStyle.BackColor;
            using (SolidBrush brush = new SolidBrush(back))
                e.Graphics.FillRectangle(brush, ClientRectangle);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ItemPaintArgs p = new ItemPaintArgs(this, e.Graphics, ColorScheme);
            if (!BackgroundStyle.TextColor.IsEmpty)
                p.Colors.ItemText = BackgroundStyle.TextColor;
            PaintItems(p, Items);
        }

        private void PaintItems(ItemPaintArgs p, SubItemsCollection items)
        {
            foreach (BaseItem item in items)
            {
                if (item == null || !item.Visible || !item.Displayed)
                    continue;
                if (item == hotItem && item.Enabled && !(item is ItemContainer))
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(60, p.Colors.ItemHotBackground)))
                        p.Graphics.FillRectangle(brush, item.DisplayRectangle);
                if (item.BeginGroup)
                    using (Pen pen = new Pen(p.Colors.ItemSeparator))
                    {
                        Rectangle r = item.DisplayRectangle;
                        if (LayoutOrientation == eOrientation.Horizontal)
                            p.Graphics.DrawLine(pen, r.X - 3, r.Y + 2, r.X - 3, r.Bottom - 2);
                        else
                            p.Graphics.DrawLine(pen, r.X + 2, r.Y - 2, r.Right - 2, r.Y - 2);
                    }
                item.Paint(p);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            BaseItem item = HitTest(e.X, e.Y);
            if (item != hotItem)
            {
                HotSubItem = item;
                string tip = item == null ? null : (string.IsNullOrEmpty(item.Tooltip) && item is ButtonItem b && b.Image != null ? item.Text : item.Tooltip);
                toolTip.SetToolTip(this, ShowToolTips ? tip : null);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            HotSubItem = null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            HitTest(e.X, e.Y)?.InternalMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            BaseItem item = HitTest(e.X, e.Y);
            if (item == null)
                return;
            item.InternalMouseUp(e);
            if (e.Button == MouseButtons.Left && item.Enabled)
            {
                item.RaiseClick(eEventSource.Mouse);
                ItemClick?.Invoke(item, EventArgs.Empty);
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (ContainerControlProcessDialogKey && Focused && (keyData == Keys.Enter) && hotItem != null)
            {
                hotItem.RaiseClick(eEventSource.Keyboard);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A panel of items (a tool palette, a backstage list).</summary>
    public class ItemPanel : ItemControl
    {
        public ItemPanel() { }
    }

    /// <summary>The panel an open popup menu shows its items in.</summary>
    [ToolboxItem(false)]
    public class MenuPanel : ItemControl
    {
        private readonly PopupItem parentItem;
        private readonly List<BaseItem> shown = new List<BaseItem>();

        public MenuPanel() { LayoutOrientation = eOrientation.Vertical; }

        internal MenuPanel(PopupItem parent) : this()
        {
            parentItem = parent;
            BackColor = SystemColors.Menu;
            // the popup's items stay the parent's sub-items; they are shown here
            foreach (BaseItem item in parent.SubItems)
            {
                shown.Add(item);
                item.ContainerControl = this;
            }
            Size = MeasureMenu();
        }

        /// <summary>The item whose sub-items the panel shows.</summary>
        public PopupItem ParentItem
        {
            get { return parentItem; }
        }

        private Size MeasureMenu()
        {
            int width = 120, y = 2;
            foreach (BaseItem item in shown)
            {
                if (!item.Visible)
                    continue;
                item.RecalcSize();
                width = Math.Max(width, item.Size.Width + 24);
                y += item.Size.Height + (item.BeginGroup ? 4 : 0);
            }
            return new Size(width, y + 2);
        }

        public override void RecalcLayout()
        {
            if (parentItem == null)
            {
                base.RecalcLayout();
                return;
            }
            int y = 2;
            foreach (BaseItem item in shown)
            {
                if (!item.Visible)
                {
                    item.Displayed = false;
                    continue;
                }
                if (item.BeginGroup && y > 2)
                    y += 4;
                item.DisplayRectangle = new Rectangle(2, y, Math.Max(0, Width - 4), item.Size.Height);
                item.Displayed = true;
                y += item.Size.Height;
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (parentItem == null)
            {
                base.OnPaint(e);
                return;
            }
            ItemPaintArgs p = new ItemPaintArgs(this, e.Graphics, ColorScheme);
            foreach (BaseItem item in shown)
            {
                if (!item.Visible || !item.Displayed)
                    continue;
                if (item == HotSubItem && item.Enabled)
                    using (SolidBrush brush = new SolidBrush(Color.FromArgb(60, p.Colors.ItemHotBackground)))
                        e.Graphics.FillRectangle(brush, item.DisplayRectangle);
                item.Paint(p);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (parentItem == null)
            {
                base.OnMouseMove(e);
                return;
            }
            HotSubItem = shown.Find(i => i.Visible && i.Displayed && i.DisplayRectangle.Contains(e.Location));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (parentItem == null)
            {
                base.OnMouseUp(e);
                return;
            }
            BaseItem item = shown.Find(i => i.Visible && i.Displayed && i.DisplayRectangle.Contains(e.Location));
            if (item != null && item.Enabled && e.Button == MouseButtons.Left)
            {
                item.RaiseClick(eEventSource.Mouse);
                if (item.SubItems.Count == 0)
                    parentItem.ClosePopup();
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (parentItem != null && keyData == Keys.Enter && HotSubItem != null)
            {
                BaseItem item = HotSubItem;
                parentItem.ClosePopup();
                item.RaiseClick(eEventSource.Keyboard);
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                foreach (BaseItem item in shown)
                    if (item.ContainerControl == this)
                        item.ContainerControl = null;
            base.Dispose(disposing);
        }
    }
}
