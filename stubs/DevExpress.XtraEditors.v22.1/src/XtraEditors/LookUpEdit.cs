// Stand-in for DevExpress.XtraEditors.LookUpEdit (DevExpress.XtraEditors.v22.1): a lookup editor: its edit value is the value member of a data source row, shown by its display member.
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
    public class LookUpEdit : PopupBaseEdit
    {
        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemLookUpEdit();

        /// <summary>Typed text picks the row whose display member it is; other text goes to ProcessNewValue.</summary>
        protected override object ParseText(string text)
        {
            object row = Properties.GetRows().FirstOrDefault(r => string.Equals(Convert.ToString(RepositoryItemLookUpEdit.GetMemberValue(r, Properties.DisplayMember)), text, StringComparison.CurrentCultureIgnoreCase));
            if (row != null)
                return RepositoryItemLookUpEdit.GetMemberValue(row, Properties.ValueMember);
            return Properties.RaiseProcessNewValue(this, text) ? text : EditValue;
        }
    }
}
