/*
 * Wraps a DevExpress BarCheckItem and adds its Checked state and two change notifications to the
 * common bar item wrapper. The base constructor calls Initialize, which this class overrides to
 * subscribe to the inner item's CheckedChanged and BindableCheckedChanged. Those handlers forward
 * to whatever delegates are stored in the public properties, converting the click arguments for
 * CheckedChanged.
 */
using System;
using DevExpress.XtraBars;
using LormeNix.DevEx.Structure.BarItems;
using LormeNix.DevEx.Structure.EventArgs;

namespace LormeNix.DevEx.Structure.BarItems
{
      public class LormeNixDevExBarCheckItem : LormeNixDevExBarItem<BarCheckItem>
      {
            public LormeNixDevExBarCheckItem() : base(new BarCheckItem())
            {
            }

            public LormeNixDevExBarCheckItem(LormeNixDevExBarManager manager) : base(new BarCheckItem(manager.Manager))
            {
            }

            public LormeNixDevExBarCheckItem(LormeNixDevExBarManager manager, bool check) : base(new BarCheckItem(manager.Manager, check))
            {
            }

            public bool Checked
            {
                  get
                  {
                        return InnerItem.Checked;
                  }
                  set
                  {
                        InnerItem.Checked = value;
                  }
            }

            /// <summary>
            /// Runs from the base constructor, before any body of this class's constructors, so it
            /// may use only InnerItem and no fields that those bodies would set.
            /// </summary>
            protected override void Initialize()
            {
                  // Called first so that the Tag link and the shared click events are wired before
                  // the check events.
                  base.Initialize();
                  InnerItem.CheckedChanged += InnerItem_CheckedChanged;
                  InnerItem.BindableCheckedChanged += InnerItem_BindableCheckedChanged;
            }

            void InnerItem_CheckedChanged(object sender, ItemClickEventArgs e)
            {
                  if (_checkedChanged != null)
                  {
                        // The DevExpress sender is passed on unchanged; only the event arguments
                        // are rewrapped.
                        _checkedChanged(sender, WrapItemClickEventArgs(e));
                  }
            }

            void InnerItem_BindableCheckedChanged(object sender, System.EventArgs e)
            {
                  if (_bindableCheckedChanged != null)
                  {
                        // Forwarded as is, because these arguments carry no DevExpress item that
                        // needs wrapping.
                        _bindableCheckedChanged(sender, e);
                  }
            }

            EventHandler _bindableCheckedChanged;

            public EventHandler BindableCheckedChanged
            {
                  get
                  {
                        return _bindableCheckedChanged;
                  }
                  set
                  {
                        _bindableCheckedChanged = value;
                  }
            }

            LormeNixDevExItemClickEventHandler _checkedChanged;

            /// <summary>
            /// This is a plain delegate property, not an event. Assigning with = replaces any
            /// handler already stored, while += through the property combines the handlers.
            /// </summary>
            public LormeNixDevExItemClickEventHandler CheckedChanged
            {
                  get
                  {
                        return _checkedChanged;
                  }
                  set
                  {
                        _checkedChanged = value;
                  }
            }
      }
}
