// Stand-in for DevExpress.XtraBars.ViewInfo.BarLinkState (DevExpress.XtraBars.v22.1): the state a bar link is drawn in.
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

namespace DevExpress.XtraBars.ViewInfo
{
    [Flags]
    public enum BarLinkState
    {
        Normal = 0,
        Highlighted = 1 << 0,
        Pressed = 1 << 1,
        Selected = 1 << 2,
        Checked = 1 << 3,
        Disabled = 1 << 4,
        DropDownHighlighted = 1 << 5,
        DropDownPressed = 1 << 6,
    }
}
