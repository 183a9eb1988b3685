// Stand-in for DevComponents.DotNetBar.BaseItem, SubItemsCollection and the simple items (DevComponents.DotNetBar2):
// the item model of DotNetBar's bars, ribbons and menus. An item is a component with a name, text, image and sub-items;
// a click raises Click; the control that hosts it draws it.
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
        private string text = "";
        private bool visible = true;
        private bool enabled = true;
        private SubItemsCollection subItems;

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
            text = itemText ?? "";
        }

        public event EventHandler Click;
        public event EventHandler TextChanged;
        public event EventHandler VisibleChanged;
        public event EventHandler EnabledChanged;

        public string Name
        {
            get { return name; }
            set { name = value ?? ""; }
        }

        public virtual string Text
        {
            get { return text; }
            set
            {
                if (text == (value ?? ""))
                    return;
                text = value ?? "";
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
                Refresh();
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

        public object Tag { get; set; }
        public string Tooltip { get; set; } = "";
        public bool BeginGroup { get; set; }
        public bool GlobalItem { get; set; }
        public string Category { get; set; } = "";
        public string Description { get; set; } = "";

        /// <summary>The item whose SubItems hold this one; null at top level.</summary>
        public BaseItem Parent { get; internal set; }

        /// <summary>The control that hosts this item (a Bar, ItemPanel, RibbonControl...), found through the parents.</summary>
        public object ContainerControl
        {
            get
            {
                if (containerControl != null)
                    return containerControl;
                return Parent?.ContainerControl;
            }
            set { containerControl = value; }
        }
        private object containerControl;

        public SubItemsCollection SubItems
        {
            get { return subItems; }
        }

        public bool Displayed
        {
            get { return Visible && (Parent == null || Parent.Displayed) && ContainerControl is Control c && c.Visible; }
        }

        /// <summary>Redraws the hosting control.</summary>
        public virtual void Refresh()
        {
            (ContainerControl as Control)?.Invalidate();
        }

        /// <summary>Raises Click as a user's click would.</summary>
        public virtual void RaiseClick()
        {
            if (Enabled)
                OnClick();
        }

        protected virtual void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnTextChanged()
        {
            TextChanged?.Invoke(this, EventArgs.Empty);
            Refresh();
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(text) ? name : text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (BaseItem item in subItems.ToArray())
                    item.Dispose();
                subItems.Clear();
                Parent?.SubItems.Remove(this);
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>The sub-items of an item (or the items of a container control); keeps each item's Parent.</summary>
    public class SubItemsCollection : CollectionBase
    {
        private readonly BaseItem owner;

        public SubItemsCollection(BaseItem owner)
        {
            this.owner = owner;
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

        public int Add(BaseItem item)
        {
            return List.Add(item);
        }

        public int Add(BaseItem item, int position)
        {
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

        public void Insert(int index, BaseItem item)
        {
            List.Insert(index, item);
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

        protected override void OnInsertComplete(int index, object value)
        {
            if (value is BaseItem item && owner != null)
                item.Parent = owner;
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            if (value is BaseItem item && item.Parent == owner)
                item.Parent = null;
            base.OnRemoveComplete(index, value);
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
        }

        protected override void OnClear()
        {
            foreach (BaseItem item in InnerList)
                if (item.Parent == owner)
                    item.Parent = null;
            base.OnClear();
        }
    }
}
