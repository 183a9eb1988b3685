// Stand-in for DevExpress.Utils.Menu.MenuManagerHelper (DevExpress.Utils.v22.1): shows a popup menu through a menu manager or as a context menu.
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
    public class MenuManagerHelper
    {
        public static void ShowMenu(DXPopupMenu menu, DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel, IDXMenuManager manager, Control control, Point pos)
        {
            if (manager != null)
                manager.ShowPopupMenu(menu, control, pos);
            else
                menu.ShowPopup(control, pos);
        }
    }
}
