/*
 * Abstract base for all criteria wrappers; it holds the DevExpress node the wrapper was built from
 * and gives it to subclasses through Operator.
 */
using DevExpress.Data.Filtering;

namespace LormeNix.DevEx.Structure.CriteriaOperator
{
      public abstract class LormeNixDevExCriteriaOperator
      {
            readonly DevExpress.Data.Filtering.CriteriaOperator _operator;

            protected DevExpress.Data.Filtering.CriteriaOperator Operator
            {
                  get
                  {
                        return _operator;
                  }
            }

            protected LormeNixDevExCriteriaOperator(DevExpress.Data.Filtering.CriteriaOperator curOperator)
            {
                  _operator = curOperator;
            }

            public override string ToString()
            {
                  // The text comes from the wrapped node, so it reflects edits made through any
                  // wrapper; a null node makes this call throw.
                  return _operator.ToString();
            }
      }
}
