using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Values read from a data set of the report: the ValueField of each row, shown by its
    /// LabelField (or by the value itself), distinct and sorted when asked.
    /// </summary>
    [Serializable]
    public class DataSetReference : ReportLink, ICacheData
    {
        private const string DisplayCacheName = "datasetreferencedisplay";
        private const string DataCacheName = "datasetreferencedata";

        private string _dataSetName;
        private string _valueField;
        private string _labelField;
        private bool _returnDistinctValues;
        private DataSetReferenceSortOrder _sortOrder;
        [NonSerialized]
        private DataSetDefn _dataSet;

        internal DataSetReference(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "DataSetName":
                        _dataSetName = xNode.InnerText;
                        break;
                    case "ValueField":
                        _valueField = xNode.InnerText;
                        break;
                    case "LabelField":
                        _labelField = xNode.InnerText;
                        break;
                    case "ReturnDistinctValues":
                        _returnDistinctValues = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "SortOrder":
                        if (!Enum.TryParse(xNode.InnerText, true, out _sortOrder))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSetReference_Unknown"), xNode.InnerText));
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSetReference_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (string.IsNullOrEmpty(_dataSetName))
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_DataSetReference_RequiredDataSetName"));
            if (string.IsNullOrEmpty(_valueField))
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_DataSetReference_RequiredValueField"));
            OwnerReport.DataCache.Add(this);
        }

        /// <summary>
        /// Finds the data set and checks that it has the fields named.
        /// </summary>
        internal override void FinalPass()
        {
            _dataSet = OwnerReport.DataSetsDefn == null || _dataSetName == null ? null : OwnerReport.DataSetsDefn[_dataSetName];
            if (_dataSet == null)
            {
                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSetReference_UnknownDataSet"), _dataSetName));
                return;
            }
            if (_valueField != null && (_dataSet.Fields == null || _dataSet.Fields[_valueField] == null))
                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSetReference_UnknownField"), _valueField, _dataSetName));
            if (_labelField != null && (_dataSet.Fields == null || _dataSet.Fields[_labelField] == null))
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSetReference_UnknownLabelField"), _labelField, _dataSetName));
        }

        /// <summary>
        /// The values and labels of the data set's rows (read for the run when not read yet),
        /// kept for the run until the data set is read again.
        /// </summary>
        internal void SupplyValues(Report report, out string[] displayValues, out object[] dataValues)
        {
            displayValues = report.Cache.Get(this, DisplayCacheName) as string[];
            dataValues = report.Cache.Get(this, DataCacheName) as object[];
            if (displayValues != null && dataValues != null)
                return;

            var pairs = new List<KeyValuePair<string, object>>();
            if (_dataSet != null)
            {
                _dataSet.GetData(report);
                Rows rows = _dataSet.GetRows(report);
                Field valueField = _dataSet.Fields == null ? null : _dataSet.Fields[_valueField];
                Field labelField = _labelField == null || _dataSet.Fields == null ? null : _dataSet.Fields[_labelField];
                if (rows != null && valueField != null)
                {
                    foreach (Row row in rows.Data)
                    {
                        object value = FieldValue(row, valueField);
                        object label = labelField == null ? value : FieldValue(row, labelField);
                        pairs.Add(new KeyValuePair<string, object>(Convert.ToString(label, CultureInfo.CurrentCulture), value));
                    }
                }
            }
            if (_returnDistinctValues)
                pairs = pairs.GroupBy(p => p.Value).Select(g => g.First()).ToList();
            if (_sortOrder == DataSetReferenceSortOrder.Ascending)
                pairs = pairs.OrderBy(p => p.Key, StringComparer.CurrentCulture).ToList();
            else if (_sortOrder == DataSetReferenceSortOrder.Descending)
                pairs = pairs.OrderByDescending(p => p.Key, StringComparer.CurrentCulture).ToList();

            displayValues = pairs.Select(p => p.Key).ToArray();
            dataValues = pairs.Select(p => p.Value).ToArray();
            report.Cache.AddReplace(this, DisplayCacheName, displayValues);
            report.Cache.AddReplace(this, DataCacheName, dataValues);
        }

        private static object FieldValue(Row row, Field field)
        {
            return row.Data == null || field.ColumnNumber >= row.Data.Length ? null : row.Data[field.ColumnNumber];
        }

        public void ClearCache(Report report)
        {
            report.Cache.Remove(this, DisplayCacheName);
            report.Cache.Remove(this, DataCacheName);
        }

        internal void CreatePackageXml(XmlWriter writer)
        {
            writer.WriteStartElement("DataSetReference");
            writer.WriteElementString("DataSetName", _dataSetName);
            writer.WriteElementString("ValueField", _valueField);
            if (_labelField != null)
                writer.WriteElementString("LabelField", _labelField);
            if (_returnDistinctValues)
                writer.WriteElementString("ReturnDistinctValues", "true");
            if (_sortOrder != DataSetReferenceSortOrder.Default)
                writer.WriteElementString("SortOrder", _sortOrder.ToString());
            writer.WriteEndElement();
        }

        internal string DataSetName { get { return _dataSetName; } set { _dataSetName = value; } }

        /// <summary>
        /// The type of the value field's data; Empty when the data set or the field is not known.
        /// </summary>
        internal TypeCode TypeValueField
        {
            get
            {
                DataSetDefn dataSet = _dataSet ?? (OwnerReport.DataSetsDefn == null || _dataSetName == null ? null : OwnerReport.DataSetsDefn[_dataSetName]);
                Field valueField = dataSet == null || dataSet.Fields == null || _valueField == null ? null : dataSet.Fields[_valueField];
                return valueField == null ? TypeCode.Empty : valueField.Type;
            }
        }

        internal string LabelField { get { return _labelField; } set { _labelField = value; } }

        internal bool ReturnDistinctValues { get { return _returnDistinctValues; } set { _returnDistinctValues = value; } }

        internal DataSetReferenceSortOrder SortOrder { get { return _sortOrder; } set { _sortOrder = value; } }

        internal string ValueField { get { return _valueField; } set { _valueField = value; } }
    }
}
