// Stand-in for DevExpress.Utils.HorzAlignment (DevExpress.Utils.v22.1): the horizontal alignment of text or an image.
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
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far,
    }
}
