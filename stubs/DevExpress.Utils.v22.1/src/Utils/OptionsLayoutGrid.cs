// Stand-in for DevExpress.Utils.OptionsLayoutGrid (DevExpress.Utils.v22.1): what a saved layout keeps of a grid and its columns.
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
    public class OptionsLayoutGrid : OptionsLayoutBase
    {
        public OptionsColumnLayout Columns { get; } = new OptionsColumnLayout();

        public bool StoreAllOptions { get; set; }

        public bool StoreDataSettings { get; set; } = true;

        public bool StoreVisualOptions { get; set; } = true;
    }
}
