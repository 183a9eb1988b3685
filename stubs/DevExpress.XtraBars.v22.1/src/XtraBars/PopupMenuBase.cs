// Stand-in for DevExpress.XtraBars.PopupMenuBase (DevExpress.XtraBars.v22.1): a menu of links that pops up, owned by a bar manager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.ViewInfo;

namespace DevExpress.XtraBars
{
    public class PopupMenuBase : Component
    {
        private int _updateCount;

        public PopupMenuBase()
        {
        }

        public PopupMenuBase(IContainer container)
        {
            container?.Add(this);
        }

        public PopupMenuBase(BarManager manager)
        {
            Manager = manager;
        }

        public BarManager Manager { get; set; }

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public event EventHandler CloseUp;

        protected void OnCloseUp() => CloseUp?.Invoke(this, EventArgs.Empty);

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);

        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);

        public BarItemLink InsertItem(BarItemLink beforeLink, BarItem item) => ItemLinks.Insert(beforeLink, item);

        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);

        public void ClearLinks() => ItemLinks.Clear();

        public bool IsLockUpdate => _updateCount > 0;

        public void BeginUpdate() => _updateCount++;

        public virtual void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
        }
    }
}
