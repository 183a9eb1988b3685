/*
 * Wraps a DevExpress BarButtonItem and exposes its drop-down arrow and drop-down button settings
 * as pass-through properties. Each constructor builds a fresh inner item and hands it to the
 * generic base, whose constructor links the wrapper to that item through its Tag. The overloads
 * that take a manager pass its inner BarManager, so the manager wrapper must not be null.
 */
using DevExpress.XtraBars;

namespace LormeNix.DevEx.Structure.BarItems
{
      public class LormeNixDevExBarButtonItem : LormeNixDevExBarItem<BarButtonItem>
      {
            public LormeNixDevExBarButtonItem() : base(new BarButtonItem())
            {
            }

            public LormeNixDevExBarButtonItem(LormeNixDevExBarManager manager, string caption) : base(new BarButtonItem(manager.Manager, caption))
            {
            }

            public LormeNixDevExBarButtonItem(LormeNixDevExBarManager manager, string caption, int imageIndex) : base(new BarButtonItem(manager.Manager, caption, imageIndex))
            {
            }

            public bool AllowDrawArrow
            {
                  get
                  {
                        return InnerItem.AllowDrawArrow;
                  }
                  set
                  {
                        InnerItem.AllowDrawArrow = value;
                  }
            }

            public bool AllowDrawArrowInMenu
            {
                  get
                  {
                        return InnerItem.AllowDrawArrowInMenu;
                  }
                  set
                  {
                        InnerItem.AllowDrawArrowInMenu = value;
                  }
            }

            /// <summary>
            /// Read-only in this wrapper; the value comes straight from the inner item.
            /// </summary>
            public bool CanPressDropDownButton
            {
                  get
                  {
                        return InnerItem.CanPressDropDownButton;
                  }
            }

            public bool DropDownEnabled
            {
                  get
                  {
                        return InnerItem.DropDownEnabled;
                  }
                  set
                  {
                        InnerItem.DropDownEnabled = value;
                  }
            }
      }
}
