using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// ActivePreviewValues maps to the ASTElement ActivePreviewValues schema.
	/// </summary>
	[Serializable]
	public class ActivePreviewValues : ReportLink
	{
		/// <summary>
		/// The source type for the values.
		/// </summary>
		private ValueSourceType _valuesSourceType;

		/// <summary>
		/// The standard value list definition with a source type of standard value list.
		/// </summary>
		private StandardValueListReference _standardValueListReference;

		/// <summary>
		/// The dataset name and fields definition with a source type of dataset.
		/// </summary>
		private DataSetReference _dataSetReference;

		/// <summary>
		/// Internal value definitions with a source type of internal.
		/// </summary>
		private ParameterValues _internalValues;

		/// <summary>
		/// The embedded value list name with a source type of embedded value list.
		/// </summary>
		private string _embeddedListName;

		/// <summary>
		/// Constructs a preview values from the node.
		/// </summary>
		/// <param name="reportDefinition"></param>
		/// <param name="reportLink"></param>
		/// <param name="node"></param>
		public ActivePreviewValues(ReportDefn reportDefinition, ReportLink reportLink, XmlNode node) :
			base(reportDefinition, reportLink)
		{
			// Counts value-source elements, of which exactly one is expected. ValuesSourceType is
			// not counted.
			int itemCount = 0;
			foreach(XmlNode element in node.ChildNodes)
			{
				if(element.NodeType == XmlNodeType.Element)
				{
					switch(element.Name)
					{
						case "ValuesSourceType":
							ValueSourceType valueType;
							// An unparseable source type leaves the field unchanged, so it can
							// still be inferred below.
							if(Enum.TryParse(element.InnerText, out valueType))
								_valuesSourceType = valueType;
							break;
						case "StandardValueListReference":
							_standardValueListReference = new StandardValueListReference(reportDefinition, this, element);
							itemCount++;
							break;
						case "DataSetReference":
							_dataSetReference = new DataSetReference(reportDefinition, this, element);
							itemCount++;
							break;
						case "ParameterValues":
							_internalValues = new ParameterValues(reportDefinition, this, element);
							itemCount++;
							break;
						case "EmbeddedListName":
							_embeddedListName = element.InnerText;
							itemCount++;
							break;
						default:
							// Unknown elements are logged and parsing continues.
							OwnerReport.Log.LogError(Tracing.VerbosityLevel.Errors, String.Format(CultureInfo.InvariantCulture,
								EngineResourceHelper.GetResourceString("RDLEngine_ActivePreviewValues_UnknownElement"),
								element.Name));
							break;
					}
				}
			}

			// Zero or several sources produce only a warning. When an element kind repeats, the
			// last one read is kept.
			if(itemCount != 1)
				OwnerReport.Log.LogError(Tracing.VerbosityLevel.Warnings,
					EngineResourceHelper.GetResourceString("RDLEngine_ActivePreviewValues_RequiredElement"));

			// If the source type is still None, it is inferred from whichever source was read,
			// in this priority: standard list, dataset, internal values, embedded list.
			if(_valuesSourceType == ValueSourceType.None)
			{
				if(_standardValueListReference != null)
					_valuesSourceType = ValueSourceType.StandardValueList;
				else if(_dataSetReference != null)
					_valuesSourceType = ValueSourceType.DataSet;
				else if(_internalValues != null)
					_valuesSourceType = ValueSourceType.Internal;
				else if(!string.IsNullOrWhiteSpace(_embeddedListName))
					_valuesSourceType = ValueSourceType.EmbeddedValueList;
			}
		}

		/// <summary>
		/// The source type for the values.
		/// </summary>
		internal ValueSourceType ValuesSourceType
		{
			get { return _valuesSourceType; }
			set { _valuesSourceType = value; }
		}

		/// <summary>
		/// The standard value list.
		/// </summary>
		internal StandardValueListReference StandardValueListReference
		{
			get { return _standardValueListReference; }
			set { _standardValueListReference = value; }
		}

		/// <summary>
		/// The data set reference and values.
		/// </summary>
		internal DataSetReference DataSetReference
		{
			get { return _dataSetReference; }
			set { _dataSetReference = value; }
		}

		/// <summary>
		/// Gets or sets the internal values.
		/// </summary>
		public ParameterValues InternalValues
		{
			get { return _internalValues; }
			set { _internalValues = value; }
		}

		/// <summary>
		/// Gets or sets the name of the embedded value list.
		/// </summary>
		public string EmbeddedListName
		{
			get { return _embeddedListName; }
			set { _embeddedListName = value; }
		}
		
		/// <summary>
		/// Finalize report definition. 
		/// </summary>
		internal override void FinalPass()
		{
			// The embedded list name has nothing to finalize here.
			if(_dataSetReference != null) _dataSetReference.FinalPass();
			if(_standardValueListReference != null) _standardValueListReference.FinalPass();
			if(_internalValues != null) _internalValues.FinalPass();
		}

		/// <summary>
		/// Supplies the enumerable of named select from values.
		/// </summary>
		/// <param name="report"></param>
		/// <returns></returns>
		internal IEnumerable<NamedSelectFromValue> SupplyValues(Report report)
		{
			// Results are cached per report under this item, so the sources are queried only until
			// a cache add succeeds.
			NamedSelectFromValue[] result = report.Cache.Get(this, "activepreviewvalues") as NamedSelectFromValue[];
			if(result != null)
				return result;
			string[] displayNames = null;
			object[] values = null;
			// The source is chosen by which reference is present, not by ValuesSourceType, in this
			// order: dataset, standard list, embedded list, then internal values.
			if(_dataSetReference != null)
			{
				_dataSetReference.SupplyValues(report, out displayNames, out values);
			}
			else if(_standardValueListReference != null)
			{
				_standardValueListReference.SupplyValues(report, out displayNames, out values);
			}
			else if(!string.IsNullOrWhiteSpace(_embeddedListName))
			{
				if(OwnerReport.LUEmbeddedValueLists.Contains(_embeddedListName))
					(OwnerReport.LUEmbeddedValueLists[_embeddedListName] as EmbeddedValueList).SupplyValues(report, out displayNames, out values);
				else
				{
					// A missing embedded list is logged and leaves both arrays null, so the result
					// is empty.
					report.Log.LogError(Tracing.VerbosityLevel.Errors,
						String.Format(CultureInfo.InvariantCulture, EngineResourceHelper.GetResourceString("RDLEngine_ActivePreviewValue_EmbeddedListErrorFormat"),
						_embeddedListName));
				}
			}
			else if(_internalValues != null)
			{
				_internalValues.SupplyValues(report, out displayNames, out values);
			}
			if(values == null)
				values = new object[0];
			if(displayNames == null)
				displayNames = new string[0];
			// Names and values pair by index up to the shorter array. For example, 3 names and 5
			// values give 3 entries.
			int length = Math.Max(Math.Min(displayNames.Length, values.Length), 0);
			result = new NamedSelectFromValue[length];
			for(int i = 0;i < length;i++)
			{
				result[i] = new NamedSelectFromValue(displayNames[i], values[i]);
			}
			// A failed cache add is logged and the result is still returned, so the next call
			// rebuilds it.
			try
			{
				report.Cache.Add(this, "activepreviewvalues", result);
			}
			catch(Exception ex)
			{
				report.Log.LogError(Tracing.VerbosityLevel.Errors, EngineResourceHelper.GetResourceString("RDLEngine_ActivePreviewValues_ValuesError") +
					ex.Message);
			}
			return result;
		}
	}
}
