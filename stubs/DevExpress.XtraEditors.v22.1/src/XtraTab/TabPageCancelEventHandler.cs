// Stand-in for DevExpress.XtraTab.TabPageCancelEventHandler (DevExpress.XtraEditors.v22.1): the handler of a page about to be selected.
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

namespace DevExpress.XtraTab
{
    public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);
}
