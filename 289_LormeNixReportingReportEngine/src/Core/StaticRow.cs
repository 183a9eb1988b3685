/*
 * Parses a static row element by reading its ReportItems child element and silently ignoring any
 * other child. FinalPass and LayoutFinalPass are passed on to those items. When no ReportItems
 * element exists, severity 8 is logged and both passes do nothing because the field stays null.
 */
using System;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;
namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    internal class StaticRow : ReportLink
    {
        ReportItems _reportItems;

        internal StaticRow(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) : 
            base(reportDefinition, reportLink)
        {
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNodeLoop.Name)
                {
                    case "ReportItems":
                        _reportItems = new ReportItems(reportDefinition, this, xNodeLoop);
                        break;
                    default:
                        break;
                }
            }
            // Checked after the loop so ReportItems may appear in any position among the children.
            if (_reportItems == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_StaticRow_RequiredElement"));

        }

        internal ReportItems ReportItems
        {
            get { return _reportItems; }
            set { _reportItems = value; }
        }

        internal override void FinalPass()
        {
            // Handle ReportItems
            _reportItems?.FinalPass();
        }
        internal override void LayoutFinalPass()
        {
            _reportItems?.LayoutFinalPass();
        }
    }

}
