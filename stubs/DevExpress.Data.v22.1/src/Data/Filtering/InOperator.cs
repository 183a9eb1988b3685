// Stand-in for DevExpress.Data.Filtering.InOperator (DevExpress.Data.v22.1): a test of one operand against a list of values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class InOperator : CriteriaOperator
    {
        public InOperator(CriteriaOperator leftOperand, IEnumerable<CriteriaOperator> operands)
        {
            LeftOperand = leftOperand;
            Operands = new List<CriteriaOperator>(operands);
        }

        public CriteriaOperator LeftOperand { get; set; }

        public List<CriteriaOperator> Operands { get; }

        public override string ToString() => Wrap(LeftOperand) + " In (" + string.Join(", ", Operands.Select(Wrap)) + ")";
    }
}
