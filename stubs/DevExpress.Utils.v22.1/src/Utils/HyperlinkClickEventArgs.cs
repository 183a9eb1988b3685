// Stand-in for DevExpress.Utils.HyperlinkClickEventArgs (DevExpress.Utils.v22.1): the link, text and mouse data of a hyperlink click.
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
    public class HyperlinkClickEventArgs : EventArgs
    {
        public string Link { get; set; }

        public string Text { get; set; }

        public MouseEventArgs MouseArgs { get; set; }
    }
}
