/*
 * Wraps a DevExpress BarItemLink and exposes its font, bounds and item as read-only values.
 * ToLormeNix builds a new wrapper on every call, so wrappers are not unique per link and comparing
 * them by reference tells nothing. Code that needs to match links compares their Link property.
 */
using System.Drawing;
using DevExpress.XtraBars;

namespace LormeNix.DevEx.Structure.BarItems
{
      public class LormeNixDevExBarItemLink
      {
            BarItemLink _link;

            LormeNixDevExBarItemLink(BarItemLink link)
            {
                  _link = link;
            }

            internal static LormeNixDevExBarItemLink ToLormeNix(BarItemLink toWrap)
            {
                  return new LormeNixDevExBarItemLink(toWrap);
            }

            internal BarItemLink Link
            {
                  get
                  {
                        return _link;
                  }
            }

            public Font Font
            {
                  get
                  {
                        return _link.Font;
                  }
            }

            public Rectangle Bounds
            {
                  get
                  {
                        return _link.Bounds;
                  }
            }

            public LormeNixDevExBarItem Item
            {
                  get
                  {
                        // Returns the item's existing wrapper from its Tag, or null if that item
                        // has none.
                        return _link.Item.ToLormeNix();
                  }
            }
      }
}
