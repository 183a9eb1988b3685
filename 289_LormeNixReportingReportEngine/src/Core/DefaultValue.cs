using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The default of a report parameter: values written in the definition, values read from a
    /// data set, the selected entry of a standard value list, or a named value of an embedded
    /// list. ValueSourceType says which; when not given it follows from the element present.
    /// </summary>
    [Serializable]
    public class DefaultValue : ReportLink
    {
        private const string ValueCacheName = "defaultvalue";

        private ValueSourceType _valueSourceType;
        private Values _valuesDefn;
        private DataSetReference _dataSetReference;
        private StandardValueListReference _standardValueListReference;
        private string _selectedStandardValueKey;
        private string _embeddedListName;
        private string _embeddedListValueName;

        /// <summary>
        /// The values written in the definition are read as expressions of the parameter's
        /// value type.
        /// </summary>
        internal DefaultValue(ReportDefn reportDefinition, ReportLink parent, XmlNode node, ExpressionType valueType)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "ValueSourceType":
                        if (Enum.TryParse(xNode.InnerText, out ValueSourceType sourceType))
                            _valueSourceType = sourceType;
                        break;
                    case "Values":
                        _valuesDefn = new Values(reportDefinition, this, xNode, valueType);
                        break;
                    case "DataSetReference":
                        _dataSetReference = new DataSetReference(reportDefinition, this, xNode);
                        break;
                    case "StandardValueListReference":
                        _standardValueListReference = new StandardValueListReference(reportDefinition, this, xNode);
                        break;
                    case "SelectedStandardValueKey":
                        _selectedStandardValueKey = xNode.InnerText;
                        break;
                    case "EmbeddedListName":
                        _embeddedListName = xNode.InnerText;
                        break;
                    case "EmbeddedListValueName":
                        _embeddedListValueName = xNode.InnerText;
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DefaultValue_UnknownElement"), xNode.Name));
                        break;
                }
            }

            _valueSourceType = ValueSources.Resolve(_valueSourceType, _values, _dataSetReference, _standardValueListReference, _embeddedListName);
            if (_valueSourceType == ValueSourceType.None && node.HasChildNodes)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_DefaultValue_RequiredElement"));
        }

        #region Properties
        internal ValueSourceType ValueSourceType { get { return _valueSourceType; } set { _valueSourceType = value; } }

        /// <summary>
        /// The values written in the definition, or null when there are none.
        /// </summary>
        /// <summary>
        /// The values as written (the designer edits them in place), or null.
        /// </summary>
        internal Values Values { get { return _valuesDefn; } set { _valuesDefn = value; } }

        private List<Expression> _values { get { return _valuesDefn?.Items; } }

        internal StandardValueListReference StandardValueListReference { get { return _standardValueListReference; } set { _standardValueListReference = value; } }

        internal string SelectedStandardValueKey { get { return _selectedStandardValueKey; } set { _selectedStandardValueKey = value; } }
        #endregion

        internal override void FinalPass()
        {
            if (_values != null)
            {
                foreach (Expression value in _values)
                    value.FinalPass();
            }
            _dataSetReference?.FinalPass();
            _standardValueListReference?.FinalPass();
        }

        /// <summary>
        /// The default values from the source in use, kept for the run; null when the source
        /// gives none.
        /// </summary>
        internal object[] GetValue(Report report)
        {
            object[] result = report == null ? null : report.Cache.Get(this, ValueCacheName) as object[];
            if (result != null)
                return result;

            switch (_valueSourceType)
            {
                case ValueSourceType.Internal:
                    result = new object[_values.Count];
                    for (int i = 0; i < _values.Count; i++)
                        result[i] = _values[i].Evaluate(report, null);
                    break;
                case ValueSourceType.DataSet:
                    if (report != null)
                        _dataSetReference.SupplyValues(report, out string[] _, out result);
                    break;
                case ValueSourceType.StandardValueList:
                    if (!_standardValueListReference.TryGetStandardValue(report, _selectedStandardValueKey, out result))
                        result = null;
                    break;
                case ValueSourceType.EmbeddedValueList:
                    EmbeddedValueList list = OwnerReport.LUEmbeddedValueLists[_embeddedListName] as EmbeddedValueList;
                    if (list == null || !list.TryGetEmbeddedValue(report, _embeddedListValueName, out result))
                        result = null;
                    break;
            }
            if (result != null && report != null)
                report.Cache.AddReplace(this, ValueCacheName, result);
            return result;
        }

        /// <summary>
        /// Forgets the values kept for the run, so the next request reads the source again.
        /// </summary>
        internal void FlushCachedValues(Report report)
        {
            report.Cache.Remove(this, ValueCacheName);
            _dataSetReference?.ClearCache(report);
            _standardValueListReference?.FlushCachedValues(report);
        }

        /// <summary>
        /// Writes the source type and the part of the definition that source uses.
        /// </summary>
        internal void CreatePackageXml(XmlWriter writer, string containerElementName)
        {
            writer.WriteStartElement(containerElementName);
            writer.WriteElementString("ValueSourceType", _valueSourceType.ToString());
            switch (_valueSourceType)
            {
                case ValueSourceType.Internal:
                    writer.WriteStartElement("Values");
                    foreach (Expression value in _values)
                        writer.WriteElementString("Value", value.Source);
                    writer.WriteEndElement();
                    break;
                case ValueSourceType.DataSet:
                    _dataSetReference.CreatePackageXml(writer);
                    break;
                case ValueSourceType.StandardValueList:
                    _standardValueListReference.CreatePackageXml(writer, "StandardValueListReference");
                    if (_selectedStandardValueKey != null)
                        writer.WriteElementString("SelectedStandardValueKey", _selectedStandardValueKey);
                    break;
                case ValueSourceType.EmbeddedValueList:
                    writer.WriteElementString("EmbeddedListName", _embeddedListName);
                    if (_embeddedListValueName != null)
                        writer.WriteElementString("EmbeddedListValueName", _embeddedListValueName);
                    break;
            }
            writer.WriteEndElement();
        }

        internal DataSetReference DataSetReference { get { return _dataSetReference; } set { _dataSetReference = value; } }

        internal string EmbeddedListName { get { return _embeddedListName; } set { _embeddedListName = value; } }

        internal string EmbeddedListValueName { get { return _embeddedListValueName; } set { _embeddedListValueName = value; } }
    }
}
