/*
 * Wraps a DevExpress BarItemLinkCollection so links can be listed and changed in wrapper terms.
 * Each method unwraps its arguments to the inner BarItem or BarItemLink and calls the matching
 * collection method. Any returned link is wrapped in a new LormeNixDevExBarItemLink. Because link
 * wrappers are made fresh each time, Remove, Insert and Assign work through the inner objects and
 * not through wrapper identity. Sub items hand out this type over their own link collection, so
 * changes made here change that menu.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraBars;

namespace LormeNix.DevEx.Structure.BarItems
{
      public class LormeNixDevExBarItemLinkCollection : IEnumerable
      {
            BarItemLinkCollection _collection;

            public LormeNixDevExBarItemLinkCollection()
            {
                  _collection = new BarItemLinkCollection();
            }

            /// <summary>
            /// Passes owner straight to the DevExpress collection, which decides what the owner
            /// means.
            /// </summary>
            public LormeNixDevExBarItemLinkCollection(object owner)
            {
                  _collection = new BarItemLinkCollection(owner);
            }

            /// <summary>
            /// Private: wrapping an existing collection goes through ToLormeNix, which makes a new
            /// wrapper over the same collection on each call.
            /// </summary>
            LormeNixDevExBarItemLinkCollection(BarItemLinkCollection collection)
            {
                  _collection = collection;
            }

            internal static LormeNixDevExBarItemLinkCollection ToLormeNix(BarItemLinkCollection collection)
            {
                  return new LormeNixDevExBarItemLinkCollection(collection);
            }

            internal BarItemLinkCollection Collection
            {
                  get
                  {
                        return _collection;
                  }
            }

            public LormeNixDevExBarItemLink this [int index]
            {
                  get
                  {
                        // Each read builds a new link wrapper, so two reads of the same index are
                        // different objects.
                        return _collection[index].ToLormeNix();
                  }
            }

            public LormeNixDevExBarItemLink Add(LormeNixDevExBarItem item)
            {
                  // Adds the wrapper's inner item; the returned link wrapper is new and the
                  // collection does not keep it.
                  return _collection.Add(item.Item).ToLormeNix();
            }

            public LormeNixDevExBarItemLink Add(LormeNixDevExBarItem item, bool beginGroup)
            {
                  return _collection.Add(item.Item, beginGroup).ToLormeNix();
            }

            public LormeNixDevExBarItemLink Add(LormeNixDevExBarItem item, string keyTip)
            {
                  return _collection.Add(item.Item, keyTip).ToLormeNix();
            }

            public LormeNixDevExBarItemLink Add(LormeNixDevExBarItem item, bool beginGroup, string keyTip)
            {
                  return _collection.Add(item.Item, beginGroup, keyTip).ToLormeNix();
            }

            public LormeNixDevExBarItemLink Add(LormeNixDevExBarItem item, string keyTip, string dropDownKeyTip)
            {
                  return _collection.Add(item.Item, keyTip, dropDownKeyTip).ToLormeNix();
            }

            public LormeNixDevExBarItemLink Add(LormeNixDevExBarItem item, bool beginGroup, string keyTip, string dropDownKeyTip)
            {
                  return _collection.Add(item.Item, beginGroup, keyTip, dropDownKeyTip).ToLormeNix();
            }

            public LormeNixDevExBarItemLink Add(LormeNixDevExBarItem item, bool beginGroup, string keyTip, string dropDownKeyTip, bool buttonGroup)
            {
                  return _collection.Add(item.Item, beginGroup, keyTip, dropDownKeyTip, buttonGroup).ToLormeNix();
            }

            public void AddRange(IEnumerable<LormeNixDevExBarItem> items)
            {
                  // The projection is lazy, so items are unwrapped only as the DevExpress
                  // collection walks the sequence; a null entry throws at that point.
                  _collection.AddRange(items.Select(item => item.Item));
            }

            public void AddRange(params LormeNixDevExBarItem[] items)
            {
                  // Here the unwrapped items are copied into an array first, so the inner call
                  // receives a BarItem[].
                  _collection.AddRange(items.Select(item => item.Item).ToArray());
            }

            public void Assign(LormeNixDevExBarItemLinkCollection links)
            {
                  // Copies from the other wrapper's inner collection; links is dereferenced, so it
                  // cannot be null.
                  _collection.Assign(links.Collection);
            }

            public void Clear()
            {
                  _collection.Clear();
            }

            public LormeNixDevExBarItemLink Insert(LormeNixDevExBarItemLink beforeLink, LormeNixDevExBarItem item)
            {
                  // The position is found by the inner link, so any wrapper made for that link
                  // works.
                  return _collection.Insert(beforeLink.Link, item.Item).ToLormeNix();
            }

            public LormeNixDevExBarItemLink Insert(int position, LormeNixDevExBarItem item)
            {
                  return _collection.Insert(position, item.Item).ToLormeNix();
            }

            public void Remove(LormeNixDevExBarItemLink link)
            {
                  _collection.Remove(link.Link);
            }

            public void RemoveAt(int index)
            {
                  _collection.RemoveAt(index);
            }

            public int Count
            {
                  get
                  {
                        return _collection.Count;
                  }
            }

            /// <summary>
            /// The enumerator is non-generic, so foreach yields object items. Each item is a new
            /// LormeNixDevExBarItemLink, made lazily as the loop advances.
            /// </summary>
            public IEnumerator GetEnumerator()
            {
                  foreach (BarItemLink link in _collection)
                  {
                        yield return link.ToLormeNix();
                  }
            }
      }
}
