// Stand-in for DevExpress.XtraTab.ViewInfo.XtraTabHitInfo (DevExpress.XtraEditors.v22.1): the page and part of a tab control at a point.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab.ViewInfo
{
    public class XtraTabHitInfo
    {
        public XtraTabPage Page { get; set; }

        public XtraTabHitTest HitTest { get; set; }
    }
}
