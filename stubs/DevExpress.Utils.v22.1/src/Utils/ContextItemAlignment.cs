// Stand-in for DevExpress.Utils.ContextItemAlignment (DevExpress.Utils.v22.1): where a context button stands on its item.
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
    public enum ContextItemAlignment
    {
        TopNear,
        TopFar,
        BottomNear,
        BottomFar,
        NearTop,
        NearBottom,
        NearCenter,
        FarTop,
        FarBottom,
        FarCenter,
        MiddleTop,
        MiddleBottom,
        Center,
        CenterNear,
        CenterFar,
    }
}
