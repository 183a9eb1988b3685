// Stand-in for DevExpress.XtraBars.BarItemAppearances (DevExpress.XtraBars.v22.1): the state appearances of a bar item.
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
    public class BarItemAppearances : StateAppearances
    {
        public BarItemAppearances(BarItem owner)
        {
            Owner = owner;
        }

        public BarItem Owner { get; }
    }
}
