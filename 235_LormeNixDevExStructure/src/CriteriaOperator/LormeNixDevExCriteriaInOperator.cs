/*
 * Wraps a DevExpress InOperator together with the already wrapped forms of its left operand and
 * its list of operands, as built by the criteria helper.
 */
using System.Collections.Generic;
using DevExpress.Data.Filtering;

namespace LormeNix.DevEx.Structure.CriteriaOperator
{
      public class LormeNixDevExCriteriaInOperator : LormeNixDevExCriteriaOperator
      {
            readonly LormeNixDevExCriteriaOperator _leftOperand;
            readonly IEnumerable<LormeNixDevExCriteriaOperator> _operands;

            public LormeNixDevExCriteriaOperator LeftOperand
            {
                  get
                  {
                        return _leftOperand;
                  }
            }

            public IEnumerable<LormeNixDevExCriteriaOperator> Operands
            {
                  get
                  {
                        return _operands;
                  }
            }

            public LormeNixDevExCriteriaInOperator(InOperator containedCriteria, LormeNixDevExCriteriaOperator leftOperand, List<LormeNixDevExCriteriaOperator> operands) : base(containedCriteria)
            {
                  _leftOperand = leftOperand;
                  // Keeps the caller's list itself, not a copy, so later changes to that list show
                  // through Operands; changes to the DevExpress node do not reach these wrappers.
                  _operands = operands;
            }
      }
}
