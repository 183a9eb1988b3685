/*
 * Reads a list of PrecalculatedValue elements from an XML node and drives them as a group.
 * Evaluation and the final pass go to each entry in the order it appeared in the XML. When a key
 * is repeated, the earlier entry's value is therefore the one kept in each chunk.
 */
using System.Collections.Generic;
using System.Xml;
using System.Globalization;
using LormeNix.Reporting.ReportEngine.Common;


namespace LormeNix.Reporting.ReportEngine.Core
{
	public class PrecalculatedValues : ReportLink
	{
        public const string ElementXmlTag = "PrecalculatedValues";
        internal const string BeforePrecalcValuesXmlTag = "BeforePrecalculatedValues";
        internal const string AfterPrecalcValuesXmlTag = "AfterPrecalculatedValues";
        internal const string BeforeRowPrecalcValuesXmlTag = "BeforeRowPrecalculatedValues";
        internal const string AfterRowPrecalcValuesXmlTag = "AfterRowPrecalculatedValues";

        private List<PrecalculatedValue> _values;
        public List<PrecalculatedValue> Values
        {
            get
            {
                return _values;
            }
        }

        internal PrecalculatedValues(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            _values = new List<PrecalculatedValue>();

            // A null node yields an empty list, so RunEvaluate and FinalPass then do nothing.
            if (node != null)
            {
                foreach (XmlNode n in node.ChildNodes)
                {
                    // Any other child node is logged as error 4 with its name and the parent's
                    // name, then skipped.
                    if (n.LocalName == PrecalculatedValue.ElementXmlTag)
                    {
                        PrecalculatedValue precalculatedValue = new PrecalculatedValue(reportDefinition, this, n);
                        _values.Add(precalculatedValue);
                    }
                    else
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.CurrentCulture, Resources.EngineResourceHelper.GetResourceString("RDLEngine_Element_UnknownElement"), n.Name, node.Name));
                }
            }
        }

        internal void RunEvaluate(Report report, Row row)
        {
			foreach (PrecalculatedValue v in _values)
				v.RunEvaluate(report, row);
        }

        internal override void FinalPass()
        {
            foreach (PrecalculatedValue v in _values)
                v.FinalPass();
        }
    }
}
