// Stand-in for DevExpress.XtraTab.TabPageCancelEventArgs (DevExpress.XtraEditors.v22.1): a page about to be selected, which a handler may refuse.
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
    public class TabPageCancelEventArgs : CancelEventArgs
    {
        public TabPageCancelEventArgs(XtraTabPage page, int pageIndex)
        {
            Page = page;
            PageIndex = pageIndex;
        }

        public XtraTabPage Page { get; }

        public int PageIndex { get; }
    }
}
