// Stand-in for DevExpress.XtraBars.BarCheckItem (DevExpress.XtraBars.v22.1): a command with a check mark that a click toggles.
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
    public class BarCheckItem : BarItem
    {
        private bool _checked;

        public BarCheckItem()
        {
        }

        public BarCheckItem(BarManager manager)
        {
            Manager = manager;
        }

        public BarCheckItem(BarManager manager, bool check)
            : this(manager)
        {
            _checked = check;
        }

        public bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value)
                    return;
                _checked = value;
                CheckedChanged?.Invoke(this, new ItemClickEventArgs(this, null));
                BindableCheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event ItemClickEventHandler CheckedChanged;

        public event EventHandler BindableCheckedChanged;

        public override void PerformClick(BarItemLink link)
        {
            if (Enabled)
                Checked = !Checked;
            base.PerformClick(link);
        }
    }
}
