// Stand-in for DevExpress.XtraTab.Buttons.CustomHeaderButtonCollection (DevExpress.XtraEditors.v22.1): the buttons of a tab control's header.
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

namespace DevExpress.XtraTab.Buttons
{
    public class CustomHeaderButtonCollection : List<CustomHeaderButton>
    {
    }
}
