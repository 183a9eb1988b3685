using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The Query of a data set: the data source it reads from, the command and its parameters.
    /// Reading it gives the data set's rows, with one value for each field.
    /// </summary>
    [Serializable]
    internal class Query : ReportLink
    {
        private string _dataSourceName;
        private DataSourceDefn _dataSourceDefn;
        private QueryCommandTypeEnum _queryCommandType = QueryCommandTypeEnum.Text;
        private Expression _commandText;
        private int _timeout;
        private QueryParameters _queryParameters;

        internal Query(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "DataSourceName":
                        _dataSourceName = xNode.InnerText;
                        break;
                    case "CommandType":
                        if (!Enum.TryParse(xNode.InnerText, out _queryCommandType))
                            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_QueryCommandType_UnknownElement"), xNode.InnerText));
                        break;
                    case "CommandText":
                        _commandText = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "Timeout":
                        _timeout = XmlUtil.Integer(xNode.InnerText);
                        break;
                    case "QueryParameters":
                        _queryParameters = new QueryParameters(reportDefinition, this, xNode);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Query_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_dataSourceName == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_Query_MissingDataSourceName"));
        }

        internal string DataSourceName { get { return _dataSourceName; } set { _dataSourceName = value; } }

        internal DataSourceDefn DataSourceDefn { get { return _dataSourceDefn; } set { _dataSourceDefn = value; } }

        internal QueryCommandTypeEnum QueryCommandType { get { return _queryCommandType; } set { _queryCommandType = value; } }

        internal Expression CommandText { get { return _commandText; } set { _commandText = value; } }

        internal int Timeout { get { return _timeout; } set { _timeout = value; } }

        internal QueryParameters QueryParameters { get { return _queryParameters; } set { _queryParameters = value; } }

        /// <summary>
        /// The columns the command gives, by name, with the type of each, in their order; filled
        /// by <see cref="UpdatesColumns"/>.
        /// </summary>
        internal IDictionary Columns { get; } = new System.Collections.Specialized.OrderedDictionary(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Asks the data source, on the connection given, for the columns the command text gives
        /// (their schema only, no rows) and keeps them as <see cref="Columns"/>.
        /// </summary>
        internal void UpdatesColumns(IDbConnection connection, string commandText)
        {
            Columns.Clear();
            using (connection)
            {
                connection.Open();
                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = commandText;
                    command.CommandType = _queryCommandType == QueryCommandTypeEnum.StoredProcedure ? CommandType.StoredProcedure
                        : _queryCommandType == QueryCommandTypeEnum.TableDirect ? CommandType.TableDirect : CommandType.Text;
                    using (IDataReader reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                            Columns[reader.GetName(i)] = reader.GetFieldType(i);
                    }
                }
            }
        }

        internal override void FinalPass()
        {
            if (_dataSourceName != null && OwnerReport.DataSourcesDefn != null)
                _dataSourceDefn = OwnerReport.DataSourcesDefn[_dataSourceName];
            if (_dataSourceDefn == null && _dataSourceName != null)
                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Query_UnknownDataSource"), _dataSourceName));
            if (_commandText != null)
                _commandText.FinalPass();
            if (_queryParameters != null)
                _queryParameters.FinalPass();
        }

        /// <summary>
        /// Runs the command against the data source and reads its rows; the engine's internal
        /// source answers the Context data set itself.
        /// </summary>
        internal Rows GetData(Report report, DataSetDefn dataSet)
        {
            string commandText = _commandText == null ? string.Empty : _commandText.EvaluateString(report, null);
            if (_dataSourceDefn == null)
                return new Rows(report, null);
            if (ReportingDataProvider.IsInternalDataSource(_dataSourceDefn.Name.Nm))
                return ReportingDataProvider.GetInternalData(report, dataSet.Filters, commandText) ?? new Rows(report, null);

            using (ProgressHelper.BeginMonitoredTask(false, EngineResourceHelper.GetResourceString("RDLEngine_Query_GetDataProgressFormat"), dataSet.Name.Nm))
            {
                IDbConnection connection;
                try
                {
                    connection = _dataSourceDefn.GetConnection(report);
                }
                catch (Exception ex)
                {
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Query_DataProviderException"), _dataSourceName, ex.Message), ex);
                }
                if (connection == null)
                    return new Rows(report, null);

                Guid nativeUnitsSet = Guid.Empty;
                if (connection is LormeNixOutputConnection lormeNixConnection)
                {
                    if (lormeNixConnection.ContextManager != null)
                        lormeNixConnection.ContextManager.SetCurrentContext(DataProviderHelper.DefineCurrentContextParts(report, _dataSourceDefn, lormeNixConnection.ContextManager));
                    if (lormeNixConnection.DataProvider != null)
                        nativeUnitsSet = lormeNixConnection.DataProvider.GetSuppliedNativeUnitsSetId();
                }

                using (IDbCommand command = connection.CreateCommand())
                {
                    command.CommandText = commandText;
                    if (command is LormeNixOutputCommand jobCommand)
                        jobCommand.OutputJobId = report.OutputJobId;
                    if (_queryCommandType != QueryCommandTypeEnum.Text)
                        command.CommandType = _queryCommandType == QueryCommandTypeEnum.StoredProcedure ? CommandType.StoredProcedure : CommandType.TableDirect;
                    if (_timeout > 0)
                        command.CommandTimeout = _timeout;
                    AddParameters(report, command);

                    Filters localFilters = dataSet.Filters;
                    if (dataSet.UsesExternalFiltering && command is LormeNixOutputCommand outputCommand && dataSet.Filters != null)
                    {
                        List<Filter> external = dataSet.Filters.Items.Where(f => f.ForExternalFiltering.GetValueOrDefault()).ToList();
                        outputCommand.FilterCriteria = external.Select(f => new ExternalFilterClause(f, report, null));
                        localFilters = dataSet.Filters.Without(external);
                    }

                    IDataReader reader;
                    try
                    {
                        reader = command.ExecuteReader(CommandBehavior.SingleResult);
                    }
                    catch (Exception ex)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Query_SqlException"), dataSet.Name.Nm, ex.Message), ex);
                    }
                    using (reader)
                    {
                        Rows rows = ReadRows(report, dataSet, reader, dataSet.Fields, localFilters);
                        rows.NativeUnitsSet = nativeUnitsSet;
                        return rows;
                    }
                }
            }
        }

        private void AddParameters(Report report, IDbCommand command)
        {
            if (_queryParameters == null)
                return;
            foreach (QueryParameter queryParameter in _queryParameters.Items)
            {
                IDbDataParameter parameter = command.CreateParameter();
                parameter.ParameterName = queryParameter.Name.Nm;
                object value = queryParameter.Value.Evaluate(report, null);
                if (value is ArrayList list)
                    value = list.Count == 0 ? null : list[0];
                parameter.Value = value ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
        }

        /// <summary>
        /// Reads each record of the reader into a row: a field takes the column its DataField
        /// names; a field with a Value expression is worked out from the row once it is read.
        /// </summary>
        internal static Rows ReadRows(Report report, DataSetDefn dataSet, IDataReader reader, Fields fields, Filters filters)
        {
            Rows rows = new Rows(report, null);
            int fieldCount = fields == null ? 0 : fields.Items.Count;
            int[] ordinals = new int[fieldCount];
            for (int i = 0; i < fieldCount; i++)
            {
                Field field = fields.Items[i];
                ordinals[i] = -1;
                if (field.DataField == null)
                    continue;
                for (int c = 0; c < reader.FieldCount; c++)
                {
                    if (string.Equals(reader.GetName(c), field.DataField, StringComparison.OrdinalIgnoreCase))
                    {
                        ordinals[i] = c;
                        break;
                    }
                }
                if (ordinals[i] < 0)
                {
                    rows.MissingColumns.Add(i);
                    string message = string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_Field_QueryError"), field.DataField, dataSet == null ? null : dataSet.Name.Nm);
                    report.Log.LogError(dataSet != null && dataSet.TreatMissingFieldsAsWarnings ? 1 : 4, message);
                }
            }

            if (reader is LormeNixOutputDataReader lormeNixReader)
                fields?.UpdateColumns(lormeNixReader, ordinals);

            while (reader.Read())
            {
                Row row = new Row(rows, fieldCount);
                for (int i = 0; i < fieldCount; i++)
                {
                    if (ordinals[i] < 0)
                        continue;
                    object value = reader.GetValue(ordinals[i]);
                    row.Data[i] = value == DBNull.Value ? null : fields.Items[i].ConvertValue(value);
                }
                AddRow(report, rows, row, fields, filters);
            }
            return rows;
        }

        /// <summary>
        /// Reads rows given as XML: each element child of the root is a row, and a field takes
        /// the child element or attribute its DataField names.
        /// </summary>
        internal static Rows ReadXmlRows(Report report, DataSetDefn dataSet, XmlDocument document, Fields fields, Filters filters)
        {
            Rows rows = new Rows(report, null);
            int fieldCount = fields == null ? 0 : fields.Items.Count;
            if (document.DocumentElement == null)
                return rows;
            foreach (XmlNode rowNode in document.DocumentElement.ChildNodes)
            {
                if (rowNode.NodeType != XmlNodeType.Element)
                    continue;
                Row row = new Row(rows, fieldCount);
                for (int i = 0; i < fieldCount; i++)
                {
                    Field field = fields.Items[i];
                    string name = field.DataField ?? field.Name.Nm;
                    XmlNode valueNode = (XmlNode)rowNode.Attributes?[name] ?? rowNode.SelectSingleNode("*[local-name()='" + name.Replace("'", string.Empty) + "']");
                    if (valueNode != null)
                        row.Data[i] = field.ConvertValue(valueNode.InnerText);
                }
                AddRow(report, rows, row, fields, filters);
            }
            return rows;
        }

        private static void AddRow(Report report, Rows rows, Row row, Fields fields, Filters filters)
        {
            fields?.EvaluateCalculatedFields(report, row);
            if (filters == null || filters.Apply(report, row))
                rows.Data.Add(row);
        }

        #region Data handed in by the caller (DataSet.SetData)
        internal void SetData(Report report, IDataReader dataReader, Filters filters)
        {
            DataSetDefn dataSet = Parent as DataSetDefn;
            dataSet.SetRows(report, ReadRows(report, dataSet, dataReader, dataSet.Fields, filters));
        }

        internal void SetData(Report report, DataTable dataTable, Fields fields, Filters filters)
        {
            DataSetDefn dataSet = Parent as DataSetDefn;
            using (DataTableReader reader = dataTable.CreateDataReader())
                dataSet.SetRows(report, ReadRows(report, dataSet, reader, fields, filters));
        }

        internal void SetData(Report report, XmlDocument xmlDocument, Fields fields, Filters filters)
        {
            DataSetDefn dataSet = Parent as DataSetDefn;
            dataSet.SetRows(report, ReadXmlRows(report, dataSet, xmlDocument, fields, filters));
        }

        /// <summary>
        /// Each item is a row: an array or list gives the fields in order, any other object the
        /// properties named by the fields' DataField.
        /// </summary>
        internal void SetData(Report report, IEnumerable items, Fields fields, Filters filters)
        {
            DataSetDefn dataSet = Parent as DataSetDefn;
            Rows rows = new Rows(report, null);
            int fieldCount = fields == null ? 0 : fields.Items.Count;
            if (items != null)
            {
                foreach (object item in items)
                {
                    Row row = new Row(rows, fieldCount);
                    IList list = item as IList;
                    for (int i = 0; i < fieldCount; i++)
                    {
                        Field field = fields.Items[i];
                        object value;
                        if (list != null)
                            value = i < list.Count ? list[i] : null;
                        else
                        {
                            var property = item?.GetType().GetProperty(field.DataField ?? field.Name.Nm);
                            value = property == null ? null : property.GetValue(item, null);
                        }
                        row.Data[i] = value == null ? null : field.ConvertValue(value);
                    }
                    AddRow(report, rows, row, fields, filters);
                }
            }
            dataSet.SetRows(report, rows);
        }
        #endregion
    }

    /// <summary>
    /// The QueryParameters of a query.
    /// </summary>
    [Serializable]
    internal class QueryParameters : ReportLink
    {
        private readonly List<QueryParameter> _items = new List<QueryParameter>();

        internal QueryParameters(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == "QueryParameter")
                    _items.Add(new QueryParameter(reportDefinition, this, xNode));
                else
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_QueryParameters_UnknownElement"), xNode.Name));
            }
            if (_items.Count == 0)
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_QueryParameters_RequiredElement"));
        }

        internal List<QueryParameter> Items { get { return _items; } }

        internal override void FinalPass()
        {
            foreach (QueryParameter parameter in _items)
                parameter.FinalPass();
        }
    }

    /// <summary>
    /// A named value handed to the query's command.
    /// </summary>
    [Serializable]
    internal class QueryParameter : ReportLink
    {
        private readonly Name _name;
        private Expression _value;

        internal QueryParameter(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            XmlAttribute nameAttribute = node.Attributes == null ? null : node.Attributes["Name"];
            if (nameAttribute == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_QueryParameter_RequiredName"));
            else
                _name = new Name(nameAttribute.Value);
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name == "Value")
                    _value = new Expression(reportDefinition, this, xNode, ExpressionType.Variant);
                else
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_QueryParameter_UnknownElement"), xNode.Name));
            }
            if (_value == null)
            {
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_QueryParameter_RequiredValue"));
                _value = new Expression(reportDefinition, this, string.Empty, ExpressionType.Variant);
            }
        }

        internal Name Name { get { return _name; } }

        internal Expression Value { get { return _value; } set { _value = value; } }

        internal override void FinalPass()
        {
            _value.FinalPass();
        }
    }
}
