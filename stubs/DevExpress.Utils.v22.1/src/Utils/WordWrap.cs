// Stand-in for DevExpress.Utils.WordWrap (DevExpress.Utils.v22.1): whether text wraps.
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
    public enum WordWrap
    {
        Default,
        NoWrap,
        Wrap,
    }
}
