using System;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The values a report parameter may take, with the label each is shown by: values written
    /// in the definition, values read from a data set, a standard value list or an embedded
    /// list. ValuesSourceType says which; when not given it follows from the element present.
    /// </summary>
    [Serializable]
    public class ValidValues : ReportLink
    {
        private ValueSourceType _valuesSourceType;
        private ParameterValues _parameterValues;
        private DataSetReference _dataSetReference;
        private StandardValueListReference _standardValueListReference;
        private string _embeddedListName;
        private FileNameListReference _fileNameListReference;

        internal ValidValues(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "ValuesSourceType":
                        if (Enum.TryParse(xNode.InnerText, out ValueSourceType sourceType))
                            _valuesSourceType = sourceType;
                        break;
                    case "ParameterValues":
                        _parameterValues = new ParameterValues(reportDefinition, this, xNode);
                        break;
                    case "DataSetReference":
                        _dataSetReference = new DataSetReference(reportDefinition, this, xNode);
                        break;
                    case "StandardValueListReference":
                        _standardValueListReference = new StandardValueListReference(reportDefinition, this, xNode);
                        break;
                    case "EmbeddedListName":
                        _embeddedListName = xNode.InnerText;
                        break;
                    case "FileNameListReference":
                        _fileNameListReference = new FileNameListReference(reportDefinition, this, xNode);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ValidValues_UnknownElement"), xNode.Name));
                        break;
                }
            }

            _valuesSourceType = ValueSources.Resolve(_valuesSourceType, _parameterValues, _dataSetReference, _standardValueListReference, _embeddedListName);
            if (_valuesSourceType == ValueSourceType.None && node.HasChildNodes)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_ValidValues_RequiredElement"));
        }

        #region Properties
        internal ValueSourceType ValuesSourceType { get { return _valuesSourceType; } set { _valuesSourceType = value; } }

        internal DataSetReference DataSetReference { get { return _dataSetReference; } set { _dataSetReference = value; } }

        internal StandardValueListReference StandardValueListReference { get { return _standardValueListReference; } set { _standardValueListReference = value; } }
        #endregion

        internal override void FinalPass()
        {
            _parameterValues?.FinalPass();
            _dataSetReference?.FinalPass();
            _standardValueListReference?.FinalPass();
        }

        /// <summary>
        /// The values, in the order of their labels; empty when there is no source.
        /// </summary>
        internal object[] DataValues(Report report)
        {
            Supply(report, out string[] _, out object[] dataValues);
            return dataValues;
        }

        /// <summary>
        /// The labels the values are shown by, in the order of the values.
        /// </summary>
        internal string[] DisplayValues(Report report)
        {
            Supply(report, out string[] displayValues, out object[] _);
            return displayValues;
        }

        private void Supply(Report report, out string[] displayValues, out object[] dataValues)
        {
            displayValues = null;
            dataValues = null;
            switch (_valuesSourceType)
            {
                case ValueSourceType.Internal:
                    _parameterValues.SupplyValues(report, out displayValues, out dataValues);
                    break;
                case ValueSourceType.DataSet:
                    _dataSetReference.SupplyValues(report, out displayValues, out dataValues);
                    break;
                case ValueSourceType.StandardValueList:
                    _standardValueListReference.SupplyValues(report, out displayValues, out dataValues);
                    break;
                case ValueSourceType.EmbeddedValueList:
                    if (OwnerReport.LUEmbeddedValueLists[_embeddedListName] is EmbeddedValueList list)
                        list.SupplyValues(report, out displayValues, out dataValues);
                    break;
            }
            displayValues = displayValues ?? new string[0];
            dataValues = dataValues ?? new object[0];
        }

        /// <summary>
        /// Forgets the values kept for the run, so the next request reads the source again.
        /// </summary>
        internal void FlushCachedValues(Report report)
        {
            _dataSetReference?.ClearCache(report);
            _standardValueListReference?.FlushCachedValues(report);
        }

        /// <summary>
        /// Notes the labels written in the definition for translation.
        /// </summary>
        internal void UpdateLocalization(string parameterName)
        {
            _parameterValues?.UpdateLocalization(parameterName);
        }

        /// <summary>
        /// Writes the source type and the part of the definition that source uses.
        /// </summary>
        internal void CreatePackageXml(XmlWriter writer, string containerElementName)
        {
            writer.WriteStartElement(containerElementName);
            writer.WriteElementString("ValuesSourceType", _valuesSourceType.ToString());
            switch (_valuesSourceType)
            {
                case ValueSourceType.Internal:
                    _parameterValues.CreatePackageXml(writer);
                    break;
                case ValueSourceType.DataSet:
                    _dataSetReference.CreatePackageXml(writer);
                    break;
                case ValueSourceType.StandardValueList:
                    _standardValueListReference.CreatePackageXml(writer, "StandardValueListReference");
                    break;
                case ValueSourceType.EmbeddedValueList:
                    writer.WriteElementString("EmbeddedListName", _embeddedListName);
                    break;
            }
            writer.WriteEndElement();
        }

        internal string EmbeddedListName { get { return _embeddedListName; } set { _embeddedListName = value; } }

        /// <summary>
        /// The folder and filter of the file names offered, when the values are file names.
        /// </summary>
        internal FileNameListReference FileNameListReference { get { return _fileNameListReference; } set { _fileNameListReference = value; } }

        internal ParameterValues ParameterValues { get { return _parameterValues; } set { _parameterValues = value; } }
    }

    /// <summary>
    /// Where the values of a parameter's default or valid values come from: the source type
    /// written, when its source is there; else the source present, in the order standard list,
    /// data set, values written, embedded list; else None.
    /// </summary>
    internal static class ValueSources
    {
        internal static ValueSourceType Resolve(ValueSourceType given, object internalValues, object dataSetReference, object standardValueListReference, string embeddedListName)
        {
            bool embedded = !string.IsNullOrWhiteSpace(embeddedListName);
            if ((given == ValueSourceType.Internal && internalValues != null) || (given == ValueSourceType.DataSet && dataSetReference != null)
                || (given == ValueSourceType.StandardValueList && standardValueListReference != null) || (given == ValueSourceType.EmbeddedValueList && embedded))
                return given;
            if (standardValueListReference != null)
                return ValueSourceType.StandardValueList;
            if (dataSetReference != null)
                return ValueSourceType.DataSet;
            if (internalValues != null)
                return ValueSourceType.Internal;
            return embedded ? ValueSourceType.EmbeddedValueList : ValueSourceType.None;
        }
    }
}
