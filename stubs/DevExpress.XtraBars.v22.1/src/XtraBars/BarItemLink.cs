// Stand-in for DevExpress.XtraBars.BarItemLink (DevExpress.XtraBars.v22.1): a bar item as it stands in a bar or menu.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars.ViewInfo;

namespace DevExpress.XtraBars
{
    public class BarItemLink
    {
        public BarItemLink(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }

        public bool BeginGroup { get; set; }

        public string KeyTip { get; set; } = string.Empty;

        public string DropDownKeyTip { get; set; } = string.Empty;

        public bool ActAsButtonGroup { get; set; }

        public Font Font => Item.ItemAppearance.Normal.Font;

        /// <summary>Where the link is drawn in its holder.</summary>
        public Rectangle Bounds { get; set; }
    }
}
