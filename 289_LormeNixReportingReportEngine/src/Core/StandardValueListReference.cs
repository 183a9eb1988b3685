/*
 * Resolves a reference to a list of selectable values, read from a report-definition XML element,
 * against a named data source, and supplies its display values, data values and keys at run time.
 * It has two modes: legacy mode, where the list is found by name among the select-from-values sets
 * of the report's data providers, and new-schema mode, entered when a StandardValueListId element
 * is read, where values come from a provider implementing IExternalSelectionListProvider loaded
 * through the data source's connection string. The constructor parses the XML and FinalPass
 * resolves the data source; new-schema reads use _dataSourceDefn, so they need FinalPass to have
 * run first. Fetched arrays are cached in report.Cache, keyed by this instance plus a name, under
 * lock(this), and FlushCachedValues clears them.
 */
using LormeNix.Reporting.ReportEngine.DataProvider;
using LormeNix.Reporting.ReportEngine.Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
namespace LormeNix.Reporting.ReportEngine.Core
{
    [Serializable]
    public class StandardValueListReference : ReportLink
    {
        /// <summary>
        /// Looked up in OwnerReport.DataSourcesDefn during FinalPass.
        /// </summary>
        string _dataSourceName;
        /// <summary>
        /// In legacy mode this is the name of the select-from-values set to find; in new-schema
        /// mode FinalPass overwrites it with the provider's display name.
        /// </summary>
        string _listName;
        /// <summary>
        /// Guid.Empty unless a StandardValueListId element was read; CreatePackageXml uses that to
        /// choose which form to write.
        /// </summary>
        Guid _listId;
        /// <summary>
        /// Passed unchanged to the provider's GetValues together with the list id.
        /// </summary>
        string _configurationString;
        /// <summary>
        /// Chooses the value source for every lookup: true reads provider select-from-values sets
        /// by name, false reads the external selection list by id.
        /// </summary>
        bool _isLegacy; 

        // following may be null
        DataSourceDefn _dataSourceDefn;
        /// <summary>
        /// Only set by FinalPass in new-schema mode, from the provider's list metadata.
        /// </summary>
        ExternalListValueType _valueType;

        /// <summary>
        /// Non-element children such as comments and whitespace are skipped, and unknown element
        /// names are logged at severity 4 without stopping parsing; a repeated element overwrites
        /// the earlier value.
        /// </summary>
        internal StandardValueListReference(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node)
            : base(reportDefinition, reportLink)
        {
            _isLegacy = true; // we start by supporting legacy data inputs to the select from values set
            foreach (XmlNode xNodeLoop in node.ChildNodes)
            {
                if (xNodeLoop.NodeType != XmlNodeType.Element)
                    continue;
                switch (xNodeLoop.Name)
                {
                    case "DataSourceName":
                        _dataSourceName = xNodeLoop.InnerText;
                        break;
                    case "StandardValueListId":
                        // The Guid constructor throws FormatException on text that is not a GUID,
                        // and nothing here catches it.
                        _listId = new Guid(xNodeLoop.InnerText);
                        _isLegacy = false; // new schema input
                        break;
                    case "StandardValueListName":
                        _listName = xNodeLoop.InnerText;
                        break;
                    case "ConfigurationString":
                        _configurationString = xNodeLoop.InnerText;
                        break;
                    default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_StandardValueListReference_UnknownElement"), xNodeLoop.Name));
                        break;
                }
            }

            // Checked after the loop, so DataSourceName may appear anywhere among the child
            // elements.
            if (string.IsNullOrEmpty(_dataSourceName))
            {
                reportDefinition.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_StandardValueList_MissingDataSourceName"));
                return;
            }
        }

