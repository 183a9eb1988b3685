#region Using directives

using System;
using System.Xml;
using System.Globalization;

using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.ReportEngine.DataProvider;

#endregion

namespace LormeNix.Reporting.ReportEngine.Core
{
	///<summary>
	/// Defines a list of embedded values.
	///</summary>
	[Serializable]
	public class EmbeddedValueList : ReportLink
	{
		Name _name;						// name of report element -- must be unique within the scope of a report
		ConfigurationDataType _dataType;	// data type for the embedded value list
		ParameterValues _values;			// values for the embedded value list

		/// <summary>
		/// Reads one list from its XML node. Problems are logged rather than thrown, so a faulty
		/// list still gets built and parsing goes on.
		/// </summary>
		internal EmbeddedValueList(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) : base(reportDefinition, reportLink)
		{
            foreach (XmlAttribute xAttr in node.Attributes)
            {
                if (xAttr.Name == "Name")
                {
                    _name = new Name(xAttr.Value);
                }
            }
			// Needed because _dataType keeps its default value when no DataType is given, and that
			// can't be told apart from a real setting.
			bool bTypeSet=false;
			foreach(XmlNode xNodeLoop in node.ChildNodes)
			{
				if (xNodeLoop.NodeType != XmlNodeType.Element)
					continue;

				switch (xNodeLoop.Name)
				{
					case "DataType":
						ConfigurationDataType cdt;
						// Case-insensitive parse. An unparseable DataType counts as missing and is
						// logged below as a required-type error.
						if (Enum.TryParse<ConfigurationDataType>(xNodeLoop.InnerText, true, out cdt))
						{
							_dataType = cdt;
							bTypeSet = true;
						}
						break;
					case "ParameterValues":
						_values = new ParameterValues(reportDefinition, this, xNodeLoop);
						break;
					default:
                        OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueList_UnknownElement"), xNodeLoop.Name));
						break;
				}
			}
			// Only the first list with a given name is registered for lookup. A later duplicate is
			// still built but only logged, so lookups by that name reach the first one.
			if (this.Name == null)
                OwnerReport.Log.LogError(8, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueList_RequiredElement"));
			else if (!OwnerReport.LUEmbeddedValueLists.Contains(this.Name.Nm))
				OwnerReport.LUEmbeddedValueLists.Add(this.Name.Nm, this);
			else
			{
                OwnerReport.Log.LogError(4, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueList_Duplicate"), this.Name.Nm));
			}

			if (!bTypeSet)
                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueList_RequiredDataType"), this.Name == null ? EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueList_UnspecifiedName") : this.Name.Nm));
			if (this._values == null)
                OwnerReport.Log.LogError(8, string.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueList_RequiredValues"), this.Name == null ? EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueList_UnspecifiedName") : this.Name.Nm));
		}

		internal Name Name
		{
			get { return  _name; }
			set {  _name = value; }
		}

		internal ConfigurationDataType DataType
		{
			get { return  _dataType; }
			set {  _dataType = value; }
		}

		internal ParameterValues Values
		{
			get { return  _values; }
			set {  _values = value; }
		}

		internal override void FinalPass()
		{
			if (_values != null)
				_values.FinalPass();
		}

		/// <summary>
		/// Returns the display names and database key values both.
		/// </summary>
		/// <param name="report">Report instance generated. Name is used for caching.</param>
		/// <param name="displayValues">Display values of the list</param>
		/// <param name="dataValues">Data values of the list</param>
		internal void SupplyValues(Report report, out string[] displayValues, out object[] dataValues)
		{
            // The lock keeps the cache check and the cache fill for this list as one step.
            lock (this)
            {
                if (report != null)
                {
                    displayValues = report.Cache.Get(this, "displayvalues") as string[];
                    dataValues = report.Cache.Get(this, "datavalues") as object[];
                    // Both arrays must be cached. If only one is found, both are computed again
                    // and replaced.
                    if (displayValues != null && dataValues != null)
                    {
                        return; // We got them from the cache
                    }
                }

                _values.SupplyValues(report, out displayValues, out dataValues);
                // Null results become empty arrays, so callers can read Length without a null
                // check. The empty arrays are cached like any other result.
                if (dataValues == null)
                    dataValues = new object[0];
                if (displayValues == null)
                    displayValues = new string[0];

                // Save the results in the cache if we can
                if (report != null)
                {
                    // Separate try blocks, so a failure storing the display values still lets the
                    // data values be stored.
                    try
                    {
                        report.Cache.AddReplace(this, "displayvalues", displayValues);
                    }
                    catch (Exception e)
                    {
                        // Failure to add to the cache isn't fatal
                        report.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueList_DisplayValuesError") + e.Message);
                    }
                    try
                    {
                        report.Cache.AddReplace(this, "datavalues", dataValues);
                    }
                    catch (Exception e)
                    {
                        // Failure to add to the cache isn't fatal
                        report.Log.LogError(4, EngineResourceHelper.GetResourceString("RDLEngine_EmbeddedValueList_DataValuesError") + e.Message);
                    }
                }
            }

		}
		/// <summary>
		/// Return the keyValue (dataValue) for the specified named valueName.
		/// </summary>
		/// <param name="report">Used for error reporting and caching</param>
		/// <param name="valueName">Name of the value to lookup keyValue for</param>
		/// <param name="dataValues">Keys for the valueNames returned</param>
		/// <returns>True if the value name was found</returns>
		internal bool TryGetEmbeddedValue(Report report, string valueName, out object[] dataValues)
		{
			string[] displayValues;
			SupplyValues(report, out displayValues, out dataValues);
			// Matching is case-sensitive and the first matching display name wins. On false,
			// dataValues still holds the whole list that SupplyValues returned.
			if (dataValues != null)
				for (int i = 0; i < displayValues.Length; i++)
					if (displayValues[i].Equals(valueName))
					{
						// For example, display values {"Low","High"} with data values {1,2} and
						// valueName "High" give {2}.
						dataValues = new object[]{dataValues[i]};
						return true;
					}
			return false;
		}

		internal SettingSelectFromValuesDictionary GetSettingSelectFromValues()
		{
			SettingSelectFromValuesDictionary settingSelectLookup = new SettingSelectFromValuesDictionary();
			string[] listItems;
			object[] values;
			// A null report means the cache is neither read nor written, so the values are built
			// again on every call. A data value that isn't a string is added as null.
			SupplyValues(null, out listItems, out values);
			if (listItems != null && values != null)
				for (int i = 0; i < listItems.Length; i++)
					settingSelectLookup.Add(listItems[i], values[i] as string);
			return settingSelectLookup;
		}

	}
}
