// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit (DevExpress.XtraEditors.v22.1): the settings of a drop-down of checked items.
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

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemPopupBase
    {
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();

        public char SeparatorChar { get; set; } = ',';

        public int DropDownRows { get; set; } = 7;

        public string NullValuePrompt { get; set; }

        public bool NullValuePromptShowForEmptyValue { get; set; }

        public bool SelectAllItemVisible { get; set; } = true;

        public override string GetDisplayText(object editValue) => editValue == null ? string.Join(SeparatorChar + " ", Items.Where(i => i.CheckState == CheckState.Checked)) : base.GetDisplayText(editValue);
    }
}
