/*
 * Parses a static member element, keeping only its Label child as a Variant-typed expression and
 * ignoring every other element. A missing label is logged at severity 8 and leaves _label null.
 * FinalPass then finalizes the label only when one was parsed.
 */
using System;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    internal class StaticMember : ReportLink
    {
        Expression _label;			// Display in the cell

        internal StaticMember(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) : base(reportDefinition, reportLink)
        {
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNodeLoop.Name)
                {
                    case "Label":
                        // Variant type leaves the label's result type open rather than fixing it
                        // as text or a number.
                        _label = new Expression(reportDefinition, this, xNodeLoop, ExpressionType.Variant);
                        break;
                    default:
                        break;
                }
            }
            if (_label == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_StaticMember_RequiredElement"));
        }


        internal Expression Label
        {
            get { return _label; }
            set { _label = value; }
        }

        internal override void FinalPass()
        {
            if (_label != null)
                _label.FinalPass();
        }
    }

}
