/*
 * Wraps a DevExpress OperandProperty, the node that names a property in a criteria tree, and lets
 * that name be read and changed.
 */
using DevExpress.Data.Filtering;

namespace LormeNix.DevEx.Structure.CriteriaOperator
{
      public class LormeNixDevExCriteriaOperandProperty : LormeNixDevExCriteriaOperator
      {
            OperandProperty OperandProperty
            {
                  get
                  {
                        return Operator as OperandProperty;
                  }
            }

            public string PropertyName
            {
                  get
                  {
                        return OperandProperty.PropertyName;
                  }
                  set
                  {
                        // Writes into the wrapped node, so the change shows in ToString of this
                        // wrapper and of any parent wrapper over the same tree.
                        OperandProperty.PropertyName = value;
                  }
            }

            internal LormeNixDevExCriteriaOperandProperty(OperandProperty containedCriteria) : base(containedCriteria)
            {
            }
      }
}
