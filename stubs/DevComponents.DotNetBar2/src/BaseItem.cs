// Stand-in for DevComponents.DotNetBar.BaseItem and SubItemsCollection (DevComponents.DotNetBar2): the item model of
// DotNetBar's bars, ribbons and menus. An item is a component with a name, text and sub-items; the control that hosts
// it (an ItemControl) lays it out into DisplayRectangle, paints it through Paint and turns mouse input into its events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    [ToolboxItem(false)]
    public class BaseItem : Component
    {
        private string name = "";
        private bool visible = true;
        private bool enabled = true;
        private bool expanded;
        private readonly SubItemsCollection subItems;
        private object containerControl;

        /// <summary>The item's text, read by Paint.</summary>
        protected string m_Text = "";
        /// <summary>Where the hosting control placed the item, in its client coordinates.</summary>
        protected Rectangle m_Rect = Rectangle.Empty;
        /// <summary>Whether the item is shown in its container's current layout.</summary>
        protected bool m_Displayed;

        public BaseItem()
        {
            subItems = new SubItemsCollection(this);
        }

        public BaseItem(string sItemName) : this()
        {
            name = sItemName ?? "";
        }

        public BaseItem(string sItemName, string itemText) : this(sItemName)
        {
            m_Text = itemText ?? "";
        }

        public event EventHandler Click;
        public event EventHandler TextChanged;
        public event EventHandler VisibleChanged;
        public event EventHandler EnabledChanged;
        public event EventHandler ExpandChange;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseClick;

        public string Name
        {
            get { return name; }
            set { name = value ?? ""; }
        }

        public virtual string Text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == (value ?? ""))
                    return;
                m_Text = value ?? "";
                OnTextChanged();
            }
        }

        public virtual bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value)
                    return;
                visible = value;
                VisibleChanged?.Invoke(this, EventArgs.Empty);
                NeedRecalcSize();
            }
        }

        public virtual bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;
                enabled = value;
                EnabledChanged?.Invoke(this, EventArgs.Empty);
                Refresh();
            }
        }

        /// <summary>Whether the item's sub-items are shown (as a popup or an open drop-down).</summary>
        public virtual bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value)
                    return;
                expanded = value;
                if (!value)
                    foreach (BaseItem item in subItems)
                        if (item.Expanded)
                            item.Expanded = false;
                ExpandChange?.Invoke(this, EventArgs.Empty);
                Refresh();
            }
        }

        public object Tag { get; set; }
        public virtual string Tooltip { get; set; } = "";
        public bool BeginGroup { get; set; }
        public bool GlobalItem { get; set; }
        public string Category { get; set; } = "";
        public string Description { get; set; } = "";
        public string KeyTips { get; set; } = "";
        public bool CanCustomize { get; set; } = true;
        public bool ShowSubItems { get; set; } = true;
        public bool AutoExpandOnClick { get; set; }
        public bool AutoCollapseOnClick { get; set; } = true;
        public bool Stretch { get; set; }
        public eItemAlignment ItemAlignment { get; set; } = eItemAlignment.Near;
        public eMenuVisibility MenuVisibility { get; set; } = eMenuVisibility.VisibleAlways;
        public eDotNetBarStyle Style { get; set; } = eDotNetBarStyle.StyleManagerControlled;
        public virtual eOrientation Orientation { get; set; } = eOrientation.Horizontal;

        /// <summary>The item whose SubItems hold this one; null at top level.</summary>
        public BaseItem Parent { get; internal set; }

        /// <summary>The control that hosts this item (a Bar, ItemPanel, RibbonBar...), found through the parents.</summary>
        public object ContainerControl
        {
            get { return containerControl ?? Parent?.ContainerControl; }
            set { containerControl = value; }
        }

        public SubItemsCollection SubItems
        {
            get { return subItems; }
        }

        /// <summary>Whether the hosting control shows the item in its current layout.</summary>
        public virtual bool Displayed
        {
            get { return m_Displayed; }
            set { m_Displayed = value; }
        }

        /// <summary>Where the item is shown, in the hosting control's client coordinates.</summary>
        public virtual Rectangle DisplayRectangle
        {
            get { return m_Rect; }
            set { m_Rect = value; }
        }

        public Rectangle Bounds
        {
            get { return m_Rect; }
        }

        public virtual int Width
        {
            get { return m_Rect.Width; }
            set { m_Rect.Width = value; }
        }

        public virtual int Height
        {
            get { return m_Rect.Height; }
            set { m_Rect.Height = value; }
        }

        public Size Size
        {
            get { return m_Rect.Size; }
            set { m_Rect.Size = value; }
        }

        /// <summary>Redraws the hosting control.</summary>
        public virtual void Refresh()
        {
            (ContainerControl as Control)?.Invalidate();
        }

        /// <summary>While true, changes to the item do not lay its container out again; setting false does it once.</summary>
        public bool SuspendLayout
        {
            get { return suspendLayout; }
            set
            {
                suspendLayout = value;
                if (!value)
                    NeedRecalcSize();
            }
        }
        private bool suspendLayout;

        /// <summary>Asks the hosting control to lay its items out again.</summary>
        protected void NeedRecalcSize()
        {
            if (suspendLayout)
                return;
            Control control = ContainerControl as Control;
            if (control is ItemControl itemControl)
                itemControl.RecalcLayout();
            else
                control?.Invalidate();
        }

        /// <summary>Measures the item (and its sub-items): the size it needs with its current text and font.</summary>
        public virtual void RecalcSize()
        {
            foreach (BaseItem item in subItems)
                if (item.Visible)
                    item.RecalcSize();
            Size text = TextRenderer.MeasureText(string.IsNullOrEmpty(m_Text) ? " " : m_Text, GetFont(out bool _));
            Size needed = new Size(text.Width + 8, text.Height + 6);
            if (subItems.Count > 0 && this is ItemContainer container)
                needed = container.MeasureSubItems();
            m_Rect.Size = needed;
        }

        /// <summary>The font of the hosting control, or the system menu font when there is none.</summary>
        public virtual Font GetFont(out bool systemFont)
        {
            Control control = ContainerControl as Control;
            systemFont = control == null;
            return control?.Font ?? SystemFonts.MenuFont ?? Control.DefaultFont;
        }

        /// <summary>Paints the item's text into its display rectangle.</summary>
        public virtual void Paint(ItemPaintArgs p)
        {
            if (!string.IsNullOrEmpty(m_Text))
            {
                Color color = Enabled ? p.Colors.ItemText : p.Colors.ItemDisabledText;
                TextRenderer.DrawText(p.Graphics, m_Text, p.Font, m_Rect, color,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            }
        }

        /// <summary>Raises Click as a user's click would.</summary>
        public virtual void RaiseClick()
        {
            RaiseClick(eEventSource.Code);
        }

        public virtual void RaiseClick(eEventSource source)
        {
            if (Enabled)
                OnClick();
        }

        protected virtual void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            if (AutoCollapseOnClick && SubItems.Count == 0)
                CollapseAll(this);
        }

        protected virtual void OnTextChanged()
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
            NeedRecalcSize();
        }

        internal void InternalMouseEnter()
        {
            MouseEnter?.Invoke(this, EventArgs.Empty);
        }

        internal void InternalMouseLeave()
        {
            MouseLeave?.Invoke(this, EventArgs.Empty);
        }

        internal void InternalMouseDown(MouseEventArgs e)
        {
            MouseDown?.Invoke(this, e);
        }

        internal void InternalMouseUp(MouseEventArgs e)
        {
            MouseUp?.Invoke(this, e);
            MouseClick?.Invoke(this, e);
        }

        /// <summary>Collapses the item's whole popup chain, from the top-most expanded parent down.</summary>
        public static void CollapseAll(BaseItem objItem)
        {
            BaseItem top = objItem;
            while (top?.Parent != null && top.Parent.Expanded)
                top = top.Parent;
            if (top != null)
                top.Expanded = false;
            if (objItem != null)
                objItem.Expanded = false;
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(m_Text) ? name : m_Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (BaseItem item in subItems.ToArray())
                    item.Dispose();
                subItems.Clear();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The sub-items of an item (or the items of a container control); keeps each item's Parent and tells the owner.</summary>
    public class SubItemsCollection : CollectionBase
    {
        private readonly BaseItem owner;

        public SubItemsCollection(BaseItem owner)
        {
            this.owner = owner;
        }

        /// <summary>Raised with the item as sender after an item was added.</summary>
        internal event EventHandler ItemAdded;
        /// <summary>Raised with the item as sender after an item was removed.</summary>
        internal event ItemControl.ItemRemovedEventHandler ItemRemoved;

        public BaseItem Owner
        {
            get { return owner; }
        }

        public BaseItem this[int index]
        {
            get { return (BaseItem)List[index]; }
            set { List[index] = value; }
        }

        public BaseItem this[string name]
        {
            get
            {
                int i = IndexOf(name);
                return i < 0 ? null : this[i];
            }
        }

        /// <summary>Adds the item; a null item is not added (-1).</summary>
        public int Add(BaseItem item)
        {
            if (item == null)
                return -1;
            return List.Add(item);
        }

        public int Add(BaseItem item, int position)
        {
            if (item == null)
                return -1;
            if (position < 0 || position >= Count)
                return List.Add(item);
            List.Insert(position, item);
            return position;
        }

        public void AddRange(BaseItem[] items)
        {
            foreach (BaseItem item in items)
                Add(item);
        }

        /// <summary>Inserts the item; an index outside the list (the menus' -1 of an empty list) adds it at the end.</summary>
        public void Insert(int index, BaseItem item)
        {
            Add(item, index);
        }

        public void Remove(BaseItem item)
        {
            if (List.Contains(item))
                List.Remove(item);
        }

        public void Remove(string name)
        {
            int i = IndexOf(name);
            if (i >= 0)
                RemoveAt(i);
        }

        public bool Contains(BaseItem item)
        {
            return List.Contains(item);
        }

        public bool Contains(string name)
        {
            return IndexOf(name) >= 0;
        }

        public int IndexOf(BaseItem item)
        {
            return List.IndexOf(item);
        }

        public int IndexOf(string name)
        {
            for (int i = 0; i < Count; i++)
                if (this[i].Name == name)
                    return i;
            return -1;
        }

        public BaseItem[] ToArray()
        {
            BaseItem[] items = new BaseItem[Count];
            List.CopyTo(items, 0);
            return items;
        }

        protected override void OnValidate(object value)
        {
            if (!(value is BaseItem))
                throw new ArgumentException("Only BaseItem objects can be added.", nameof(value));
            base.OnValidate(value);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            BaseItem item = (BaseItem)value;
            if (owner != null)
                item.Parent = owner;
            base.OnInsertComplete(index, value);
            ItemAdded?.Invoke(item, EventArgs.Empty);
            (owner?.ContainerControl as ItemControl)?.RecalcLayout();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            BaseItem item = (BaseItem)value;
            if (item.Parent == owner)
                item.Parent = null;
            base.OnRemoveComplete(index, value);
            ItemRemoved?.Invoke(item, new ItemRemovedEventArgs(owner));
            (owner?.ContainerControl as ItemControl)?.RecalcLayout();
        }

        private BaseItem[] cleared;

        protected override void OnClear()
        {
            cleared = ToArray();
            foreach (BaseItem item in cleared)
                if (item.Parent == owner)
                    item.Parent = null;
            base.OnClear();
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            if (cleared != null)
                foreach (BaseItem item in cleared)
                    ItemRemoved?.Invoke(item, new ItemRemovedEventArgs(owner));
            cleared = null;
            (owner?.ContainerControl as ItemControl)?.RecalcLayout();
        }
    }
}
