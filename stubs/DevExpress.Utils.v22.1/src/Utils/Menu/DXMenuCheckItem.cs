// Stand-in for DevExpress.Utils.Menu.DXMenuCheckItem (DevExpress.Utils.v22.1): a menu item with a check mark that a click toggles.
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
    public class DXMenuCheckItem : DXMenuItem
    {
        public DXMenuCheckItem()
        {
        }

        public DXMenuCheckItem(string caption)
            : base(caption)
        {
        }

        public DXMenuCheckItem(string caption, bool check, Image image, EventHandler checkedChanged)
            : base(caption)
        {
            Checked = check;
            Image = image;
            Click += checkedChanged;
        }

        public bool Checked { get; set; }

        public override void OnClick()
        {
            Checked = !Checked;
            base.OnClick();
        }

        internal override ToolStripItem CreateToolStripItem()
        {
            var item = (ToolStripMenuItem)base.CreateToolStripItem();
            item.Checked = Checked;
            return item;
        }
    }
}
