using System;
using System.Data;
using System.Collections;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Provides access to the properties for a data source during the runtime execution of the report.
    /// </summary>
    [Serializable]
    public class DataSource
    {
        /// <summary>
        /// Not serialized, so it is null after deserialization.
        /// </summary>
        [NonSerialized]
        Report _report;
        DataSourceDefn _dataSourceDefinition;

        internal DataSource(Report report, DataSourceDefn dataSourceDefinition)
        {
            _report = report;
            _dataSourceDefinition = dataSourceDefinition;
        }
        
        /// <summary>
        /// Provides the IDbConnection used to access the data for the data source. This only applies
        /// when the type of Connection is set to User.
        /// </summary>
        public IDbConnection UserConnection
        {
            get
            {
                // Returns null unless the connection type is User.
                if (!_dataSourceDefinition.IsUserConnection(_report))
                    return null;

                return _dataSourceDefinition.GetConnection(_report);
            }
            set
            {
                // The existing connection state is cleaned up before the new one is stored, so the
                // old and new connections are never both held.
                _dataSourceDefinition.CleanUp(_report);
                _dataSourceDefinition.SetUserConnection(_report, value);
            }
        }
    }

    /// <summary>
    /// Provides access to the collection of data sources for the report as a whole.
    /// </summary>
    [Serializable]
    public class DataSources : IEnumerable
    {
        System.Collections.Specialized.ListDictionary _items;

        internal DataSources(Report report, DataSourcesDefn dataSourcesDefinitions)
        {
            _items = new System.Collections.Specialized.ListDictionary();
            foreach (DataSourceDefn dsd in dataSourcesDefinitions.Items.Values)
            {
                DataSource ds = new DataSource(report, dsd);
                _items.Add(dsd.Name.Nm, ds);
            }
        }
        
        /// <summary>
        /// Collection indexer.
        /// </summary>
        public DataSource this[string name]
        {
            get
            {
                // An unknown name yields null rather than an exception.
                return (_items[name] as DataSource);
            }
        }

        /// <summary>
        /// Returns the IEnumerator for the DataSources
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }
    }
}
