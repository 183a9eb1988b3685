// Stand-in for DevExpress.XtraBars.BarButtonItem (DevExpress.XtraBars.v22.1): a button command, with an optional drop-down arrow.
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
    public class BarButtonItem : BarItem
    {
        public BarButtonItem()
        {
        }

        public BarButtonItem(BarManager manager, string caption)
        {
            Manager = manager;
            Caption = caption;
        }

        public BarButtonItem(BarManager manager, string caption, int imageIndex)
            : this(manager, caption)
        {
            ImageIndex = imageIndex;
        }

        public bool AllowDrawArrow { get; set; }

        public bool AllowDrawArrowInMenu { get; set; } = true;

        public bool DropDownEnabled { get; set; } = true;

        public bool CanPressDropDownButton => DropDownEnabled && AllowDrawArrow;
    }
}
