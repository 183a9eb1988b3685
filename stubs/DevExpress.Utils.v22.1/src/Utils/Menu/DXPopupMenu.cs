// Stand-in for DevExpress.Utils.Menu.DXPopupMenu (DevExpress.Utils.v22.1): a context menu of items, shown as a Windows Forms context menu strip.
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
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu()
        {
        }

        public DXPopupMenu(EventHandler beforePopup)
        {
            if (beforePopup != null)
                BeforePopup += beforePopup;
        }

        /// <summary>Shows the menu on a control at a point of it.</summary>
        public void ShowPopup(Control control, Point pos)
        {
            OnBeforePopup();
            var strip = new ContextMenuStrip();
            strip.Items.AddRange(CreateToolStripItems().ToArray());
            strip.Closed += (s, e) => strip.BeginInvoke((Action)strip.Dispose);
            strip.Show(control, pos);
        }
    }
}
