// Stand-in for DevExpress.Utils.ContextButtonToolTipEventArgs (DevExpress.Utils.v22.1): the tooltip text asked for a context button.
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
    public class ContextButtonToolTipEventArgs : EventArgs
    {
        public ContextButtonToolTipEventArgs(ContextItem item)
            : this(item, null)
        {
        }

        public ContextButtonToolTipEventArgs(ContextItem item, object value)
        {
            Item = item;
            Value = value;
            Text = item?.ToolTip;
        }

        public ContextItem Item { get; }

        public object Value { get; }

        public string Text { get; set; }
    }
}
