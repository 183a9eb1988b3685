// Stand-in for DevExpress.LookAndFeel.LookAndFeelStyle (DevExpress.Utils.v22.1): how a control is drawn: flat, 3D, Office or a skin.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        WindowsXP,
        Skin,
    }
}
