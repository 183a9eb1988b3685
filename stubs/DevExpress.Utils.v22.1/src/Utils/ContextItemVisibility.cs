// Stand-in for DevExpress.Utils.ContextItemVisibility (DevExpress.Utils.v22.1): when a context button shows.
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
    public enum ContextItemVisibility
    {
        Auto,
        Visible,
        Hidden,
    }
}
