using System;
using System.Xml;

using global::System.Drawing;
using global::System.Runtime.Serialization;
namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Class which stores the value for an element of a Filter statement.
    /// </summary>
    [Serializable]
    internal class FilterValue : ReportLink
    {
        /// <summary>
        /// Holds the value of one filter element. FinalPass checks it for null because the setter
        /// can replace it with null.
        /// </summary>
        private Expression _expression;

        internal FilterValue(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) : 
            base(reportDefinition, reportLink)
        {
            // Parsed as Variant, so the value's type is not fixed when the definition is read.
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
