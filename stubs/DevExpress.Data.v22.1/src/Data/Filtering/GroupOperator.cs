// Stand-in for DevExpress.Data.Filtering.GroupOperator (DevExpress.Data.v22.1): operands joined by And or Or.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class GroupOperator : CriteriaOperator
    {
        public GroupOperator(GroupOperatorType type, params CriteriaOperator[] operands)
        {
            OperatorType = type;
            Operands = new List<CriteriaOperator>(operands);
        }

        public GroupOperatorType OperatorType { get; set; }

        public List<CriteriaOperator> Operands { get; }

        public override string ToString() => string.Join(" " + OperatorType + " ", Operands.Select(Wrap));
    }
}
