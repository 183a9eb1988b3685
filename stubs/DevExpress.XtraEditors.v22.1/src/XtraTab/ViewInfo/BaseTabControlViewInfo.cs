// Stand-in for DevExpress.XtraTab.ViewInfo.BaseTabControlViewInfo (DevExpress.XtraEditors.v22.1): the layout of a tab control: its header.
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
    public class BaseTabControlViewInfo
    {
        public BaseTabControlViewInfo(XtraTabControl owner)
        {
            HeaderInfo = new BaseTabHeaderViewInfo(owner);
        }

        public BaseTabHeaderViewInfo HeaderInfo { get; }
    }
}
