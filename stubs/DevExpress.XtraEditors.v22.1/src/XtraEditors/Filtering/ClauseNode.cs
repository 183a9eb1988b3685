// Stand-in for DevExpress.XtraEditors.Filtering.ClauseNode (DevExpress.XtraEditors.v22.1): a condition of a filter control: a property, an operation and its values.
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

namespace DevExpress.XtraEditors.Filtering
{
    public class ClauseNode
    {
        public ClauseNode(DevExpress.Data.Filtering.OperandProperty firstOperand, DevExpress.Data.Filtering.BinaryOperatorType operation)
        {
            FirstOperand = firstOperand;
            Operation = operation;
        }

        public DevExpress.Data.Filtering.OperandProperty FirstOperand { get; }

        public DevExpress.Data.Filtering.BinaryOperatorType Operation { get; set; }

        public List<DevExpress.Data.Filtering.CriteriaOperator> AdditionalOperands { get; } = new List<DevExpress.Data.Filtering.CriteriaOperator>();
    }
}
