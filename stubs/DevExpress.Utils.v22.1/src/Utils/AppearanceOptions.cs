// Stand-in for DevExpress.Utils.AppearanceOptions (DevExpress.Utils.v22.1): which parts of an appearance are used.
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
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }

        public bool UseForeColor { get; set; }

        public bool UseFont { get; set; }

        public bool UseBorderColor { get; set; }

        public bool UseTextOptions { get; set; }
    }
}
