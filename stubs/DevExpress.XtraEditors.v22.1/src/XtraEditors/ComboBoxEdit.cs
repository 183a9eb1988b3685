// Stand-in for DevExpress.XtraEditors.ComboBoxEdit (DevExpress.XtraEditors.v22.1): a combo box editor: its edit value is the selected item.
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
    public class ComboBoxEdit : PopupBaseEdit
    {
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemComboBox();

        public int SelectedIndex
        {
            get => Properties.Items.IndexOf(EditValue);
            set
            {
                object item = value >= 0 && value < Properties.Items.Count ? Properties.Items[value] : null;
                if (Equals(item, EditValue))
                    return;
                EditValue = item;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
                Properties.RaiseSelectedIndexChanged(this);
            }
        }

        public object SelectedItem
        {
            get => EditValue;
            set => SelectedIndex = Properties.Items.IndexOf(value);
        }

        public event EventHandler SelectedIndexChanged;
    }
}
