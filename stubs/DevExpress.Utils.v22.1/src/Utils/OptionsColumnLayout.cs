// Stand-in for DevExpress.Utils.OptionsColumnLayout (DevExpress.Utils.v22.1): what a saved layout keeps of the columns.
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
    public class OptionsColumnLayout : OptionsLayoutBase
    {
        public bool StoreAllOptions { get; set; }

        public bool AddNewColumns { get; set; } = true;

        public bool RemoveOldColumns { get; set; } = true;

        public bool StoreLayout { get; set; } = true;
    }
}
