using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The DataSets of a definition, by name, followed by the engine's Context data set.
    /// </summary>
    [Serializable]
    internal class DataSetsDefn : ReportLink
    {
        private readonly Dictionary<string, DataSetDefn> _items = new Dictionary<string, DataSetDefn>();

        internal DataSetsDefn(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name != "DataSet")
                {
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSetDefn_UnknownElement"), xNode.Name));
                    continue;
                }
                Add(new DataSetDefn(reportDefinition, this, xNode));
            }
            if (!_items.ContainsKey(ContextDataSet.DataSetName))
                Add(new DataSetDefn(reportDefinition, this, ReportingDataProvider.CreateContextDataSet(false)));
        }

        internal void Add(DataSetDefn dataSet)
        {
            if (dataSet.Name == null)
                return;
            if (_items.ContainsKey(dataSet.Name.Nm))
            {
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSetDefn_UnknownElement"), dataSet.Name.Nm));
                return;
            }
            _items.Add(dataSet.Name.Nm, dataSet);
        }

        internal Dictionary<string, DataSetDefn> Items { get { return _items; } }

        /// <summary>
        /// Puts the data set at the position given among the others (the designer's order).
        /// </summary>
        internal void Insert(int index, DataSetDefn item)
        {
            List<DataSetDefn> items = _items.Values.ToList();
            items.RemoveAll(i => i == item);
            items.Insert(Math.Max(0, Math.Min(index, items.Count)), item);
            _items.Clear();
            foreach (DataSetDefn i in items)
                Add(i);
        }

        internal void Remove(string name)
        {
            if (name != null)
                _items.Remove(name);
        }

        internal void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// Puts the new data set where the old one stands.
        /// </summary>
        internal void Replace(DataSetDefn oldDataSet, DataSetDefn newDataSet)
        {
            int index = _items.Values.ToList().IndexOf(oldDataSet);
            if (oldDataSet != null && oldDataSet.Name != null)
                _items.Remove(oldDataSet.Name.Nm);
            Insert(index < 0 ? _items.Count : index, newDataSet);
        }

        /// <summary>
        /// Points the queries that read the renamed data source at its new name.
        /// </summary>
        internal void ProcessDataSourceChange(string oldName, string newName)
        {
            foreach (DataSetDefn dataSet in _items.Values)
            {
                if (dataSet.Query != null && dataSet.Query.DataSourceName == oldName)
                    dataSet.Query.DataSourceName = newName;
            }
        }

        internal DataSetDefn this[string name]
        {
            get { return name != null && _items.TryGetValue(name, out DataSetDefn dataSet) ? dataSet : null; }
        }

        /// <summary>
        /// The first data set of the report's own, or the Context data set when it has none.
        /// </summary>
        internal DataSetDefn First
        {
            get
            {
                return _items.Values.FirstOrDefault(d => !ReportingDataProvider.IsInternalDataSet(d.Name.Nm)) ?? _items.Values.FirstOrDefault();
            }
        }

        /// <summary>
        /// The number of the report's own data sets, the Context data set left out.
        /// </summary>
        internal int ReportDataSetCount
        {
            get { return _items.Values.Count(d => !ReportingDataProvider.IsInternalDataSet(d.Name.Nm)); }
        }

        internal override void FinalPass()
        {
            foreach (DataSetDefn dataSet in _items.Values)
                dataSet.FinalPass();
        }
    }
}
