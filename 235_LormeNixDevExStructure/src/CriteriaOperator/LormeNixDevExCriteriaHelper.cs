/*
 * Turns criteria text into a tree of wrapper objects. ParseText runs the DevExpress parser, then
 * CreateWrappedCriteria walks the result depth-first and picks a handler by node type. Group,
 * binary, between, unary and in nodes wrap their children first through the same method, while
 * property and constant nodes are leaves. Every wrapper keeps a reference to its DevExpress node,
 * so edits made through the wrappers change the parsed tree. The other two public methods add and
 * remove a process-wide hook that controls how user values are written when criteria are turned
 * into text.
 */
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;

namespace LormeNix.DevEx.Structure.CriteriaOperator
{
      public static class LormeNixDevExCriteriaHelper
      {
            public static LormeNixDevExCriteriaOperator ParseText(string text)
            {
                  // The parser reports unbound parameters into this variable, and nothing reads it
                  // afterwards.
                  OperandValue[] unboundParameters;
                  DevExpress.Data.Filtering.CriteriaOperator criteria = CriteriaParser.Parse(text, out unboundParameters);
                  return CreateWrappedCriteria(criteria);
            }

            /// <summary>
            /// Attaches to a static event, so it affects all criteria in the process; each call
            /// adds the handler once more, and UnRegisterUserValueToString removes one copy.
            /// </summary>
            public static void RegisterUserValueToString()
            {
                  DevExpress.Data.Filtering.CriteriaOperator.UserValueToString += CriteriaOperator_UserValueToString;
            }

            public static void UnRegisterUserValueToString()
            {
                  DevExpress.Data.Filtering.CriteriaOperator.UserValueToString -= CriteriaOperator_UserValueToString;
            }

            static LormeNixDevExCriteriaOperator CreateWrappedCriteria(DevExpress.Data.Filtering.CriteriaOperator filterCriteria)
            {
                  // The checks run in this order and the first match wins; any node type not
                  // listed, and null, falls through to the proxy wrapper. For example, [Age] > 5
                  // And [Name] = 'x' parses to a group whose two children each go through
                  // HandleBinaryOperator, which wraps their left and right operands.
                  if (filterCriteria is GroupOperator)
                  {
                        return HandleGroupOperator(filterCriteria as GroupOperator);
                  }

                  if (filterCriteria is BinaryOperator)
                  {
                        return HandleBinaryOperator(filterCriteria as BinaryOperator);
                  }

                  if (filterCriteria is BetweenOperator)
                  {
                        return HandleBetweenOperator(filterCriteria as BetweenOperator);
                  }

                  if (filterCriteria is UnaryOperator)
                  {
                        return HandleUnaryOperator(filterCriteria as UnaryOperator);
                  }

                  if (filterCriteria is InOperator)
                  {
                        return HandleInOperator(filterCriteria as InOperator);
                  }

                  if (filterCriteria is OperandProperty)
                  {
                        return HandleOperandProperty(filterCriteria as OperandProperty);
                  }

                  if (filterCriteria is ConstantValue)
                  {
                        return HandleConstantValue(filterCriteria as ConstantValue);
                  }

                  return new LormeNixDevExCriteriaProxyOperator(filterCriteria);
            }

            static LormeNixDevExCriteriaConstantValue HandleConstantValue(ConstantValue opProp)
            {
                  return new LormeNixDevExCriteriaConstantValue(opProp);
            }

            static LormeNixDevExCriteriaOperandProperty HandleOperandProperty(OperandProperty opProp)
            {
                  return new LormeNixDevExCriteriaOperandProperty(opProp);
            }

            static LormeNixDevExCriteriaInOperator HandleInOperator(InOperator inOp)
            {
                  LormeNixDevExCriteriaOperator leftOperand = CreateWrappedCriteria(inOp.LeftOperand);
                  // Operands are wrapped in the order the InOperator lists them, so positions line
                  // up with the original node.
                  System.Collections.Generic.List<LormeNixDevExCriteriaOperator> operands = new System.Collections.Generic.List<LormeNixDevExCriteriaOperator>();
                  foreach (DevExpress.Data.Filtering.CriteriaOperator op in inOp.Operands)
                  {
                        operands.Add(CreateWrappedCriteria(op));
                  }
                  return new LormeNixDevExCriteriaInOperator(inOp, leftOperand, operands);
            }

            static LormeNixDevExCriteriaUnaryOperator HandleUnaryOperator(UnaryOperator unaryOp)
            {
                  LormeNixDevExCriteriaOperator operand = CreateWrappedCriteria(unaryOp.Operand);
                  return new LormeNixDevExCriteriaUnaryOperator(unaryOp, operand);
            }

            static LormeNixDevExCriteriaBetweenOperator HandleBetweenOperator(BetweenOperator betweenOp)
            {
                  // The three parts are wrapped separately; their order does not matter, since
                  // each call reads only its own subtree.
                  LormeNixDevExCriteriaOperator beginExpression = CreateWrappedCriteria(betweenOp.BeginExpression);
                  LormeNixDevExCriteriaOperator endExpression = CreateWrappedCriteria(betweenOp.EndExpression);
                  LormeNixDevExCriteriaOperator testExpression = CreateWrappedCriteria(betweenOp.TestExpression);

                  return new LormeNixDevExCriteriaBetweenOperator(betweenOp, beginExpression, endExpression, testExpression);
            }

            static LormeNixDevExCriteriaGroupOperator HandleGroupOperator(GroupOperator groupOp)
            {
                  System.Collections.Generic.List<LormeNixDevExCriteriaOperator> operators = new System.Collections.Generic.List<LormeNixDevExCriteriaOperator>();
                  foreach (DevExpress.Data.Filtering.CriteriaOperator op in groupOp.Operands)
                  {
                        operators.Add(CreateWrappedCriteria(op));
                  }
                  return new LormeNixDevExCriteriaGroupOperator(groupOp, operators);
            }

            static LormeNixDevExCriteriaBinaryOperator HandleBinaryOperator(BinaryOperator binaryOp)
            {
                  LormeNixDevExCriteriaOperator leftOperand = CreateWrappedCriteria(binaryOp.LeftOperand);
                  LormeNixDevExCriteriaOperator rightOperand = CreateWrappedCriteria(binaryOp.RightOperand);

                  return new LormeNixDevExCriteriaBinaryOperator(binaryOp, leftOperand, rightOperand);
            }

            static void CriteriaOperator_UserValueToString(object sender, UserValueProcessingEventArgs e)
            {
                  // Null values are left unhandled, so DevExpress writes them its own way.
                  if (e.Value != null)
                  {
                        e.Data = e.Value.ToString();
                        // The type name is stored with the text so the value's type is recorded.
                        // For example, an int 42 gives Data "42" and a Tag that starts with
                        // "System.Int32,".
                        e.Tag = e.Value.GetType().AssemblyQualifiedName;
                        e.Handled = true;
                  }
            }
      }
}
