// Stand-in for DevExpress.XtraEditors.Controls.ComboBoxItemCollection (DevExpress.XtraEditors.v22.1): the items of a combo box editor; Changed is raised once for a run of changes between BeginUpdate and EndUpdate.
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
    public class ComboBoxItemCollection : System.Collections.ObjectModel.Collection<object>
    {
        private int _updating;

        public event EventHandler Changed;

        public void AddRange(ICollection items)
        {
            BeginUpdate();
            foreach (object item in items)
                Add(item);
            EndUpdate();
        }

        public void BeginUpdate() => _updating++;

        public void EndUpdate()
        {
            if (--_updating == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems() { base.ClearItems(); OnChanged(); }

        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }

        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }

        private void OnChanged()
        {
            if (_updating == 0)
                Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
