// Stand-in for DevExpress.XtraBars.Ribbon.RadialMenuHitInfo (DevExpress.XtraBars.v22.1): the link of a radial menu at a point.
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

namespace DevExpress.XtraBars.Ribbon
{
    public class RadialMenuHitInfo
    {
        public RadialMenuHitInfo(BarLinkViewInfo linkInfo)
        {
            LinkInfo = linkInfo;
        }

        public BarLinkViewInfo LinkInfo { get; }
    }
}
