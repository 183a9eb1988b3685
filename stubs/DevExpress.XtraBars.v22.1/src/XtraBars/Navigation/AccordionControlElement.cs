// Stand-in for DevExpress.XtraBars.Navigation.AccordionControlElement (DevExpress.XtraBars.v22.1): a group or item of an accordion control, shown as a tree node of it.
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
    public class AccordionControlElement
    {
        public AccordionControlElement()
        {
            Elements = new AccordionControlElementCollection(this);
            Node = new TreeNode { Tag = this };
        }

        public ElementStyle Style { get; set; } = ElementStyle.Group;

        public string Text
        {
            get => Node.Text;
            set => Node.Text = value;
        }

        public Image Image { get; set; }

        public object Tag { get; set; }

        public bool Enabled { get; set; } = true;

        public bool Visible { get; set; } = true;

        public bool HeaderVisible { get; set; } = true;

        public bool Expanded
        {
            get => Node.IsExpanded;
            set
            {
                if (value)
                    Node.Expand();
                else
                    Node.Collapse();
            }
        }

        public AccordionElementAppearances Appearance { get; } = new AccordionElementAppearances();

        public AccordionControlElementCollection Elements { get; }

        /// <summary>The tree node the element is shown as.</summary>
        internal TreeNode Node { get; }
    }
}
