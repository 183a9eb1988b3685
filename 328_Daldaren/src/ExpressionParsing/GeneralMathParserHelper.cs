/*
 * Extends the boolean parser helper with arithmetic. It adds the arithmetic symbols, parentheses
 * and comma to the token separators, and maps the four arithmetic symbols to their shared operator
 * instances. It also builds max, min and the trig, sqrt, ceil and floor function objects by name,
 * and reduces a flat token list in two precedence passes. Any lookup that does not match falls
 * through to the base implementation, so boolean operators and functions stay available.
 */
using System;
using System.Collections.Generic;
using LormeNix.Foundation.Units;

namespace Daldaren.ExpressionParsing
{
    public class GeneralMathParserHelper : BooleanParserHelper
    {
        public GeneralMathParserHelper()
        {
        }

        public override char[] Separators
        {
            get
            {
                // A fresh array is built on every read with the base separators first, so a caller
                // can change the result without affecting the helper.
                List<char> seps = new List<char>(base.Separators);
                seps.AddRange(new char[] { '+', '-', '*', '/', '(', ')', ',' });
                return seps.ToArray();
            }
        }

        public override bool GetOperator(string text, out object operatoR)
        {
            // Operator text is matched exactly; anything unmatched is passed to the base helper,
            // which then supplies both operatoR and the return value.
            switch (text)
            {
                case "+":
                    operatoR = PlusOperator.Singleton;
                    return true;
                case "-":
                    operatoR = MinusOperator.Singleton;
                    return true;
                case "*":
                    operatoR = MultiplyOperator.Singleton;
                    return true;
                case "/":
                    operatoR = DivideOperator.Singleton;
                    return true;
                default:
                    return base.GetOperator(text, out operatoR);
            }
        }

        public override bool GetBinaryFunction(string text, SimpleExpression s1, SimpleExpression s2, out object function)
        {
            // Function names are matched case-insensitively, so "MAX" and "Max" both yield a
            // MaxFunction over the two operands.
            switch (text.ToLower())
            {
                case "max":
                    function = new MaxFunction(s1, s2);
                    return true;
                case "min":
                    function = new MinFunction(s1, s2);
                    return true;
                default:
                    return base.GetBinaryFunction(text, s1, s2, out function);
            }
        }

        public override bool GetUnaryFunction(string text, SimpleExpression s1, out object function)
        {
            switch (text.ToLower())
            {
                case "asin":
                    function = new ASineFunction(s1);
                    return true;
                case "acos":
                    function = new ACosineFunction(s1);
                    return true;
                case "atan":
                    function = new ATangentFunction(s1);
                    return true;

                case "sin":
                    function = new SineFunction(s1);
                    return true;
                case "cos":
                    function = new CosineFunction(s1);
                    return true;
                case "tan":
                    function = new TangentFunction(s1);
                    return true;

                case "sqrt":
                    function = new SqrtFunction(s1);
                    return true;
                case "ceil":
                    function = new CeilFunction(s1);
                    return true;
                case "floor":
                    function = new FloorFunction(s1);
                    return true;

                default:
                    return base.GetUnaryFunction(text, s1, out function);
            }
        }

        public override SimpleExpression ParseSubExpression(object[] list)
        {
            // The list alternates operands and operators, so operators sit at odd indices 1, 3, 5
            // and so on. This first pass reduces only * and /, which gives them precedence over +
            // and -.
            int k = 1;
            while (k <= list.GetUpperBound(0))
            {
                if (list[k].GetType() == typeof(MultiplyOperator) || list[k].GetType() == typeof(DivideOperator))
                {
                    // The helper receives the list by reference and may replace it, so the scan
                    // restarts at index 1 instead of continuing from k.
                    ParseSubExpressionHelper(ref list, k);
                    k = 1;
                }
                else
                {
                    k += 2;
                }
            }
            // Second pass: with products and quotients already reduced, + and - are folded the
            // same way. For 2+3*4, the 3*4 was handled in the first pass before the addition.
            k = 1;
            while (k <= list.GetUpperBound(0))
            {
                if (list[k].GetType() == typeof(PlusOperator) || list[k].GetType() == typeof(MinusOperator))
                {
                    ParseSubExpressionHelper(ref list, k);
                    k = 1;
                }
                else
                {
                    k += 2;
                }
            }
            // Any operators still left in the list, such as comparisons or boolean ones, are
            // handled by the base class.
            return base.ParseSubExpression(list);
        }
    }
}
