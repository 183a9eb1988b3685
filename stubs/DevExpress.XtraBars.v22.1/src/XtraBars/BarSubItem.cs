// Stand-in for DevExpress.XtraBars.BarSubItem (DevExpress.XtraBars.v22.1): a command that opens a menu of its own links.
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
    public class BarSubItem : BarLinksHolder
    {
        public BarSubItem()
        {
        }

        public BarSubItem(BarManager manager, string caption)
        {
            Manager = manager;
            Caption = caption;
        }

        public BarSubItem(BarManager manager, string caption, BarItem[] items)
            : this(manager, caption)
        {
            AddItems(items);
        }

        public BarSubItem(BarManager manager, string caption, int imageIndex)
            : this(manager, caption)
        {
            ImageIndex = imageIndex;
        }

        public BarSubItem(BarManager manager, string caption, int imageIndex, BarItem[] items)
            : this(manager, caption, items)
        {
            ImageIndex = imageIndex;
        }

        public bool HideWhenEmpty { get; set; }

        /// <summary>Whether the sub item shows: not when it hides while empty and has no links.</summary>
        public bool IsVisible => !(HideWhenEmpty && ItemLinks.Count == 0);
    }
}
