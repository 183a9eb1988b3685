using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Localization;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A list of values, each with its label, written out in the definition (a ParameterValues
    /// element holding ParameterValue elements).
    /// </summary>
    [Serializable]
    public class ParameterValues : ReportLink
    {
        private readonly List<ParameterValue> _items = new List<ParameterValue>();

        internal ParameterValues(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == "ParameterValue")
                    _items.Add(new ParameterValue(reportDefinition, this, xNode));
                else
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ParameterValues_UnknownElement"), xNode.Name));
            }
            if (_items.Count == 0)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_ParameterValues_RequiredElement"));
        }

        /// <summary>
        /// The values in the order written, which the designer edits in place.
        /// </summary>
        internal List<ParameterValue> Items { get { return _items; } }

        internal override void FinalPass()
        {
            foreach (ParameterValue item in _items)
                item.FinalPass();
        }

        /// <summary>
        /// The values and their labels, in the order written: a value without a label is shown
        /// as its text, and a label is translated when the report has a translation for it.
        /// </summary>
        internal void SupplyValues(Report report, out string[] displayValues, out object[] dataValues)
        {
            displayValues = new string[_items.Count];
            dataValues = new object[_items.Count];
            for (int i = 0; i < _items.Count; i++)
            {
                ParameterValue item = _items[i];
                object value = item.Value == null ? null : item.Value.Evaluate(report, null);
                dataValues[i] = value;
                string label = item.Label == null ? Convert.ToString(value, CultureInfo.CurrentCulture) : item.Label.EvaluateString(report, null);
                if (item.LabelLocalizationKey != null)
                    label = LocalizationManager.ApplyLocalization(report, item.LabelLocalizationKey, label);
                displayValues[i] = label;
            }
        }

        /// <summary>
        /// Notes each label under its key for translation, numbered from 0.
        /// </summary>
        internal void UpdateLocalization(string parameterName)
        {
            for (int i = 0; i < _items.Count; i++)
                _items[i].UpdateLocalization(parameterName, i);
        }

        internal void CreatePackageXml(XmlWriter writer)
        {
            writer.WriteStartElement("ParameterValues");
            foreach (ParameterValue item in _items)
                item.CreatePackageXml(writer, "ParameterValue");
            writer.WriteEndElement();
        }
    }
}
