// Stand-in for DevExpress.XtraTab.Buttons.CustomHeaderButton (DevExpress.XtraEditors.v22.1): a button in a tab control's header.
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
    public class CustomHeaderButton : EditorButton
    {
        public CustomHeaderButton()
        {
        }

        public CustomHeaderButton(ButtonPredefines kind)
            : base(kind)
        {
        }

        public ImageLocation ImageLocation { get; set; }

        public object Tag { get; set; }
    }
}
