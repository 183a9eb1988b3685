using System;
using System.Data;
using System.Xml;
using System.Collections;
using LormeNix.Reporting.ReportEngine.DataExtension;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// Provides access to a DataSet defined in the report or to change the actual data
    /// set data at runtime.  Users of this class should understand the report structure to
    /// properly use the functionality.
    /// </summary>
    [Serializable]
    public class DataSet
    {
        /// <summary>
        /// The report reference is dropped during serialization and will be null after
        /// deserialization.
        /// </summary>
        [NonSerialized]
        Report _report;
        DataSetDefn _dataSet;

        internal DataSet(Report report, DataSetDefn dataSet)
        {
            _report = report;
            _dataSet = dataSet;
        }

        /// <summary>
        /// Change the data of the data set to the specified forward-only, read-only IDataReader.
        /// </summary>
        /// <param name="dataReader">Will provide the data for the data set</param>
        public void SetData(IDataReader dataReader)
        {
            // Every overload passes the definition's filters so replacement data is filtered as
            // the query's own data would be; the reader overload alone passes no field list.
            _dataSet.Query.SetData(_report, dataReader, _dataSet.Filters);
        }

        /// <summary>
        /// Change the data of the data set to the specified data in the DataTable.
        /// </summary>
        /// <param name="dataTable">Will provide the data for the data set</param>
        public void SetData(DataTable dataTable)
        {
            _dataSet.Query.SetData(_report, dataTable, _dataSet.Fields, _dataSet.Filters);
        }

        /// <summary>
        /// Change the data of the data set to the specified data in the XmlDocument.
        /// </summary>
        /// <param name="xmlDocument">Will provide the root of the data for the data set</param>
        public void SetData(XmlDocument xmlDocument)
        {
            _dataSet.Query.SetData(_report, xmlDocument, _dataSet.Fields, _dataSet.Filters);
        }

        /// <summary>
        /// Change the data of the data set to the specified data in the IEnumerable.
        /// </summary>
        /// <param name="ie">Will provide the data for the data set</param>
        public void SetData(IEnumerable ie)
        {
            _dataSet.Query.SetData(_report, ie, _dataSet.Fields, _dataSet.Filters);
        }
    }

    /// <summary>
    /// Provides access to all DataSets defined in the report or to change the actual data
    /// set data at runtime for a dataset.  Users of this class should understand the report structure to
    /// properly use the functionality.
    /// </summary>
    [Serializable]
    public class DataSets : IEnumerable
    {
        [NonSerialized]
        Report _report;
        IDictionary _items;

        internal DataSets(Report report, DataSetsDefn dataSetsDefinitions)
        {
            _report = report;
            // Under 10 entries a ListDictionary is used, which does linear search; larger sets use
            // a Hashtable sized to the count.
            if (dataSetsDefinitions.Items.Count < 10)
                _items = new System.Collections.Specialized.ListDictionary();
            else
                _items = new System.Collections.Hashtable(dataSetsDefinitions.Items.Count);
            foreach (DataSetDefn dsd in dataSetsDefinitions.Items.Values)
            {
                DataSet ds = new DataSet(_report, dsd);
                // IDictionary.Add throws if two definitions share a name.
                _items.Add(dsd.Name.Nm, ds);
            }
        }
        
        /// <summary>
        /// Indexer for the DataSet
        /// </summary>
        public DataSet this[string name]
        {
            get
            {
                // An unknown name yields null rather than an exception.
                return (_items[name] as DataSet);
            }
        }

        /// <summary>
        /// Returns the Enumerator for the DataSets
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            return _items.Values.GetEnumerator();
        }
    }
}
