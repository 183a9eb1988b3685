/*
 * Represents a binary size-expression node made of two operand subexpressions and one operator
 * taken from a lexer token. Evaluation, error collection, cloning and display text all recurse
 * into the left operand, then the right, and combine the results. Building a node clears the
 * top-level flag on both children, which is why their display text comes out in parentheses and
 * without a leading '@'.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    internal class RSizeArithmeticExpression: RSizeExpression
    {
        private readonly RSizeExpression _lhs;
        private readonly RSizeExpression _rhs;
        private readonly RSizeTokenType _operator;
        private readonly string _operatorString;
        /// <summary>
        /// Set only when the operator token is not +, -, * or /. It is then reported by GetErrors
        /// and GetDesignTimeErrors, while evaluation falls back to returning the left value.
        /// </summary>
        private readonly string _error;

        internal RSizeArithmeticExpression(RSizeExpression lhs, RSizeToken operatorToken, RSizeExpression rhs)
        {
            _lhs = lhs;
            _operatorString = operatorToken.Text;
            _operator = operatorToken.TokenType;
            _rhs = rhs;

            // Children must not render their own '@' prefix and must be wrapped in parentheses
            // when shown, so their flag is cleared; this changes the very objects passed in.
            _lhs.IsTopLevel = false;
            _rhs.IsTopLevel = false;

            if (_operator != RSizeTokenType.Plus &&
                _operator != RSizeTokenType.Minus &&
                _operator != RSizeTokenType.Star &&
                _operator != RSizeTokenType.Divide)
            {
                _error = String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_RSize_IllegalOperator"), _operatorString);
            }
        }

        /// <summary>
        /// Used by Clone, MakeComposedReportExpression and the factory helpers, which supply
        /// operands that are already copied, so the operator is not validated again and the stored
        /// error is carried over as is.
        /// </summary>
        private RSizeArithmeticExpression(RSizeExpression lhs, RSizeExpression rhs, RSizeTokenType operatorType, string operatorString, string error)
        {
            _lhs = lhs;
            _rhs = rhs;
            _operator = operatorType;
            _operatorString = operatorString;
            _error = error;

            _lhs.IsTopLevel = false;
            _rhs.IsTopLevel = false;
        }

        internal override bool IsExpression()
        {
            return true;
        }

        internal override bool IsRelative()
        {
            return _lhs.IsRelative() || _rhs.IsRelative();
        }

        internal override double Evaluate()
        {
            var lhsValue = _lhs.Evaluate();
            var rhsValue = _rhs.Evaluate();
            
            return PerformOperatorCalculation(lhsValue, rhsValue);
        }

        internal override double EvaluateRelative(ReportLink reportLink, RelativeTo relativeTo, ISizeScope sizeScope)
        {
            var lhsValue = _lhs.EvaluateRelative(reportLink, relativeTo, sizeScope);
            var rhsValue = _rhs.EvaluateRelative(reportLink, relativeTo, sizeScope);

            return PerformOperatorCalculation(lhsValue, rhsValue);
        }

        /// <summary>
        /// Errors are appended in infix order: the left operand's, then this node's operator error,
        /// then the right operand's.
        /// </summary>
        internal override void GetErrors(List<string> errors)
        {
            _lhs.GetErrors(errors);
            if (_error != null)
                errors.Add(_error);
            _rhs.GetErrors(errors);
        }

        internal override void GetDesignTimeErrors(List<string> errors)
        {
            _lhs.GetDesignTimeErrors(errors);
            if (_error != null)
                errors.Add(_error);
            _rhs.GetDesignTimeErrors(errors);
        }

        /// <summary>
        /// Deep copy: both operands are cloned, so changing the copy's flags or children leaves
        /// this tree untouched.
        /// </summary>
        internal override RSizeExpression Clone()
        {
            return new RSizeArithmeticExpression(_lhs.Clone(), _rhs.Clone(), _operator, _operatorString, _error);
        }

        internal override RSizeExpression MakeComposedReportExpression()
        {
            return new RSizeArithmeticExpression(_lhs.MakeComposedReportExpression(), _rhs.MakeComposedReportExpression(), _operator, _operatorString, _error);
        }

        internal override void BuildOriginal(StringBuilder builder)
        {
            BuildDisplayText(builder, CultureInfo.InvariantCulture);
        }

        internal override void BuildDisplayText(StringBuilder builder, CultureInfo cultureInfo)
        {
            base.BuildDisplayText(builder, cultureInfo);

            // Example: for (2 + 3) * 4 at top level, the outer node writes '@' through the base
            // call and no parentheses, and the inner sum writes '(2 + 3)', giving '@(2 + 3) * 4'.
            if (!_isTopLevel)
                builder.Append('(');

            _lhs.BuildDisplayText(builder, cultureInfo);
            builder.AppendFormat(" {0} ", _operatorString);
            _rhs.BuildDisplayText(builder, cultureInfo);

            if (!_isTopLevel)
                builder.Append(')');
        }

        /// <summary>
        /// Operands are cloned before wrapping because the constructor clears IsTopLevel on them;
        /// without the copies the caller's expressions would lose their '@' and gain parentheses in
        /// their display text.
        /// </summary>
        internal static RSizeExpression GetSumOf(RSizeExpression lhs, RSizeExpression rhs)
        {
            return new RSizeArithmeticExpression(lhs.Clone(), rhs.Clone(), RSizeTokenType.Plus, "+", null);
        }

        internal static RSizeExpression GetSubtractionOf(RSizeExpression lhs, RSizeExpression rhs)
        {
            return new RSizeArithmeticExpression(lhs.Clone(), rhs.Clone(), RSizeTokenType.Minus, "-", null);
        }

        private double PerformOperatorCalculation(double lhsValue, double rhsValue)
        {
            // Because the result starts from the left value, an operator outside the four
            // arithmetic cases yields the left operand unchanged.
            var result = lhsValue;
            
            switch (_operator)
            {
                case RSizeTokenType.Divide:
                    // Division by zero returns the left operand instead of infinity or NaN, e.g. 5
                    // / 0 evaluates to 5.
                    result = rhsValue == 0 ? lhsValue : lhsValue / rhsValue;
                    break;
                case RSizeTokenType.Star:
                    result = lhsValue * rhsValue;
                    break;
                case RSizeTokenType.Plus:
                    result = lhsValue + rhsValue;
                    break;
                case RSizeTokenType.Minus:
                    result = lhsValue - rhsValue;
                    break;
            }

            return result;
        }
    }
}
