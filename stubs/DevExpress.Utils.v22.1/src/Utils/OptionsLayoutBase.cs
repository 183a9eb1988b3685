// Stand-in for DevExpress.Utils.OptionsLayoutBase (DevExpress.Utils.v22.1): what a saved layout keeps.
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
    public class OptionsLayoutBase
    {
        /// <summary>Options that keep every setting.</summary>
        public static OptionsLayoutBase FullLayout => new OptionsLayoutBase();
    }
}
