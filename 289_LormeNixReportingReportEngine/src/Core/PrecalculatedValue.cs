/*
 * Defines a named value computed during report processing: a string expression gives the name and
 * a variant expression gives the value. The constructor reads both from XML and logs what is
 * missing. FinalPass prepares the expressions. RunEvaluate evaluates them against a report and row
 * and stores the result on the report under the evaluated name.
 */
using System;
using System.Xml;
using System.Globalization;

using LormeNix.Reporting.ReportEngine.Expose;

namespace LormeNix.Reporting.ReportEngine.Core
{
    public class PrecalculatedValue : ReportLink
    {
        /// <summary>
        /// These tags are matched against each child's LocalName, so a namespace prefix on the
        /// element does not affect the match.
        /// </summary>
        internal const string ElementXmlTag = "PrecalculatedValue";
        internal const string NameXmlTag = "Name";
        internal const string ValueXmlTag = "Value";

        Expression _valueName;         // [String]
        Expression _valueExpression;   // [Variant]

        internal Expression ValueName { get { return _valueName; } 
            set { _valueName = value; } }
        internal Expression ValueExpression { get { return _valueExpression; } 
            set { _valueExpression = value; } }

        // Construct from Xml
        internal PrecalculatedValue(ReportDefn reportDefinition, ReportLink parent, XmlNode node) 
            : base(reportDefinition, parent)
        {
            // A null node is accepted; the checks below then log that the name is missing.
            if (node != null)
            {
                foreach (XmlNode p in node.ChildNodes)
                {
                    switch (p.LocalName)
                    {
                        case NameXmlTag:        // [String]
                            _valueName = new Expression(reportDefinition, this, p, ExpressionType.String);
                            break;
                        case ValueXmlTag:       // [Variant]
                            _valueExpression = new Expression(reportDefinition, this, p, ExpressionType.Variant);
                            break;
                        default:           // Unknown element
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.CurrentCulture, Resources.EngineResourceHelper.GetResourceString("RDLEngine_Element_UnknownElement"), p.Name, node.Name));
                            break;
                    }
                }
            }
            // A missing or blank name is logged and ends validation, so a missing value is
            // reported only when a name exists. The value message includes the name source.
            if (_valueName == null || string.IsNullOrWhiteSpace(_valueName.Source))
            {
                OwnerReport.Log.LogError(4, Resources.EngineResourceHelper.GetResourceString("RDLEngine_PrecalculatedValue_NoName"));
                return;
            }
            if (_valueExpression == null || string.IsNullOrWhiteSpace(_valueExpression.Source))
            {
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.CurrentCulture, Resources.EngineResourceHelper.GetResourceString("RDLEngine_PrecalculatedValue_NoValue"), this._valueName.Source));
            }
        }

        // Process the PrecalculatedValue via running the expression to obtain the value.
        //  Create (or update) the value given the name.
        internal void RunEvaluate(Report report, Row row)
        {
            // With either expression absent, nothing is evaluated or stored and no further error
            // is logged.
            if (_valueName != null && _valueExpression != null)
            {
                // The name is evaluated on every call, so its expression may give a different name
                // for each row. A blank result is logged and nothing is stored.
                string name = this._valueName.EvaluateString(report, row);
                if (string.IsNullOrWhiteSpace(name))
                {
                    report.Log.LogError(4, Resources.EngineResourceHelper.GetResourceString("RDLEngine_PrecalculatedValue_NoName"));
                    return;
                }
                object v = this._valueExpression.Evaluate(report, row);
                report.SetNamedValue(name, v, false);
            }
        }
    
        internal override void FinalPass()
        {
            this._valueName?.FinalPass();
            this._valueExpression?.FinalPass();

            return;
        }
    }
}
