// Stand-in for DevExpress.Data.Filtering.UnaryOperator (DevExpress.Data.v22.1): one operand under Not, IsNull, a sign or a bitwise not.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class UnaryOperator : CriteriaOperator
    {
        public UnaryOperator(UnaryOperatorType operatorType, CriteriaOperator operand)
        {
            OperatorType = operatorType;
            Operand = operand;
        }

        public UnaryOperatorType OperatorType { get; set; }

        public CriteriaOperator Operand { get; set; }

        public override string ToString()
        {
            switch (OperatorType)
            {
                case UnaryOperatorType.Not: return "Not " + Wrap(Operand);
                case UnaryOperatorType.IsNull: return Wrap(Operand) + " Is Null";
                case UnaryOperatorType.Minus: return "-" + Wrap(Operand);
                case UnaryOperatorType.Plus: return "+" + Wrap(Operand);
                default: return "~" + Wrap(Operand);
            }
        }
    }
}
