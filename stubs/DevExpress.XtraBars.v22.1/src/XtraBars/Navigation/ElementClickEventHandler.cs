// Stand-in for DevExpress.XtraBars.Navigation.ElementClickEventHandler (DevExpress.XtraBars.v22.1): the handler of an accordion element click.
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

namespace DevExpress.XtraBars.Navigation
{
    public delegate void ElementClickEventHandler(object sender, ElementClickEventArgs e);
}
