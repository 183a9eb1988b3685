/*
 * Shows the grid's custom filter dialog for one column and hooks a parser built from the column's
 * type into two of the dialog's text editors, so values typed there parse as that type; Dispose
 * disposes the dialog.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Filter;
using System;
using System.Windows.Forms;

namespace LormeNix.DevEx.Structure
{
    public class LormeNixDevExFilterCustomDialog : IDisposable
    {
        private readonly FilterCustomDialog _wrappedFilterCustomDialog;

        public LormeNixDevExFilterCustomDialog(LormeNixDevExGridColumn activeColumn)
        {
            _wrappedFilterCustomDialog = new FilterCustomDialog(activeColumn.WrappedGridColumn, true);
            var parser = new LormeNixDevExRepositoryItemTextEdit(activeColumn.ColumnType);
            // The 'as' casts let a child at either index that is not a TextEdit be skipped without
            // a handler instead of throwing.
            var TextEdit1 = _wrappedFilterCustomDialog.Controls[0].Controls[12] as TextEdit;
            
            if (TextEdit1 != null)
            {
                TextEdit1.ParseEditValue += parser.TextEdit_ParseEditValue;
            }
            var TextEdit2 = _wrappedFilterCustomDialog.Controls[0].Controls[13] as TextEdit;
            if (TextEdit2 != null)
            {
                TextEdit2.ParseEditValue += parser.TextEdit_ParseEditValue;
            }
        }

        public DialogResult ShowDialog()
        {
            return _wrappedFilterCustomDialog.ShowDialog();
        }

        public void Dispose()
        {
            _wrappedFilterCustomDialog.Dispose();
        }
    }
}
