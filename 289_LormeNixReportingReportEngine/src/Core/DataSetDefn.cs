using System;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A DataSet of the definition: its query, fields, filters and the values worked out once
    /// its rows are read. The rows of a run are kept in the report's cache.
    /// </summary>
    [Serializable]
    internal class DataSetDefn : ReportLink
    {
        private const string RowsCacheName = "datasetrows";

        private Name _name;
        private Query _query;
        private Fields _fields;
        private Filters _filters;
        private PrecalculatedValues _precalculatedValues;
        private TrueFalseAutoEnum _caseSensitivity = TrueFalseAutoEnum.True;
        private TrueFalseAutoEnum _accentSensitivity = TrueFalseAutoEnum.False;
        private TrueFalseAutoEnum _kanatypeSensitivity = TrueFalseAutoEnum.False;
        private TrueFalseAutoEnum _widthSensitivity = TrueFalseAutoEnum.False;
        private string _xmlRowFile;
        private string _collation;
        private bool _usesExternalFiltering;
        private bool _treatMissingFieldsAsWarnings;
        private Expression _rowKey;
        private string _xmlRowData;

        internal DataSetDefn(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            XmlAttribute nameAttribute = node.Attributes == null ? null : node.Attributes["Name"];
            if (nameAttribute != null)
                _name = new Name(nameAttribute.Value);
            else
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_DataSetDefn_RequiredName"));

            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.LocalName)
                {
                    case "Query":
                        _query = new Query(reportDefinition, this, xNode);
                        break;
                    case "Fields":
                        _fields = new Fields(reportDefinition, this, xNode);
                        break;
                    case "Filters":
                        _filters = new Filters(reportDefinition, this, xNode);
                        break;
                    case PrecalculatedValues.ElementXmlTag:
                        _precalculatedValues = new PrecalculatedValues(reportDefinition, this, xNode);
                        break;
                    case "CaseSensitivity":
                        _caseSensitivity = TrueFalseAuto.GetStyle(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "Collation":
                        _collation = xNode.InnerText;
                        break;
                    // Comparisons of text follow CaseSensitivity alone; these are kept for the designer.
                    case "AccentSensitivity":
                        _accentSensitivity = TrueFalseAuto.GetStyle(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "KanatypeSensitivity":
                        _kanatypeSensitivity = TrueFalseAuto.GetStyle(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "WidthSensitivity":
                        _widthSensitivity = TrueFalseAuto.GetStyle(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "XmlRowFile":
                        _xmlRowFile = xNode.InnerText;
                        break;
                    case "UsesExternalFiltering":
                        _usesExternalFiltering = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "TreatMissingFieldsAsWarnings":
                        _treatMissingFieldsAsWarnings = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "RowKey":
                        _rowKey = new Expression(reportDefinition, this, xNode, ExpressionType.Integer);
                        break;
                    case "Rows":
                        _xmlRowData = xNode.OuterXml;
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSetDefn_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_query == null && _xmlRowData == null)
                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSetDefn_QueryError"), _name == null ? null : _name.Nm));
        }

        internal Name Name { get { return _name; } set { _name = value; } }

        internal Query Query { get { return _query; } set { _query = value; } }

        internal Fields Fields { get { return _fields; } set { _fields = value; } }

        internal Filters Filters { get { return _filters; } set { _filters = value; } }

        internal PrecalculatedValues PrecalculatedValues { get { return _precalculatedValues; } set { _precalculatedValues = value; } }

        internal bool IsCaseSensitive { get { return _caseSensitivity != TrueFalseAutoEnum.False; } }

        internal TrueFalseAutoEnum AccentSensitivity { get { return _accentSensitivity; } set { _accentSensitivity = value; } }

        internal TrueFalseAutoEnum KanatypeSensitivity { get { return _kanatypeSensitivity; } set { _kanatypeSensitivity = value; } }

        internal TrueFalseAutoEnum WidthSensitivity { get { return _widthSensitivity; } set { _widthSensitivity = value; } }

        /// <summary>
        /// The file of XML rows the designer previews the data set from.
        /// </summary>
        internal string XmlRowFile { get { return _xmlRowFile; } set { _xmlRowFile = value; } }

        internal string Collation { get { return _collation; } set { _collation = value; } }

        internal bool UsesExternalFiltering { get { return _usesExternalFiltering; } set { _usesExternalFiltering = value; } }

        internal bool TreatMissingFieldsAsWarnings { get { return _treatMissingFieldsAsWarnings; } set { _treatMissingFieldsAsWarnings = value; } }

        internal Expression RowKey { get { return _rowKey; } set { _rowKey = value; } }

        /// <summary>
        /// Rows written into the definition itself, read in place of the query's.
        /// </summary>
        internal string XmlRowData { get { return _xmlRowData; } set { _xmlRowData = value; } }

        internal override void FinalPass()
        {
            if (_query != null)
                _query.FinalPass();
            if (_fields != null)
                _fields.FinalPass();
            if (_filters != null)
                _filters.FinalPass();
            if (_precalculatedValues != null)
                _precalculatedValues.FinalPass();
        }

        /// <summary>
        /// Reads the rows of the run, unless the run was given rows of its own, and works out
        /// the data set's precalculated values over them.
        /// </summary>
        internal void GetData(Report report)
        {
            Rows rows = GetRows(report);
            if (rows == null)
            {
                if (_xmlRowData != null)
                {
                    XmlDocument document = new XmlDocument();
                    document.LoadXml(_xmlRowData);
                    rows = Query.ReadXmlRows(report, this, document, _fields, _filters);
                }
                else if (_query != null)
                {
                    rows = _query.GetData(report, this);
                }
                else
                {
                    rows = new Rows(report, null);
                }
                SetRows(report, rows);
            }
            if (_precalculatedValues != null)
                _precalculatedValues.RunEvaluate(report, rows.Data.Count > 0 ? rows.Data[0] : null);
        }

        /// <summary>
        /// The rows of the run, or null before they are read.
        /// </summary>
        internal Rows GetRows(Report report)
        {
            return report == null ? null : report.Cache.Get(this, RowsCacheName) as Rows;
        }

        internal void SetRows(Report report, Rows rows)
        {
            report.Cache.AddReplace(this, RowsCacheName, rows);
            foreach (ICacheData cached in OwnerReport.DataCache)
                cached.ClearCache(report);
        }

        internal TrueFalseAutoEnum CaseSensitivity { get { return _caseSensitivity; } set { _caseSensitivity = value; } }
    }
}
