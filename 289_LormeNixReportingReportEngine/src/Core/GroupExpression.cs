using System;
using System.Xml;

using global::System.Drawing;
using global::System.Runtime.Serialization;
namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    ///   Class which stores an expression of a grouping.
    /// </summary>
    /// 
    [Serializable]
    internal class GroupExpression : ReportLink
    {
        /// <summary>
        /// Holds one grouping key. FinalPass checks it for null because the setter can replace it
        /// with null.
        /// </summary>
        Expression _expression;

        internal GroupExpression(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) : 
            base(reportDefinition, reportLink)
        {
            // Parsed as Variant, so the key's type is not fixed when the definition is read.
            _expression = new Expression(reportDefinition, this, node, ExpressionType.Variant);
        }

        internal Expression Expression
        {
            get { return _expression; }
            set { _expression = value; }
        }

        /// <summary>
        /// Called prior to running the report to complete the expression.
        /// </summary>
        internal override void FinalPass()
        {
            if (_expression != null)
                _expression.FinalPass();
            return;
        }
    }
}
