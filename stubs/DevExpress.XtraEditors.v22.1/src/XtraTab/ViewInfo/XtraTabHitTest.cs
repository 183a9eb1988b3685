// Stand-in for DevExpress.XtraTab.ViewInfo.XtraTabHitTest (DevExpress.XtraEditors.v22.1): what a point of a tab control is on.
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
    public enum XtraTabHitTest
    {
        None,
        PageHeader,
        PageHeaderButtons,
        PageClient,
    }
}
