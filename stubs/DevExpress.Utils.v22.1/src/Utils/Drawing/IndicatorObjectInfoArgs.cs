// Stand-in for DevExpress.Utils.Drawing.IndicatorObjectInfoArgs (DevExpress.Utils.v22.1): a row indicator cell: its image index and state.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Drawing
{
    public class IndicatorObjectInfoArgs : StyleObjectInfoArgs
    {
        public int ImageIndex { get; set; } = -1;
    }
}
