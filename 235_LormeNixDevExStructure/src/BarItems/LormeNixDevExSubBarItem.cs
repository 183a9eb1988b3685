/*
 * Wraps a DevExpress BarSubItem, a bar item that opens a list of links, and also implements
 * ILormeNixDevExBarLinksHolder. The constructors build the inner sub item. Overloads that take
 * items unwrap each one to its inner BarItem, so the array and its entries must be non-null. Link
 * methods unwrap their arguments, call the inner item and wrap returned links afresh, so links are
 * matched through their inner objects and not by wrapper identity.
 */
using System.Linq;
using DevExpress.XtraBars;

namespace LormeNix.DevEx.Structure.BarItems
{
      public class LormeNixDevExSubBarItem : LormeNixDevExBarItem<BarSubItem>, ILormeNixDevExBarLinksHolder
      {
            public LormeNixDevExSubBarItem() : base(new BarSubItem())
            {
            }

            public LormeNixDevExSubBarItem(LormeNixDevExBarManager manager, string caption) : base(new BarSubItem(manager.Manager, caption))
            {
            }

            
            public LormeNixDevExSubBarItem(LormeNixDevExBarManager manager, string caption, LormeNixDevExBarItem[] items) : base(new BarSubItem(manager.Manager, caption, items.Select(item => item.Item).ToArray()))
            {
            }

            public LormeNixDevExSubBarItem(LormeNixDevExBarManager manager, string caption, int imageIndex) : base(new BarSubItem(manager.Manager, caption, imageIndex))
            {
            }

            public LormeNixDevExSubBarItem(LormeNixDevExBarManager manager, string caption, int imageIndex, LormeNixDevExBarItem[] items) : base(new BarSubItem(manager.Manager, caption, imageIndex, items.Select(item => item.Item).ToArray()))
            {
            }

            public bool HideWhenEmpty
            {
                  get
                  {
                        return InnerItem.HideWhenEmpty;
                  }
                  set
                  {
                        InnerItem.HideWhenEmpty = value;
                  }
            }

            /// <summary>
            /// Read-only in this wrapper; it reads the inner item and offers no setter.
            /// </summary>
            public bool Enabled
            {
                  get
                  {
                        return InnerItem.Enabled;
                  }
            }

            public LormeNixDevExBarItemLinkCollection ItemLinks
            {
                  get
                  {
                        // Each read makes a new collection wrapper, but every one of them acts on
                        // the same inner ItemLinks, so changes show in the menu.
                        return InnerItem.ItemLinks.ToLormeNix();
                  }
            }

            public LormeNixDevExBarItemLink AddItem(LormeNixDevExBarItem item)
            {
                  return InnerItem.AddItem(item.Item).ToLormeNix();
            }

            public void AddItems(System.Collections.Generic.IEnumerable<LormeNixDevExBarItem> items)
            {
                  // Unlike the collection's IEnumerable AddRange, this copies the unwrapped items
                  // into an array before the call.
                  InnerItem.AddItems(items.Select(item => item.Item).ToArray());
            }

            public LormeNixDevExBarItemLink InsertItem(LormeNixDevExBarItemLink beforeLink, LormeNixDevExBarItem item)
            {
                  return InnerItem.InsertItem(beforeLink.Link, item.Item).ToLormeNix();
            }

            public void ClearLinks()
            {
                  InnerItem.ClearLinks();
            }

            public void RemoveLink(LormeNixDevExBarItemLink itemLink)
            {
                  // Removes by the inner link, so a link wrapper obtained from a different read
                  // still matches.
                  InnerItem.RemoveLink(itemLink.Link);
            }

            /// <summary>
            /// Pair each call with EndUpdate so that link changes made between the two are applied
            /// together.
            /// </summary>
            public void BeginUpdate()
            {
                  InnerItem.BeginUpdate();
            }

            public void EndUpdate()
            {
                  InnerItem.EndUpdate();
            }
      }
}
