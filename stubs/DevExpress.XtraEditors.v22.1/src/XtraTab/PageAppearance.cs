// Stand-in for DevExpress.XtraTab.PageAppearance (DevExpress.XtraEditors.v22.1): the appearances of a tab page's header and client area.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab.Buttons;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public class PageAppearance
    {
        public AppearanceObject Header { get; } = new AppearanceObject();

        public AppearanceObject HeaderActive { get; } = new AppearanceObject();

        public AppearanceObject PageClient { get; } = new AppearanceObject();
    }
}
