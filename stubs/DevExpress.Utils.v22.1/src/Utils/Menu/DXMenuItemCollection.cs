// Stand-in for DevExpress.Utils.Menu.DXMenuItemCollection (DevExpress.Utils.v22.1): the items of a menu, in order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DevExpress.Utils.Menu
{
    public class DXMenuItemCollection : List<DXMenuItem>
    {
    }
}
