// Stand-in for DevExpress.Data.Filtering.BetweenOperator (DevExpress.Data.v22.1): a test of one operand against a lower and an upper bound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DevExpress.Data.Filtering
{
    public class BetweenOperator : CriteriaOperator
    {
        public BetweenOperator(CriteriaOperator testExpression, CriteriaOperator beginExpression, CriteriaOperator endExpression)
        {
            TestExpression = testExpression;
            BeginExpression = beginExpression;
            EndExpression = endExpression;
        }

        public CriteriaOperator TestExpression { get; set; }

        public CriteriaOperator BeginExpression { get; set; }

        public CriteriaOperator EndExpression { get; set; }

        public override string ToString() => Wrap(TestExpression) + " Between(" + Wrap(BeginExpression) + ", " + Wrap(EndExpression) + ")";
    }
}
