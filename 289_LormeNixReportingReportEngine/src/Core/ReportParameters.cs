using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The ReportParameters of a definition, by name in the order written.
    /// </summary>
    [Serializable]
    internal class ReportParameters : ReportLink, IEnumerable<ReportParameter>
    {
        private readonly OrderedDictionary _items = new OrderedDictionary(StringComparer.Ordinal);

        internal ReportParameters(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name != "ReportParameter")
                {
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ReportDefn_UnknownElement"), xNode.Name));
                    continue;
                }
                ReportParameter parameter = new ReportParameter(reportDefinition, this, xNode);
                if (parameter.Name != null && !_items.Contains(parameter.Name.Nm))
                    _items.Add(parameter.Name.Nm, parameter);
            }
        }

        internal OrderedDictionary Items { get { return _items; } }

        /// <summary>
        /// The parameters in the order written.
        /// </summary>
        public IEnumerator<ReportParameter> GetEnumerator()
        {
            foreach (ReportParameter parameter in _items.Values)
                yield return parameter;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal ReportParameter FindReportParameterByName(string name)
        {
            return name == null ? null : _items[name] as ReportParameter;
        }

        internal override void FinalPass()
        {
            foreach (ReportParameter parameter in _items.Values)
                parameter.FinalPass();
        }
    }
}
