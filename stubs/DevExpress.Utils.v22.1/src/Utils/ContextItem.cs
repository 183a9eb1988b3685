// Stand-in for DevExpress.Utils.ContextItem (DevExpress.Utils.v22.1): a button shown on an item of an editor or view.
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
    public class ContextItem
    {
        public string Name { get; set; }

        public string Caption { get; set; }

        public string ToolTip { get; set; }

        public Image Glyph { get; set; }

        public ContextItemAlignment Alignment { get; set; }

        public ContextItemVisibility Visibility { get; set; }

        public object Tag { get; set; }
    }
}
