/*
 * Wraps a DevExpress UnaryOperator with an already wrapped operand and exposes the operator type
 * as the library's own enum.
 */
using LormeNix.DevEx.Structure.Enums;
using DevExpress.Data.Filtering;

namespace LormeNix.DevEx.Structure.CriteriaOperator
{
      public class LormeNixDevExCriteriaUnaryOperator : LormeNixDevExCriteriaOperator
      {
            readonly LormeNixDevExCriteriaOperator _operand;

            public LormeNixDevExCriteriaOperator Operand
            {
                  get
                  {
                        return _operand;
                  }
            }

            UnaryOperator UnaryOperator
            {
                  get
                  {
                        return Operator as UnaryOperator;
                  }
            }

            public LormeNixDevExUnaryOperatorType OperatorType
            {
                  get
                  {
                        // Translated in both directions by UnaryOperatorTypeConverter, so the
                        // public property never exposes the DevExpress enum.
                        return UnaryOperatorTypeConverter.ConvertFromDevExpress(UnaryOperator.OperatorType);
                  }
                  set
                  {
                        // Sets the type on the wrapped node itself, so ToString and the parsed
                        // tree change with it.
                        UnaryOperator.OperatorType = UnaryOperatorTypeConverter.ConvertToDevExpress(value);
                  }
            }

            internal LormeNixDevExCriteriaUnaryOperator(DevExpress.Data.Filtering.UnaryOperator containedCriteria, LormeNixDevExCriteriaOperator operand) : base(containedCriteria)
            {
                  // Stored once; if the node's operand is later replaced in DevExpress, this
                  // wrapper still holds the old one.
                  _operand = operand;
            }
      }
}
