// Stand-in for DevExpress.XtraBars.BarItem (DevExpress.XtraBars.v22.1): a command of bars and menus: its caption, hint, glyph and clicks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.ViewInfo;

namespace DevExpress.XtraBars
{
    public class BarItem : Component
    {
        private BarManager _manager;

        public BarItem()
        {
            ItemAppearance = new BarItemAppearances(this);
            ItemInMenuAppearance = new BarItemAppearances(this);
        }

        public BarManager Manager
        {
            get => _manager;
            set
            {
                _manager?.Items.Remove(this);
                _manager = value;
                _manager?.Items.Add(this);
            }
        }

        public string Caption { get; set; } = string.Empty;

        public string Hint { get; set; } = string.Empty;

        public string Name { get; set; } = string.Empty;

        public Image Glyph { get; set; }

        public int ImageIndex { get; set; } = -1;

        public object Tag { get; set; }

        public bool Enabled { get; set; } = true;

        public BarItemAppearances ItemAppearance { get; }

        public BarItemAppearances ItemInMenuAppearance { get; }

        public event ItemClickEventHandler ItemClick;

        public event ItemClickEventHandler ItemDoubleClick;

        public event ItemClickEventHandler ItemPress;

        public event HyperlinkClickEventHandler HyperlinkClick;

        /// <summary>Clicks the item through a link, as a user does: ItemPress, then ItemClick.</summary>
        public virtual void PerformClick(BarItemLink link)
        {
            if (!Enabled)
                return;
            var e = new ItemClickEventArgs(this, link);
            ItemPress?.Invoke(this, e);
            ItemClick?.Invoke(this, e);
        }

        public void PerformClick() => PerformClick(null);

        public void PerformDoubleClick(BarItemLink link) => ItemDoubleClick?.Invoke(this, new ItemClickEventArgs(this, link));

        public void PerformHyperlinkClick(HyperlinkClickEventArgs e) => HyperlinkClick?.Invoke(this, e);
    }
}
