// Stand-in for DevExpress.Utils.Menu.DXMenuItem (DevExpress.Utils.v22.1): a menu item: caption, image, click and group start.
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
    public class DXMenuItem
    {
        public DXMenuItem()
            : this(string.Empty)
        {
        }

        public DXMenuItem(string caption)
        {
            Caption = caption;
        }

        public DXMenuItem(string caption, EventHandler click)
            : this(caption)
        {
            Click += click;
        }

        public string Caption { get; set; }

        public Image Image { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        public bool BeginGroup { get; set; }

        public object Tag { get; set; }

        public event EventHandler Click;

        /// <summary>Raises Click, as choosing the item does.</summary>
        public virtual void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The Windows Forms item this item is shown as.</summary>
        internal virtual ToolStripItem CreateToolStripItem()
        {
            var item = new ToolStripMenuItem(Caption, Image, (s, e) => OnClick()) { Enabled = Enabled, Visible = Visible, Tag = this };
            return item;
        }
    }
}
