/*
 * Wraps a DevExpress BarItemAppearances inside the shared state-appearances base, whose
 * _appearances field holds the wrapped object. The public constructor makes a new appearances
 * object for the owner's inner item, while ToLormeNix wraps one that already exists.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace LormeNix.DevEx.Structure.BarItems
{
      public class LormeNixDevExBarItemAppearances : LormeNixDevExStateAppearances
      {
            public LormeNixDevExBarItemAppearances(LormeNixDevExBarItem owner)
            {
                  _appearances = new BarItemAppearances(owner.Item);
            }

            LormeNixDevExBarItemAppearances(BarItemAppearances appearances)
            {
                  _appearances = appearances;
            }

            internal static LormeNixDevExBarItemAppearances ToLormeNix(BarItemAppearances appearances)
            {
                  return new LormeNixDevExBarItemAppearances(appearances);
            }

            internal BarItemAppearances WrappedBarItemAppearances
            {
                  get
                  {
                        // The cast holds because both constructors put a BarItemAppearances into
                        // _appearances.
                        return (BarItemAppearances)_appearances;
                  }
            }
      }
}
