// Stand-in for DevExpress.XtraBars.Docking2010.Views.Tabbed.NamespaceDoc (DevExpress.XtraBars.v22.1): a namespace that part 235 imports and of which it calls no type; this holder makes it exist.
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

namespace DevExpress.XtraBars.Docking2010.Views.Tabbed
{
    public static class NamespaceDoc
    {
    }
}
