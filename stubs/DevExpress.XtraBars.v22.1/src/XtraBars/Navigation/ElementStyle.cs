// Stand-in for DevExpress.XtraBars.Navigation.ElementStyle (DevExpress.XtraBars.v22.1): whether an accordion element is a group or an item.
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

namespace DevExpress.XtraBars.Navigation
{
    public enum ElementStyle
    {
        Group,
        Item,
    }
}
