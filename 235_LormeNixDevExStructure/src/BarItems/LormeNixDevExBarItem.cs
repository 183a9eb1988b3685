/*
 * Base wrapper for DevExpress bar items. The constructor stores the inner BarItem and calls the
 * virtual Initialize, which writes the wrapper into the item's Tag and subscribes to the item's
 * click, double-click, press and hyperlink events. ToLormeNix later reads that Tag to get from any
 * BarItem back to its wrapper, which is how event arguments and links find the wrapper again. The
 * events are forwarded to delegates held in public properties, with DevExpress arguments turned
 * into wrapper arguments. The generic subclass adds a typed InnerItem for derived wrappers such as
 * the button, check and sub items.
 */
using DevExpress.XtraBars;
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure.BarItems
{
      public abstract class LormeNixDevExBarItem<T> : LormeNixDevExBarItem where T : BarItem
      {
            internal LormeNixDevExBarItem(T item) : base(item)
            {
            }

            internal T InnerItem
            {
                  get
                  {
                        // A direct cast; it holds because the only constructor takes a T and
                        // _barItem is set from it.
                        return (T) _barItem;
                  }
            }
      }

      public abstract class LormeNixDevExBarItem
      {
            protected BarItem _barItem;

            /// <summary>
            /// The wrapper's own tag, kept apart from the inner item's Tag because that one holds
            /// the wrapper itself.
            /// </summary>
            object _tag;

            LormeNixDevExItemClickEventHandler _itemClick;
            LormeNixDevExItemClickEventHandler _itemDoubleClick;
            LormeNixDevExItemClickEventHandler _itemPress;
            LormeNixDevExHyperlinkClickEventHandler _hyperlinkClick;

            internal LormeNixDevExBarItem(BarItem item)
            {
                  _barItem = item;
                  // Must follow the assignment, because Initialize and every override read
                  // _barItem.
                  Initialize();
            }

            internal static LormeNixDevExBarItem ToLormeNix(BarItem barItem)
            {
                  // Returns null when the item was not created through a wrapper or its Tag was
                  // later overwritten, because as yields null for any other type.
                  return barItem.Tag as LormeNixDevExBarItem;
            }

            protected virtual void Initialize()
            {
                  // ToLormeNix depends on this Tag entry; code that sets the DevExpress item's Tag
                  // directly breaks the way back to the wrapper.
                  _barItem.Tag = this;
                  _barItem.ItemClick += BarItem_ItemClick;
                  _barItem.ItemDoubleClick += BarItem_ItemDoubleClick;
                  _barItem.ItemPress += BarItem_ItemPress;
                  _barItem.HyperlinkClick += BarItem_HyperlinkClick;
            }

            protected internal LormeNixDevExItemClickEventArgs WrapItemClickEventArgs(ItemClickEventArgs e)
            {
                  // The item comes back as the existing wrapper from its Tag, while the link gets
                  // a new wrapper on every call.
                  return new LormeNixDevExItemClickEventArgs(e.Item.ToLormeNix(), e.Link.ToLormeNix());
            }

            void BarItem_ItemDoubleClick(object sender, ItemClickEventArgs e)
            {
                  if (_itemDoubleClick != null)
                  {
                        // The sender stays the DevExpress object; the wrapped item and link are
                        // handed over in the arguments.
                        _itemDoubleClick(sender, WrapItemClickEventArgs(e));
                  }
            }

            void BarItem_ItemClick(object sender, ItemClickEventArgs e)
            {
                  if (_itemClick != null)
                  {
                        _itemClick(sender, WrapItemClickEventArgs(e));
                  }
            }

            void BarItem_ItemPress(object sender, ItemClickEventArgs e)
            {
                  if (_itemPress != null)
                  {
                        _itemPress(sender, WrapItemClickEventArgs(e));
                  }
            }

            void BarItem_HyperlinkClick(object sender, DevExpress.Utils.HyperlinkClickEventArgs e)
            {
                  if (_hyperlinkClick != null)
                  {
                        _hyperlinkClick(sender, new LormeNixDevExHyperlinkClickEventArgs(e));
                  }
            }

            /// <summary>
            /// These are delegate properties rather than events: = replaces the stored handler, and
            /// null turns forwarding off.
            /// </summary>
            public LormeNixDevExItemClickEventHandler ItemClick
            {
                  get
                  {
                        return _itemClick;
                  }
                  set
                  {
                        _itemClick = value;
                  }
            }

            public LormeNixDevExItemClickEventHandler ItemDoubleClick
            {
                  get
                  {
                        return _itemDoubleClick;
                  }
                  set
                  {
                        _itemDoubleClick = value;
                  }
            }

            public LormeNixDevExItemClickEventHandler ItemPress
            {
                  get
                  {
                        return _itemPress;
                  }
                  set
                  {
                        _itemPress = value;
                  }
            }

            public LormeNixDevExHyperlinkClickEventHandler HyperlinkClick
            {
                  get
                  {
                        return _hyperlinkClick;
                  }
                  set
                  {
                        _hyperlinkClick = value;
                  }
            }

            public LormeNixDevExBarManager Manager
            {
                  get
                  {
                        // Creates a new manager wrapper on each read, so two reads give different
                        // objects around the same BarManager.
                        return _barItem.Manager.ToLormeNix();
                  }
            }

            internal BarItem Item
            {
                  get
                  {
                        return _barItem;
                  }
            }

            public string Caption
            {
                  get
                  {
                        return _barItem.Caption;
                  }
                  set
                  {
                        _barItem.Caption = value;
                  }
            }

            public string Hint
            {
                  get
                  {
                        return _barItem.Hint;
                  }
                  set
                  {
                        _barItem.Hint = value;
                  }
            }

            public System.Drawing.Image Glyph
            {
                  get
                  {
                        return _barItem.Glyph;
                  }
                  set
                  {
                        _barItem.Glyph = value;
                  }
            }

            public LormeNixDevExBarItemAppearances ItemAppearance
            {
                  get
                  {
                        // Each read gives a new appearances wrapper over the item's own appearance
                        // object.
                        return _barItem.ItemAppearance.ToLormeNix();
                  }
            }

            public LormeNixDevExBarItemAppearances ItemInMenuAppearance
            {
                  get
                  {
                        return _barItem.ItemInMenuAppearance.ToLormeNix();
                  }
            }

            /// <summary>
            /// Stored only in this wrapper, because the inner item's Tag already holds the wrapper
            /// link.
            /// </summary>
            public object Tag
            {
                  get
                  {
                        return _tag;
                  }
                  set
                  {
                        _tag = value;
                  }
            }

            public string Name
            {
                  get
                  {
                        return _barItem.Name;
                  }
                  set
                  {
                        _barItem.Name = value;
                  }
            }
      }
}
