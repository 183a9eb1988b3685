// Stand-in for DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit (DevExpress.XtraEditors.v22.1): the settings of a lookup editor: its data source, value and display members and drop-down columns.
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
    public class RepositoryItemLookUpEdit : RepositoryItemPopupBase
    {
        public object DataSource { get; set; }

        public string ValueMember { get; set; } = string.Empty;

        public string DisplayMember { get; set; } = string.Empty;

        public bool ShowHeader { get; set; } = true;

        public bool ShowFooter { get; set; } = true;

        public bool ResetTextEditStyleToStandardInFilterControl { get; set; } = true;

        public SearchMode SearchMode { get; set; } = SearchMode.AutoFilter;

        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

        public event ProcessNewValueEventHandler ProcessNewValue;

        protected override EditorClassInfo EditorClassInfo => new EditorClassInfo(nameof(LookUpEdit), typeof(LookUpEdit), GetType(), null, new ObjectPainter(), true, null, null);

        /// <summary>The rows of the data source.</summary>
        public IEnumerable<object> GetRows() => (DataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>();

        /// <summary>The value of a member of a row; the row itself without a member.</summary>
        public static object GetMemberValue(object row, string member) => string.IsNullOrEmpty(member) || row == null ? row : TypeDescriptor.GetProperties(row).Find(member, true)?.GetValue(row);

        /// <summary>The row whose value member holds a value.</summary>
        public object GetRowByKeyValue(object keyValue) => GetRows().FirstOrDefault(r => Equals(GetMemberValue(r, ValueMember), keyValue));

        public override string GetDisplayText(object editValue)
        {
            object row = GetRowByKeyValue(editValue);
            return row == null ? NullText : Convert.ToString(GetMemberValue(row, DisplayMember));
        }

        /// <summary>Raises ProcessNewValue for typed text that matches no row; true when a handler took it.</summary>
        internal bool RaiseProcessNewValue(BaseEdit editor, object displayValue)
        {
            var e = new ProcessNewValueEventArgs(displayValue);
            ProcessNewValue?.Invoke(editor, e);
            return e.Handled;
        }

        /// <summary>Sizes the columns to their captions and values; returns the total width.</summary>
        public int BestFit()
        {
            int total = 0;
            using (var bitmap = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                foreach (LookUpColumnInfo column in Columns)
                {
                    float width = g.MeasureString(column.Caption ?? column.FieldName ?? string.Empty, Control.DefaultFont).Width;
                    foreach (object row in GetRows())
                        width = Math.Max(width, g.MeasureString(Convert.ToString(GetMemberValue(row, column.FieldName)), Control.DefaultFont).Width);
                    column.Width = (int)Math.Ceiling(width) + 6;
                    total += column.Width;
                }
            }
            return total;
        }
    }
}
