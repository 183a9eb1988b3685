// Stand-in for DevExpress.Utils.AppearanceObjectEx (DevExpress.Utils.v22.1): an appearance with its own options, as grid cells have.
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
    public class AppearanceObjectEx : AppearanceObject
    {
    }
}