        /// <summary>
        /// Writes the reference back out in one of two forms: with no list id, DataSourceName plus
        /// StandardValueListName; otherwise DataSourceName, StandardValueListId and
        /// ConfigurationString. The name is omitted in the id form because FinalPass takes it from
        /// the provider again.
        /// </summary>
        internal void CreatePackageXml(XmlWriter writer, string containerElementName)
        {
            writer.WriteStartElement(containerElementName);
            writer.WriteElementString("DataSourceName", _dataSourceName);
            if (_listId == Guid.Empty)
            {
                writer.WriteElementString("StandardValueListName", _listName);
            }
            else
            {
                writer.WriteElementString("StandardValueListId", _listId.ToString());
                writer.WriteElementString("ConfigurationString", _configurationString);
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Empty string until FinalPass has resolved the data source, or when that source has no
        /// connection properties.
        /// </summary>
        internal string Provider
        {
            get
            {
                if (_dataSourceDefn == null
                    || _dataSourceDefn.ConnectionProperties == null)
                {
                    return string.Empty;
                }

                return DataSourceDefn.ConnectionProperties.DataProvider;
            }
        }

        internal string DataSourceName
        {
            get { return _dataSourceName; }
            set { _dataSourceName = value; }
        }
        internal DataSourceDefn DataSourceDefn
        {
            get { return _dataSourceDefn; }
        }

        internal string ListName
        {
            get { return _listName; }
            set { _listName = value; }
        }

        internal Guid ListId
        {
            get { return _listId; }
            set { _listId = value; }
        }

        internal ExternalListValueType ValueType
        {
            get { return _valueType; }
            set { _valueType = value; }
        }

        internal bool IsLegacy
        {
            get { return _isLegacy; }
            set { _isLegacy = value; }
        }

        internal string ConfigurationString
        {
            get { return _configurationString; }
            set { _configurationString = value; }
        }

        /// <summary>
        /// Resolves the data source by name and finalizes it. In new-schema mode it then asks the
        /// provider for the list's metadata. An unknown data source or an unknown list is logged at
        /// severity 8 and ends the pass early, leaving _listName and _valueType as they were.
        /// </summary>
        internal override void FinalPass()
        {
            DataSourceDefn ds = null;
            if (OwnerReport.DataSourcesDefn != null &&
                OwnerReport.DataSourcesDefn.Items != null)
            {
                ds = OwnerReport.DataSourcesDefn[_dataSourceName];
                if (ds == null)
                {
                    OwnerReport.Log.LogError(
                        8,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            EngineResourceHelper.GetResourceString("RDLEngine_StandardValueListReference_UnknownDataSource"),
                            _dataSourceName));
                    return;
                }
                // Resolve the DataSource reference
                _dataSourceDefn = ds;
            }
            // Finalized before its connection string is built below.
            _dataSourceDefn.FinalPass();

            if (!_isLegacy)
            {
                // Built with a null report here, whereas TryGetProviderValues passes the running
                // Report.
                string connectionString = _dataSourceDefn.ConnectionProperties.Connectstring(null);
                IExternalSelectionList selectionInfo;
                bool result = TryGetExternalSelectionListInfo(connectionString, out selectionInfo);
                if (result == false)
                {
                    OwnerReport.Log.LogError(
                        8,
                        string.Format(
                            CultureInfo.InvariantCulture,
                            EngineResourceHelper.GetResourceString("RDLEngine_StandardValueListReference_UnknownSelectionList"),
                            _dataSourceName,
                            _listId));
                    return;
                }

                // Replaces any name read from XML with the provider's display name.
                _listName = selectionInfo.DisplayName;
                _valueType = selectionInfo.ValueType;
            }
        }

        /// <summary>
        /// Fills two parallel arrays, where index i of displayValues labels index i of dataValues.
        /// In new-schema mode the keys are fetched as well but dropped. Either path can leave both
        /// outputs null when no values were found.
        /// </summary>
        internal void SupplyValues(Report report, out string[] displayValues, out object[] dataValues)
        {
            if (!_isLegacy)
            {
                string[] keys;
                SupplyExternalSelectionListValues(report, out displayValues, out dataValues, out keys);
                return;
            }

            TryGetStandardValueListValues(report, out displayValues, out dataValues);
        }

        // get the data value from the standard value key
        internal bool TryGetStandardValue(Report report, string standardValueKey, out object[] dataValues)
        {
            // Assigned first because every return path must set the out parameter.
            dataValues = null;
            if (!_isLegacy)
            {
                // Get the provider to read the standard value
                IDictionary<string, ExternalSelectionListValue> valueDictionary;
                if (TryGetProviderValues(report, out valueDictionary))
                {
                    if (valueDictionary.ContainsKey(standardValueKey))
                    {
                        dataValues = new object[] { valueDictionary[standardValueKey].Value };
                        return true;
                    }
                }
            }
            else
            {
                // fetch the list of values
                string[] displayValues;
                if (TryGetStandardValueListValues(report, out displayValues, out dataValues))
                {
                    if (dataValues != null)
                    {
                        for (int i = 0; i < displayValues.Length; i++)
                        {
                            if (displayValues[i].Equals(standardValueKey))
                            {
                                dataValues = new object[] { dataValues[i] };
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reverse lookup from a data value to its key, only in new-schema mode. It uses the sought
        /// value's Equals, so types must agree: a boxed int 5 does not match a long 5. A null value
        /// matches a null data value. The first match wins.
        /// </summary>
        internal bool LookupKey(Report report, object value, out string key)
        {
            if (!_isLegacy) // only new schema supports this type of lookup
            {
                // fetch the list of values
                string[] displayValues;
                object[] dataValues;
                string[] keys;
                SupplyExternalSelectionListValues(report, out displayValues, out dataValues, out keys);
                // A failed provider read with an empty cache leaves these null, giving a false
                // result.
                if (keys != null && dataValues != null)
                {
                    // check all values
                    for (int i = 0; i < dataValues.Length; i++)
                    {
                        if (value == null)
                        {
                            // The object to find is null. We match in that case if the datavalue is null
                            if (dataValues[i] == null)
                            {
                                key = keys[i];
                                return true;
                            }
                        }
                        else if (value.Equals(dataValues[i]))
                        {
                            // the object to find is not null. We see if this datavalue matches.
                            key = keys[i];
                            return true;
                        }
                    }
                }
            }

            key = null;
            return false;
        }

        /// <summary>
        /// Key-to-value lookup, only in new-schema mode. It uses ordinal string equality and
        /// returns the first matching index; a legacy reference always returns false with a null
        /// value.
        /// </summary>
        internal bool LookupValue(Report report, string key, out object value)
        {
            if (!_isLegacy) // only new schema supports this type of lookup
            {
                // fetch the list of values
                string[] displayValues;
                object[] dataValues;
                string[] keys;
                SupplyExternalSelectionListValues(report, out displayValues, out dataValues, out keys);
                if (keys != null && dataValues != null)
                {
                    // return values for this key
                    for (int i = 0; i < keys.Length; i++)
                    {
                        if (key == keys[i])
                        {
                            value = dataValues[i];
                            return true;
                        }
                    }
                }
            }

            value = null;
            return false;
        }

        /// <summary>
        /// Removes all three cache entries so the next read goes back to the provider. It takes the
        /// same lock as the fill methods, so a flush cannot interleave with a fill.
        /// </summary>
        internal void FlushCachedValues(Report report)
        {
            lock (this)
            {
                report.Cache.Remove(this, "displayValues");
                report.Cache.Remove(this, "dataValues");
                report.Cache.Remove(this, "keys");
            }
        }

        /// <summary>
        /// Serves the three arrays from the cache only when all three are present; otherwise it
        /// rebuilds them from the provider dictionary in its enumeration order. A failure while
        /// caching is logged at severity 4, but the freshly built arrays are still returned. If the
        /// provider yields nothing, the outputs stay as they were read from the cache.
        /// </summary>
        void SupplyExternalSelectionListValues(Report report, out string[] displayValues, out object[] dataValues, out string[] keys)
        {
            lock (this)
            {
                // Get dataValue from report
                displayValues = report.Cache.Get(this, "displayValues") as string[];
                dataValues = report.Cache.Get(this, "dataValues") as object[];
                keys = report.Cache.Get(this, "keys") as string[];
                if (displayValues != null && dataValues != null && keys != null)
                    return;

                IDictionary<string, ExternalSelectionListValue> valueDictionary;
                if (TryGetProviderValues(report, out valueDictionary))
                {
                    keys = new string[valueDictionary.Count];
                    displayValues = new string[valueDictionary.Count];
                    dataValues = new object[valueDictionary.Count];
                    int i = 0;
                    foreach (ExternalSelectionListValue value in valueDictionary.Values)
                    {
                        keys[i] = value.Name;
                        displayValues[i] = value.DisplayName;
                        // Post-increment moves to the next slot only after all three arrays are
                        // filled for this entry.
                        dataValues[i++] = value.Value;
                    }
                    // Save the values in the report cache
                    try
                    {
                        report.Cache.Add(this, "displayValues", displayValues);
                        report.Cache.Add(this, "dataValues", dataValues);
                        report.Cache.Add(this, "keys", keys);
                    }
                    catch (Exception e)
                    {
                        report.Log.LogError(
                            4,
                            EngineResourceHelper.GetResourceString("RDLEngine_StandardValueListReference_DataError") +
                            e.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Legacy source of values. The providers are taken from OwnerReport, not from the report
        /// argument, which serves only for the cache and logging. The first provider whose set
        /// names contain _listName supplies the values, with each name as the display value and its
        /// dictionary entry as the data value.
        /// </summary>
        bool TryGetStandardValueListValues(Report report, out string[] displayValues, out object[] dataValues)
        {
            lock (this)
            {
                // Get dataValue from report
                displayValues = report.Cache.Get(this, "displayValues") as string[];
                dataValues = report.Cache.Get(this, "dataValues") as object[];

                if (displayValues != null && dataValues != null)
                {
                    return true;
                }

                // Cache didn't contain the values, so load them up and cache the information
                // We iterate through the available DataProviders until we find a DataProvider
                // that has a ListName that matches's ours. Then we copy the values from the 
                // DataProviders list because they intern at the end of the subreport will
                // be lost.
                foreach (IOutputDataProvider dataProvider in DataProviderHelper.GetDataProvidersFromReport(OwnerReport))
                {
                    IReportSettingsHelper settingsHelper = dataProvider as IReportSettingsHelper;
                    if (settingsHelper != null
                        && settingsHelper.SelectFromValuesSetsNames != null
                        && settingsHelper.SelectFromValuesSetsNames.Contains(_listName))
                    {
                        SettingSelectFromValuesDictionary valueDictionary = settingsHelper.GetSelectFromValuesSet(_listName);
                        displayValues = new string[valueDictionary.Count];
                        dataValues = new object[valueDictionary.Count];
                        IList<string> names = valueDictionary.Names;
                        for (int i = 0; i < names.Count; i++)
                        {
                            displayValues[i] = names[i];
                            // Example: names ["A","B"] mapping to 10 and 20 give display values
                            // ["A","B"] and data values [10,20].
                            dataValues[i] = valueDictionary[names[i]];
                        }

                        // Save the values in the report cache
                        try
                        {
                            report.Cache.Add(this, "displayValues", displayValues);
                            report.Cache.Add(this, "dataValues", dataValues);
                        }
                        catch (Exception e)
                        {
                            report.Log.LogError(
                                4,
                                EngineResourceHelper.GetResourceString("RDLEngine_StandardValueListReference_DataError") +
                                e.Message);
                        }

                        // Returns true even when caching failed above, since the arrays are
                        // already filled.
                        return true;
                    }
                }

                // just in case
                return false;
            }
        }

        /// <summary>
        /// Loads a provider from this report's connection string on every call. It succeeds only
        /// when the provider implements IExternalSelectionListProvider and GetValues returns a
        /// dictionary.
        /// </summary>
        bool TryGetProviderValues(Report report, out IDictionary<string, ExternalSelectionListValue> valueDictionary)
        {
            IOutputDataProvider dataProvider = DataProviderHelper.LoadDataProvider(_dataSourceDefn.ConnectionProperties.Connectstring(report));
            if (dataProvider != null)
            {
                IExternalSelectionListProvider listProvider = dataProvider as IExternalSelectionListProvider;
                if (listProvider != null)
                {
                    valueDictionary = listProvider.GetValues(_listId, _configurationString);
                    return valueDictionary != null;
                }
            }

            valueDictionary = null;
            return false;
        }

        /// <summary>
        /// Same loading as TryGetProviderValues, but it asks for list metadata by id alone, without
        /// the configuration string.
        /// </summary>
        bool TryGetExternalSelectionListInfo(string connectionString, out IExternalSelectionList selectionListInfo)
        {
            IOutputDataProvider dataProvider = DataProviderHelper.LoadDataProvider(connectionString);
            if (dataProvider != null)
            {
                IExternalSelectionListProvider listProvider = dataProvider as IExternalSelectionListProvider;
                if (listProvider != null)
                {
                    IExternalSelectionList value = listProvider.GetSelectionList(_listId);
                    if (value != null)
                    {
                        selectionListInfo = value;
                        return true;
                    }
                }
            }

            selectionListInfo = null;
            return false;
        }
    }

}
