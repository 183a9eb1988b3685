// Stand-in for DevExpress.Utils.ToolTipControlInfo (DevExpress.Utils.v22.1): the object a tooltip is for, its text and kind.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils
{
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo()
        {
        }

        public ToolTipControlInfo(object obj, string text)
        {
            Object = obj;
            Text = text;
        }

        public object Object { get; set; }

        public string Text { get; set; }

        public ToolTipType ToolTipType { get; set; }
    }
}
