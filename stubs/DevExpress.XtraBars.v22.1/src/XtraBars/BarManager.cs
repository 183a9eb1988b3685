// Stand-in for DevExpress.XtraBars.BarManager (DevExpress.XtraBars.v22.1): the owner of bar items: the form their menus and bars belong to.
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
    public class BarManager : Component
    {
        public BarManager()
        {
        }

        public BarManager(IContainer container)
        {
            container?.Add(this);
        }

        public Control Form { get; set; }

        public List<BarItem> Items { get; } = new List<BarItem>();
    }
}
