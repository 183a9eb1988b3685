/*
 * Abstract base of the size-expression tree. Leaves and operator nodes override evaluation, error
 * collection, cloning and text building. The base supplies error helpers that return lists, the
 * '@' prefix for top-level expressions, and ToString built on BuildDisplayText.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace LormeNix.Reporting.ReportEngine.Core
{
    internal abstract class RSizeExpression
    {
        /// <summary>
        /// True for a freshly created node; a parent operator node clears it on its operands, so
        /// only the root prints '@' and nested nodes get parentheses.
        /// </summary>
        protected bool _isTopLevel;

        protected RSizeExpression()
        {
            _isTopLevel = true;
        }

        internal bool IsTopLevel
        {
            get { return _isTopLevel; }
            set { _isTopLevel = value; }
        }

        internal virtual bool IsExpression()
        {
            return false;
        }

        internal virtual bool IsRelative()
        {
            return false;
        }

        internal virtual bool IsStarSize()
        {
            return false;
        }

        internal virtual double StarSizeMagnitude()
        {
            return 0;
        }

        internal abstract double Evaluate();
        internal abstract double EvaluateRelative(ReportLink reportLink, RelativeTo relativeTo, ISizeScope sizeScope);

        /// <summary>
        /// Collects errors recursively into a fresh list and trims its capacity before returning
        /// it; the list is empty when no node reports an error.
        /// </summary>
        internal List<string> GetErrors()
        {
            var result = new List<string>();
            GetErrors(result);
            result.TrimExcess();
            return result;
        }
        internal abstract void GetErrors(List<string> errors);

        internal List<string> GetDesignTimeErrors()
        {
            var result = new List<string>();
            GetDesignTimeErrors(result);
            result.TrimExcess();
            return result;
        }
        internal abstract void GetDesignTimeErrors(List<string> errors);

        internal abstract RSizeExpression Clone();
        internal abstract RSizeExpression MakeComposedReportExpression();
        internal abstract void BuildOriginal(StringBuilder builder);

        /// <summary>
        /// Overrides call this first so the '@' comes before any other text, and only when the node
        /// is both top level and reports itself as an expression.
        /// </summary>
        internal virtual void BuildDisplayText(StringBuilder builder, CultureInfo cultureInfo)
        {
            if ((_isTopLevel) && (IsExpression()))
                builder.Append('@');
        }

        internal string ToString(CultureInfo cultureInfo)
        {
            StringBuilder result = new StringBuilder();
            BuildDisplayText(result, cultureInfo);
            return result.ToString();
        }

        public override string ToString()
        {
            return ToString(CultureInfo.InvariantCulture);
        }
    }
}
