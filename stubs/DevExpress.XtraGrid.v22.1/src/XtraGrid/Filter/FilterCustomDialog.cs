// Stand-in for DevExpress.XtraGrid.Filter.FilterCustomDialog (DevExpress.XtraGrid.v22.1): the custom filter dialog of a column: two conditions, each an operator and a value, joined by And or Or.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Paint;
using DevExpress.LookAndFeel;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Repository;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Filter
{
    public class FilterCustomDialog : Form
    {
        public FilterCustomDialog(GridColumn column, bool showApplyButton)
        {
            Column = column;
            Text = "Custom AutoFilter";
            var panel = new Panel { Dock = DockStyle.Fill };
            string[] operators = { "equals", "does not equal", "is greater than", "is greater than or equal to", "is less than", "is less than or equal to", "is like", "is not like" };
            var first = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            var second = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            first.Items.AddRange(operators);
            second.Items.AddRange(operators);
            first.SelectedIndex = 0;
            second.SelectedIndex = 0;
            AndButton = new RadioButton { Text = "And", Checked = true };
            OrButton = new RadioButton { Text = "Or" };
            OkButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var apply = new Button { Text = "Apply", Visible = showApplyButton };
            FirstValue = new TextEdit();
            SecondValue = new TextEdit();
            // The order of the panel's controls is the dialog's layout: captions, operators, the
            // And/Or choice and buttons, then the two value editors (indexes 12 and 13).
            panel.Controls.AddRange(new Control[]
            {
                new Label { Text = "Show rows where:" },
                new Label { Text = column?.GetCaption() ?? string.Empty },
                first,
                second,
                AndButton,
                OrButton,
                OkButton,
                cancel,
                apply,
                new Label { Text = "Use _ to represent any single character" },
                new Label { Text = "Use % to represent any series of characters" },
                new Label(),
                FirstValue,
                SecondValue,
            });
            Operators = new[] { first, second };
            Controls.Add(panel);
            AcceptButton = OkButton;
            CancelButton = cancel;
        }

        public GridColumn Column { get; }

        private ComboBox[] Operators { get; }

        private RadioButton AndButton { get; }

        private RadioButton OrButton { get; }

        private Button OkButton { get; }

        private TextEdit FirstValue { get; }

        private TextEdit SecondValue { get; }

        /// <summary>The filter the dialog's conditions give: each with a value, joined by And or Or.</summary>
        public DevExpress.Data.Filtering.CriteriaOperator GetFilterCriteria()
        {
            var types = new[] { DevExpress.Data.Filtering.BinaryOperatorType.Equal, DevExpress.Data.Filtering.BinaryOperatorType.NotEqual, DevExpress.Data.Filtering.BinaryOperatorType.Greater, DevExpress.Data.Filtering.BinaryOperatorType.GreaterOrEqual, DevExpress.Data.Filtering.BinaryOperatorType.Less, DevExpress.Data.Filtering.BinaryOperatorType.LessOrEqual };
            var clauses = new List<DevExpress.Data.Filtering.CriteriaOperator>();
            TextEdit[] values = { FirstValue, SecondValue };
            for (int i = 0; i < 2; i++)
            {
                if (values[i].EditValue == null || values[i].Text.Length == 0)
                    continue;
                var property = new DevExpress.Data.Filtering.OperandProperty(Column.FieldName);
                var value = new DevExpress.Data.Filtering.OperandValue(values[i].EditValue);
                int op = Operators[i].SelectedIndex;
                DevExpress.Data.Filtering.CriteriaOperator clause = op < types.Length
                    ? new DevExpress.Data.Filtering.BinaryOperator(property, value, types[op])
                    : (DevExpress.Data.Filtering.CriteriaOperator)new DevExpress.Data.Filtering.GroupOperator(DevExpress.Data.Filtering.GroupOperatorType.And, new DevExpress.Data.Filtering.BinaryOperator(property, value, DevExpress.Data.Filtering.BinaryOperatorType.Equal));
                clauses.Add(op == 7 ? new DevExpress.Data.Filtering.UnaryOperator(DevExpress.Data.Filtering.UnaryOperatorType.Not, clause) : clause);
            }
            if (clauses.Count == 0)
                return null;
            return clauses.Count == 1 ? clauses[0] : new DevExpress.Data.Filtering.GroupOperator(OrButton.Checked ? DevExpress.Data.Filtering.GroupOperatorType.Or : DevExpress.Data.Filtering.GroupOperatorType.And, clauses.ToArray());
        }
    }
}
