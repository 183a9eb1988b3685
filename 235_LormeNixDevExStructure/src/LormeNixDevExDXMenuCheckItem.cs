/*
 * Wraps a DevExpress check menu item and re-raises its clicks through a LormeNix Click event whose
 * sender is the wrapper instead of the vendor item. Every constructor routes the vendor click to
 * InternalCustomClick, while the event accessors only change the stored handler list.
 */
using DevExpress.Utils.Menu;
using System;
using System.Drawing;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExDXMenuCheckItem
    {
        private DevExpress.Utils.Menu.DXMenuCheckItem _wrappedDXMenuCheckItem;
        private EventHandler _click;

        internal DevExpress.Utils.Menu.DXMenuCheckItem WrappedDXMenuCheckItem { get { return _wrappedDXMenuCheckItem; } }

        public LormeNixDevExDXMenuCheckItem()
        {
            _wrappedDXMenuCheckItem = new DXMenuCheckItem();
            _wrappedDXMenuCheckItem.Click += InternalCustomClick;
        }

        internal LormeNixDevExDXMenuCheckItem(DevExpress.Utils.Menu.DXMenuCheckItem item)
        {
            _wrappedDXMenuCheckItem = item;
            _wrappedDXMenuCheckItem.Click += InternalCustomClick;
        }

        public LormeNixDevExDXMenuCheckItem(string caption)
        {
            _wrappedDXMenuCheckItem = new DXMenuCheckItem(caption);
            _wrappedDXMenuCheckItem.Click += InternalCustomClick;
        }

        public LormeNixDevExDXMenuCheckItem(string caption, bool check, Image img, EventHandler handler)
        {
            _click += handler;
            // The vendor constructor receives the relay as its click handler, which is why this
            // constructor does not also subscribe it with +=; a null handler simply leaves the
            // list empty.
            _wrappedDXMenuCheckItem = new DXMenuCheckItem(caption, check, img, InternalCustomClick);
        }

        public event EventHandler Click
        {
            add { _click += value; }
            remove { _click -= value; }
        }

        private void InternalCustomClick(object sender, System.EventArgs e)
        {
            // With no subscribers, a click is ignored.
            if (_click != null)
            {
                _click(this, e);
            }
        }

        public bool Checked { get { return _wrappedDXMenuCheckItem.Checked; } set { _wrappedDXMenuCheckItem.Checked = value; } }
        public object Tag { get { return _wrappedDXMenuCheckItem.Tag; } set { _wrappedDXMenuCheckItem.Tag = value; } }
        public bool BeginGroup { get { return _wrappedDXMenuCheckItem.BeginGroup; } set { _wrappedDXMenuCheckItem.BeginGroup = value; } }
    }


}
