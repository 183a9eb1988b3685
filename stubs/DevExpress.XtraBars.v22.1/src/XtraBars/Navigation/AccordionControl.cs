// Stand-in for DevExpress.XtraBars.Navigation.AccordionControl (DevExpress.XtraBars.v22.1): a navigation control of groups and items, shown as a Windows Forms tree view; clicking an element raises ElementClick.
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
    public class AccordionControl : TreeView
    {
        public AccordionControl()
        {
            Elements = new AccordionControlElementCollection(this);
        }

        public AccordionControlElementCollection Elements { get; }

        public AccordionControlAppearances Appearance { get; } = new AccordionControlAppearances();

        public UserLookAndFeel LookAndFeel => _lookAndFeel ?? (_lookAndFeel = new UserLookAndFeel(this));

        private UserLookAndFeel _lookAndFeel;

        public event ElementClickEventHandler ElementClick;

        /// <summary>Clicks an element, as a user does.</summary>
        public void PerformClick(AccordionControlElement element) => ElementClick?.Invoke(this, new ElementClickEventArgs(element));

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            base.OnNodeMouseClick(e);
            if (e.Node.Tag is AccordionControlElement element)
                PerformClick(element);
        }
    }
}
