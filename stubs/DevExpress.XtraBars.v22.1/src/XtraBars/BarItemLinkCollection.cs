// Stand-in for DevExpress.XtraBars.BarItemLinkCollection (DevExpress.XtraBars.v22.1): the links of a bar, menu or sub item.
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
    public class BarItemLinkCollection : IEnumerable<BarItemLink>
    {
        private readonly List<BarItemLink> _links = new List<BarItemLink>();

        public BarItemLinkCollection()
        {
        }

        public BarItemLinkCollection(object owner)
        {
            Owner = owner;
        }

        public object Owner { get; }

        public int Count => _links.Count;

        public BarItemLink this[int index] => _links[index];

        public event CollectionChangeEventHandler CollectionChanged;

        private BarItemLink Added(BarItemLink link)
        {
            CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, link));
            return link;
        }

        public BarItemLink Add(BarItem item) => Add(item, false);

        public BarItemLink Add(BarItem item, bool beginGroup) => Add(item, beginGroup, string.Empty);

        public BarItemLink Add(BarItem item, string keyTip) => Add(item, false, keyTip);

        public BarItemLink Add(BarItem item, bool beginGroup, string keyTip) => Add(item, beginGroup, keyTip, string.Empty);

        public BarItemLink Add(BarItem item, string keyTip, string dropDownKeyTip) => Add(item, false, keyTip, dropDownKeyTip);

        public BarItemLink Add(BarItem item, bool beginGroup, string keyTip, string dropDownKeyTip) => Add(item, beginGroup, keyTip, dropDownKeyTip, false);

        public BarItemLink Add(BarItem item, bool beginGroup, string keyTip, string dropDownKeyTip, bool buttonGroup)
        {
            var link = new BarItemLink(item) { BeginGroup = beginGroup, KeyTip = keyTip, DropDownKeyTip = dropDownKeyTip, ActAsButtonGroup = buttonGroup };
            _links.Add(link);
            return Added(link);
        }

        public void AddRange(IEnumerable<BarItem> items)
        {
            foreach (BarItem item in items)
                Add(item);
        }

        public void AddRange(BarItem[] items) => AddRange((IEnumerable<BarItem>)items);

        /// <summary>Makes this collection hold links to the same items as another.</summary>
        public void Assign(BarItemLinkCollection links)
        {
            Clear();
            foreach (BarItemLink link in links)
                Add(link.Item, link.BeginGroup, link.KeyTip, link.DropDownKeyTip, link.ActAsButtonGroup);
        }

        public void Clear()
        {
            _links.Clear();
            CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
        }

        public BarItemLink Insert(BarItemLink beforeLink, BarItem item)
        {
            int index = _links.IndexOf(beforeLink);
            return Insert(index < 0 ? _links.Count : index, item);
        }

        public BarItemLink Insert(int position, BarItem item)
        {
            var link = new BarItemLink(item);
            _links.Insert(Math.Max(0, Math.Min(position, _links.Count)), link);
            return Added(link);
        }

        public void Remove(BarItemLink link)
        {
            if (_links.Remove(link))
                CollectionChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, link));
        }

        public void RemoveAt(int index) => Remove(_links[index]);

        public IEnumerator<BarItemLink> GetEnumerator() => _links.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
