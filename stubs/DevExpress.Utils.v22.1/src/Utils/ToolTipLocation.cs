// Stand-in for DevExpress.Utils.ToolTipLocation (DevExpress.Utils.v22.1): where a tooltip stands beside its point.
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
    public enum ToolTipLocation
    {
        Default,
        BottomLeft,
        BottomRight,
        BottomCenter,
        TopLeft,
        TopRight,
        TopCenter,
        LeftTop,
        LeftBottom,
        LeftCenter,
        RightTop,
        RightBottom,
        RightCenter,
    }
}
