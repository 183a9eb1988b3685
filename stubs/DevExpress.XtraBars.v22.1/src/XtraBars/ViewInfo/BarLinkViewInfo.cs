// Stand-in for DevExpress.XtraBars.ViewInfo.BarLinkViewInfo (DevExpress.XtraBars.v22.1): a bar link as it is laid out: its bounds and caption area.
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
    public class BarLinkViewInfo
    {
        public BarLinkViewInfo(BarItemLink link)
        {
            Link = link;
        }

        public BarItemLink Link { get; }

        public Rectangle Bounds { get; set; }

        public Rectangle CaptionRect { get; set; }
    }
}
