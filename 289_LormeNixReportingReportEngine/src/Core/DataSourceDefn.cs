using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataContext;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// A DataSource of the definition: how to connect, and the data contexts its data is read
    /// for. The open connection of a run is kept in the report's cache.
    /// </summary>
    [Serializable]
    public class DataSourceDefn : ReportLink
    {
        private const string ConnectionCacheName = "dsconnection";
        private const string UserConnectionCacheName = "dsuserconnection";

        private Name _name;
        private bool _transaction;
        private ConnectionProperties _connectionProperties;
        private string _dataSourceReference;
        private IList<DataContextType> _allowedContextTypes = new List<DataContextType>();
        private IList<DataContextType> _allowedParentContextTypes = new List<DataContextType>();
        private DataContextType _primaryContextType = DataContextType.None;
        private DataContextType _secondaryContextType = DataContextType.None;

        internal DataSourceDefn(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            XmlAttribute nameAttribute = node.Attributes == null ? null : node.Attributes["Name"];
            if (nameAttribute != null)
                _name = new Name(nameAttribute.Value);
            else
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_RequiredName"));

            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "Transaction":
                        _transaction = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "ConnectionProperties":
                        _connectionProperties = new ConnectionProperties(reportDefinition, this, xNode);
                        break;
                    case "DataSourceReference":
                        _dataSourceReference = xNode.InnerText;
                        break;
                    case "AllowedContextTypes":
                        _allowedContextTypes = DataContextHelper.DefineAllowedContextTypes(xNode.InnerText);
                        break;
                    case "AllowedParentContextTypes":
                        _allowedParentContextTypes = DataContextHelper.DefineAllowedContextTypes(xNode.InnerText);
                        break;
                    case "PrimaryContextType":
                        _primaryContextType = ParseContextType(xNode.InnerText);
                        break;
                    case "SecondaryContextType":
                        _secondaryContextType = ParseContextType(xNode.InnerText);
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_UnknownElement"), xNode.Name));
                        break;
                }
            }

            if (_connectionProperties == null && _dataSourceReference == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_RequiredElement"));
            if (_secondaryContextType != DataContextType.None && (_primaryContextType == DataContextType.None || _primaryContextType == DataContextType.Unknown))
                OwnerReport.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_SecondaryWithNoPrimaryContext"));
        }

        private DataContextType ParseContextType(string text)
        {
            if (Enum.TryParse(text, true, out DataContextType type))
                return type;
            OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_InvalidPrimaryContextTypeFormat"), text));
            return DataContextType.Unknown;
        }

        internal Name Name { get { return _name; } }

        internal bool Transaction { get { return _transaction; } set { _transaction = value; } }

        internal ConnectionProperties ConnectionProperties { get { return _connectionProperties; } set { _connectionProperties = value; } }

        internal string DataSourceReference { get { return _dataSourceReference; } set { _dataSourceReference = value; } }

        internal IList<DataContextType> AllowedContextTypes { get { return _allowedContextTypes; } }

        internal IList<DataContextType> AllowedParentContextTypes { get { return _allowedParentContextTypes; } }

        internal DataContextType PrimaryContextType { get { return _primaryContextType; } set { _primaryContextType = value; } }

        internal DataContextType SecondaryContextType { get { return _secondaryContextType; } set { _secondaryContextType = value; } }

        internal override void FinalPass()
        {
            if (_connectionProperties != null)
                _connectionProperties.FinalPass();
        }

        /// <summary>
        /// True when the run was handed a connection of its own through DataSource.UserConnection.
        /// </summary>
        internal bool IsUserConnection(Report report)
        {
            return report != null && report.Cache.Get(this, UserConnectionCacheName) != null;
        }

        internal void SetUserConnection(Report report, IDbConnection connection)
        {
            if (connection == null)
            {
                report.Cache.Remove(this, UserConnectionCacheName);
                return;
            }
            report.Cache.AddReplace(this, UserConnectionCacheName, connection);
        }

        /// <summary>
        /// The open connection of the run: the user's when one was handed in, else one opened
        /// from the connection properties and kept until CleanUp.
        /// </summary>
        internal IDbConnection GetConnection(Report report)
        {
            if (report.Cache.Get(this, UserConnectionCacheName) is IDbConnection userConnection)
                return userConnection;
            if (report.Cache.Get(this, ConnectionCacheName) is IDbConnection connection)
                return connection;
            if (_connectionProperties == null)
                return null;

            string connectionString = _connectionProperties.Connectstring(report);
            connection = RdlEngineConfig.GetConnection(_connectionProperties.DataProvider, connectionString);
            if (connection == null)
            {
                report.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_ConnectionError"), _name == null ? null : _name.Nm, _connectionProperties.DataProvider));
                return null;
            }
            connection.Open();
            report.Cache.AddReplace(this, ConnectionCacheName, connection);
            return connection;
        }

        /// <summary>
        /// Closes the connection the run opened; a user's connection is left as it is.
        /// </summary>
        internal void CleanUp(Report report)
        {
            if (report == null)
                return;
            if (report.Cache.Get(this, ConnectionCacheName) is IDbConnection connection)
            {
                try
                {
                    connection.Close();
                    connection.Dispose();
                }
                catch (Exception ex)
                {
                    report.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_ClosingConnectionError"), ex.Message));
                }
                report.Cache.Remove(this, ConnectionCacheName);
            }
            report.Cache.Remove(this, UserConnectionCacheName);
        }
    }

    /// <summary>
    /// The ConnectionProperties of a data source: the provider name and the connection string,
    /// which may be an expression.
    /// </summary>
    [Serializable]
    public class ConnectionProperties : ReportLink
    {
        private string _dataProvider;
        private Expression _connectString;
        private bool _integratedSecurity;
        private string _prompt;

        internal ConnectionProperties(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNode.Name)
                {
                    case "DataProvider":
                        _dataProvider = xNode.InnerText;
                        break;
                    case "ConnectString":
                        _connectString = new Expression(reportDefinition, this, xNode, ExpressionType.String);
                        break;
                    case "IntegratedSecurity":
                        _integratedSecurity = XmlUtil.Boolean(xNode.InnerText, OwnerReport.Log);
                        break;
                    case "Prompt":
                        _prompt = xNode.InnerText;
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_UnknownElement"), xNode.Name));
                        break;
                }
            }
            if (_dataProvider == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_RequiredElement"));
        }

        internal string DataProvider { get { return _dataProvider; } set { _dataProvider = value; } }

        internal bool IntegratedSecurity { get { return _integratedSecurity; } set { _integratedSecurity = value; } }

        internal string Prompt { get { return _prompt; } set { _prompt = value; } }

        /// <summary>
        /// The connection string as written.
        /// </summary>
        internal string ConnectstringValue { get { return _connectString == null ? null : _connectString.Source; } }

        /// <summary>
        /// The connection string evaluated for a run; without a run it is the text as written.
        /// </summary>
        internal string Connectstring(Report report)
        {
            if (_connectString == null)
                return null;
            if (report == null || !_connectString.Source.StartsWith("=", StringComparison.Ordinal))
                return _connectString.Source;
            return _connectString.EvaluateString(report, null);
        }

        internal override void FinalPass()
        {
            if (_connectString != null)
                _connectString.FinalPass();
        }

        internal Expression ConnectString { get { return _connectString; } set { _connectString = value; } }
    }
}
