using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Helpers;
using LormeNix.Reporting.ReportEngine.Resources;

namespace LormeNix.Reporting.ReportEngine.Core
{
    /// <summary>
    /// The DataSources of a definition, by name, followed by the engine's own internal source
    /// that the Context data set reads from.
    /// </summary>
    [Serializable]
    internal class DataSourcesDefn : ReportLink
    {
        private readonly Dictionary<string, DataSourceDefn> _items = new Dictionary<string, DataSourceDefn>();

        internal DataSourcesDefn(ReportDefn reportDefinition, ReportLink parent, XmlNode node)
            : base(reportDefinition, parent)
        {
            foreach (XmlNode xNode in node.ChildNodes)
            {
                if (xNode.NodeType != XmlNodeType.Element)
                    continue;
                if (xNode.Name != "DataSource")
                {
                    OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_UnknownElement"), xNode.Name));
                    continue;
                }
                Add(new DataSourceDefn(reportDefinition, this, xNode));
            }
            if (_items.Count == 0)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_DataSourcesDefn_RequiredElement"));

            if (!_items.ContainsKey(ReportingDataProvider.InternalDataSourceName))
                Add(new DataSourceDefn(reportDefinition, this, ReportingDataProvider.CreateInternalDataSource(false)));
        }

        private void Add(DataSourceDefn dataSource)
        {
            if (dataSource.Name == null)
                return;
            if (_items.ContainsKey(dataSource.Name.Nm))
            {
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_DataSourceDefn_TooManyElements"), dataSource.Name.Nm));
                return;
            }
            _items.Add(dataSource.Name.Nm, dataSource);
        }

        internal Dictionary<string, DataSourceDefn> Items { get { return _items; } }

        /// <summary>
        /// Puts the data source at the position given among the others (the designer's order).
        /// </summary>
        internal void Insert(int index, DataSourceDefn item)
        {
            List<DataSourceDefn> items = _items.Values.ToList();
            items.RemoveAll(i => i == item);
            items.Insert(Math.Max(0, Math.Min(index, items.Count)), item);
            _items.Clear();
            foreach (DataSourceDefn i in items)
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

        internal DataSourceDefn this[string name]
        {
            get { return name != null && _items.TryGetValue(name, out DataSourceDefn dataSource) ? dataSource : null; }
        }

        internal override void FinalPass()
        {
            foreach (DataSourceDefn dataSource in _items.Values)
                dataSource.FinalPass();
        }
    }
}
