// Stand-in for DevExpress.XtraEditors.Controls.CheckedListBoxItemCollection (DevExpress.XtraEditors.v22.1): the items of a checked list.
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

namespace DevExpress.XtraEditors.Controls
{
    public class CheckedListBoxItemCollection : List<CheckedListBoxItem>
    {
        public void Add(object value, string description, CheckState checkState)
        {
            Add(new CheckedListBoxItem(value, description, checkState));
        }

        /// <summary>Adds an unchecked item of a value, shown as its text.</summary>
        public void Add(object value) => Add(new CheckedListBoxItem(value, value?.ToString(), CheckState.Unchecked));

        // Nothing is redrawn from this list while it changes: a run of changes needs no marking.
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        /// <summary>The values of the checked items.</summary>
        public IEnumerable<object> GetCheckedValues() => this.Where(i => i.CheckState == CheckState.Checked).Select(i => i.Value);
    }
}
