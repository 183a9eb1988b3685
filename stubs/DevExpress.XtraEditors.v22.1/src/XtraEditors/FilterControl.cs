// Stand-in for DevExpress.XtraEditors.FilterControl (DevExpress.XtraEditors.v22.1): a filter of conditions on properties, each with a value editor, that builds a criteria.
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
    public class FilterControl : Control
    {
        public List<DevExpress.XtraEditors.Filtering.ClauseNode> Nodes { get; } = new List<DevExpress.XtraEditors.Filtering.ClauseNode>();

        public event DevExpress.XtraEditors.Filtering.ShowValueEditorEventHandler BeforeShowValueEditor;

        /// <summary>The editor for a condition's value: a text editor, or what a BeforeShowValueEditor handler gives.</summary>
        public RepositoryItem GetValueEditor(DevExpress.XtraEditors.Filtering.ClauseNode node)
        {
            var e = new DevExpress.XtraEditors.Filtering.ShowValueEditorEventArgs(node, new RepositoryItemTextEdit());
            BeforeShowValueEditor?.Invoke(this, e);
            return e.CustomRepositoryItem;
        }

        /// <summary>The conditions joined by And.</summary>
        public DevExpress.Data.Filtering.CriteriaOperator FilterCriteria
        {
            get
            {
                var clauses = Nodes.Select(n => (DevExpress.Data.Filtering.CriteriaOperator)new DevExpress.Data.Filtering.BinaryOperator(n.FirstOperand, n.AdditionalOperands.FirstOrDefault(), n.Operation)).ToArray();
                return clauses.Length == 0 ? null : clauses.Length == 1 ? clauses[0] : new DevExpress.Data.Filtering.GroupOperator(DevExpress.Data.Filtering.GroupOperatorType.And, clauses);
            }
        }
    }
}
