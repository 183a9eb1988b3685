/*
 * Holds an optional boolean expression parsed from an XML node and decides whether a page break
 * happens for a given report and row. A missing node leaves the expression null, which means no
 * break; FinalPass resolves the expression before it is evaluated.
 */
using System;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    internal class PageBreakVisibility : ReportLink
    {
        Expression _visible;

        internal PageBreakVisibility(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink)
        {
            if (node != null)
                _visible = new Expression(reportDefinition, this, node, ExpressionType.Boolean);
        }

        internal Expression Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        internal override void FinalPass()
        {
            if (_visible != null)
                _visible.FinalPass();
            return;
        }

        internal bool IsVisible(Report report, Row row)
        {
            if (_visible == null)
                return false;
            return _visible.EvaluateBoolean(report, row);
        }

        internal static bool SafeIsVisible(PageBreakVisibility visibility, Report report, Row row)
        {
            // A null setting counts as no break, so callers need not check for its absence.
            return visibility != null && visibility.IsVisible(report, row);
        }
    }
}
