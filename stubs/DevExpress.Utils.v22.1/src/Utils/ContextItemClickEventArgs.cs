// Stand-in for DevExpress.Utils.ContextItemClickEventArgs (DevExpress.Utils.v22.1): a click on a context button.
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
    public class ContextItemClickEventArgs : EventArgs
    {
        public ContextItemClickEventArgs(ContextItem item, object dataItem, Rectangle screenBounds)
        {
            Item = item;
            DataItem = dataItem;
            ScreenBounds = screenBounds;
        }

        public ContextItem Item { get; }

        public object DataItem { get; set; }

        public Rectangle ScreenBounds { get; }
    }
}
