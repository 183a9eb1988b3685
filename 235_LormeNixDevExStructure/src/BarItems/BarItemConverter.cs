/*
 * Lets the wrapper classes write toWrap.ToLormeNix() on DevExpress bar objects. Each method only
 * forwards to the static ToLormeNix of the matching wrapper type, and that method decides whether
 * a new wrapper is made.
 */
using DevExpress.XtraBars;

namespace LormeNix.DevEx.Structure.BarItems
{
      /// <summary>
      /// Extension shorthands so DevExpress objects can be wrapped with a fluent ToLormeNix call.
      /// </summary>
      static class BarItemConverter
      {
            internal static LormeNixDevExBarItemLink ToLormeNix(this BarItemLink toWrap)
            {
                  return LormeNixDevExBarItemLink.ToLormeNix(toWrap);
            }

            internal static LormeNixDevExBarItemLinkCollection ToLormeNix(this BarItemLinkCollection toWrap)
            {
                  return LormeNixDevExBarItemLinkCollection.ToLormeNix(toWrap);
            }

            internal static LormeNixDevExBarItemAppearances ToLormeNix(this BarItemAppearances toWrap)
            {
                  return LormeNixDevExBarItemAppearances.ToLormeNix(toWrap);
            }

            internal static LormeNixDevExBarManager ToLormeNix(this BarManager toWrap)
            {
                  return LormeNixDevExBarManager.ToLormeNix(toWrap);
            }

            /// <summary>
            /// Unlike the other methods here, this one builds no wrapper: it returns the one the
            /// item's Tag points to, or null.
            /// </summary>
            internal static LormeNixDevExBarItem ToLormeNix(this BarItem toWrap)
            {
                  return LormeNixDevExBarItem.ToLormeNix(toWrap);
            }
      }
}
