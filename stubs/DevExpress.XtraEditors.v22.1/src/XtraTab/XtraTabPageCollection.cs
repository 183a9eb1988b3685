// Stand-in for DevExpress.XtraTab.XtraTabPageCollection (DevExpress.XtraEditors.v22.1): the pages of a tab control, hidden ones included; the visible ones are the Windows Forms tab pages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl _owner;
        private readonly List<XtraTabPage> _pages = new List<XtraTabPage>();

        internal XtraTabPageCollection(XtraTabControl owner)
        {
            _owner = owner;
        }

        public int Count => _pages.Count;

        public XtraTabPage this[int index] => _pages[index];

        public void Add(XtraTabPage page)
        {
            _pages.Add(page);
            page.Owner = _owner;
            Refresh();
        }

        public XtraTabPage Add(string text)
        {
            var page = new XtraTabPage { Text = text };
            Add(page);
            return page;
        }

        public void Remove(XtraTabPage page)
        {
            _pages.Remove(page);
            page.Owner = null;
            Refresh();
        }

        public void RemoveAt(int index) => Remove(_pages[index]);

        public void Clear()
        {
            foreach (XtraTabPage page in _pages)
                page.Owner = null;
            _pages.Clear();
            Refresh();
        }

        /// <summary>Moves a page to a position among the pages.</summary>
        public void Move(int newPosition, XtraTabPage page)
        {
            _pages.Remove(page);
            _pages.Insert(Math.Max(0, Math.Min(newPosition, _pages.Count)), page);
            Refresh();
        }

        public int IndexOf(XtraTabPage page) => _pages.IndexOf(page);

        internal void UpdateVisibility(XtraTabPage page) => Refresh();

        /// <summary>Shows the visible pages, in order, as the control's tab pages.</summary>
        private void Refresh()
        {
            TabPage selected = _owner.SelectedTab;
            _owner.SuspendLayout();
            _owner.ShownPages.Clear();
            foreach (XtraTabPage page in _pages.Where(p => p.PageVisible))
                _owner.ShownPages.Add(page);
            if (selected != null && _owner.ShownPages.Contains(selected))
                _owner.SelectedTab = selected;
            _owner.ResumeLayout();
        }

        public IEnumerator<XtraTabPage> GetEnumerator() => _pages.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
