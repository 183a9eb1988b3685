// Stand-in for DevExpress.Utils.Menu.DXSubMenuItem (DevExpress.Utils.v22.1): a menu item that opens a menu of its own items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Menu
{
    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem()
        {
        }

        public DXSubMenuItem(string caption)
            : base(caption)
        {
        }

        public DXMenuItemCollection Items { get; } = new DXMenuItemCollection();

        public event EventHandler BeforePopup;

        /// <summary>Raises BeforePopup, as opening the menu does.</summary>
        protected void OnBeforePopup()
        {
            BeforePopup?.Invoke(this, EventArgs.Empty);
        }

        internal override ToolStripItem CreateToolStripItem()
        {
            var item = (ToolStripMenuItem)base.CreateToolStripItem();
            item.DropDownItems.AddRange(CreateToolStripItems().ToArray());
            return item;
        }

        /// <summary>The Windows Forms items the menu's items are shown as, with separators before groups.</summary>
        internal List<ToolStripItem> CreateToolStripItems()
        {
            var items = new List<ToolStripItem>();
            foreach (DXMenuItem child in Items)
            {
                if (child.BeginGroup && items.Count > 0)
                    items.Add(new ToolStripSeparator());
                items.Add(child.CreateToolStripItem());
            }
            return items;
        }
    }
}
