// Stand-in for DevExpress.XtraBars.BarLinksHolder (DevExpress.XtraBars.v22.1): what holds links to bar items: menus and sub items.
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
    public class BarLinksHolder : BarItem
    {
        private int _updateCount;

        public BarItemLinkCollection ItemLinks { get; } = new BarItemLinkCollection();

        public bool IsLockUpdate => _updateCount > 0;

        public BarItemLink AddItem(BarItem item) => ItemLinks.Add(item);

        public void AddItems(BarItem[] items) => ItemLinks.AddRange(items);

        public BarItemLink InsertItem(BarItemLink beforeLink, BarItem item) => ItemLinks.Insert(beforeLink, item);

        public void RemoveLink(BarItemLink link) => ItemLinks.Remove(link);

        public void ClearLinks() => ItemLinks.Clear();

        public void BeginUpdate() => _updateCount++;

        public void EndUpdate()
        {
            if (_updateCount > 0)
                _updateCount--;
        }
    }
}
