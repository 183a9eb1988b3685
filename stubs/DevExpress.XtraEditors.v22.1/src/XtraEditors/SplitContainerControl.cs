// Stand-in for DevExpress.XtraEditors.SplitContainerControl (DevExpress.XtraEditors.v22.1): two panels beside each other or one above the other, with a splitter between.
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
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Registrator;

namespace DevExpress.XtraEditors
{
    public class SplitContainerControl : SplitContainer
    {
        public SplitContainerControl()
        {
            Panel1Group = new SplitGroupPanel { Dock = DockStyle.Fill };
            Panel2Group = new SplitGroupPanel { Dock = DockStyle.Fill };
            base.Panel1.Controls.Add(Panel1Group);
            base.Panel2.Controls.Add(Panel2Group);
        }

        private SplitGroupPanel Panel1Group { get; }

        private SplitGroupPanel Panel2Group { get; }

        public new SplitGroupPanel Panel1 => Panel1Group;

        public new SplitGroupPanel Panel2 => Panel2Group;

        public UserLookAndFeel LookAndFeel => _lookAndFeel ?? (_lookAndFeel = new UserLookAndFeel(this));

        private UserLookAndFeel _lookAndFeel;

        /// <summary>True when the panels stand beside each other.</summary>
        public bool Horizontal
        {
            get => Orientation == Orientation.Vertical;
            set => Orientation = value ? Orientation.Vertical : Orientation.Horizontal;
        }

        public int SplitterPosition
        {
            get => SplitterDistance;
            set { if (value > 0) SplitterDistance = value; }
        }
    }
}
