using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using LormeNix.Reporting.ReportEngine.Resources;
using LormeNix.Reporting.SystemHelper;

namespace LormeNix.Reporting.ReportEngine.Core
{
	/// <summary>
	/// A data store that contains active preview data for all reports identified by the session.
	/// </summary>
	public class ActivePreviewDataStore
	{
		/// <summary>
		/// The root element name for serialization/deserialization.
		/// </summary>
		private const string _rootXmlTag = "TextActivePreviewData";
		/// <summary>
		/// The header element name for serialization/deserialization.
		/// </summary>
		private const string _headerXmlTag = "Header";
		/// <summary>
		/// Attribute name for the version number.
		/// </summary>
		private const string _versionAttributeXmlTag = "Version";
		/// <summary>
		/// Attribute name for the session id.
		/// </summary>
		private const string _sessionIdAttributeXmlTag = "SessionId";
		/// <summary>
		/// Attribute name for the last saved date.
		/// </summary>
		private const string _dateAttributeXmlTag = "LastSaved";
		/// <summary>
		/// The values element name for serialization/deserialization.
		/// </summary>
		private const string _valuesXmlTag = "Values";
		/// <summary>
		/// Attribute name for the count of values. Appears in both the values map and dataset check data.
		/// </summary>
		private const string _valuesCountAttributeXmlTag = "Count";
		/// <summary>
		/// The user value element name for serialization/deserialization.
		/// </summary>
		private const string _userValueXmlTag = "Value";
		/// <summary>
		/// Attribute name for the key value.
		/// </summary>
		private const string _keyAttributeXmlTag = "Key";
		/// <summary>
		/// The value type element name for serialization/deserialization.
		/// </summary>
		private const string _valueTypeXmlTag = "DataType";
		/// <summary>
		/// The value value element name for serialization/deserialization.
		/// </summary>
		private const string _valueValueXmlTag = "DataValue";
		/// <summary>
		/// The dataset check data element name for serialization/deserialization.
		/// </summary>
		private const string _datasetCheckXmlTag = "DataSetCheckData";
		/// <summary>
		/// The dataset element name for serialzation/deserialization.
		/// </summary>
		private const string _datasetXmlTag = "DataSet";
		/// <summary>
		/// Attribute name for the dataset name in the dataset element.
		/// </summary>
		private const string _datasetNameAttributeXmlTag = "Name";
		/// <summary>
		/// Attribute name for the check value in the dataset element.
		/// </summary>
		private const string _datasetCheckAttributeXmlTag = "CheckValue";
		/// <summary>
		/// Current xml store version.
		/// </summary>
		private const string _xmlVersion = "1";

		/// <summary>
		/// Preview user values by textbox name, dataset name and row key.
		/// </summary>
		private Dictionary<string, object> _userValuesMap;
		/// <summary>
		/// Stored dataset check data for comparison.
		/// </summary>
		private Dictionary<string, string> _datasetCheckMap;
		/// <summary>
		/// Holds whether the data store read from disk had session scope defined.
		/// </summary>
		private bool _hasSessionScope;
		/// <summary>
		/// In this implementation, session id scopes the saved data to this instance of the RdlViewer. Changing
		/// session id will lose saved data.
		/// </summary>
		private Guid _sessionId;

		/// <summary>
		/// Constructor. Create an empty preview data map with no session scope
		/// </summary>
		public ActivePreviewDataStore()
		{
			_hasSessionScope = false;
			_sessionId = Guid.Empty;
		}

		/// <summary>
		/// Determines whether the active preview data store is in the specified session scope.
		/// </summary>
		/// <param name="sessionId"></param>
		/// <returns></returns>
		public bool IsInSessionScope(Guid sessionId)
		{
			// A store with no session scope (new, or loaded from XML without a parseable
			// SessionId) matches every session. A scoped store matches only its own id.
			return !_hasSessionScope || sessionId == _sessionId;
		}

		/// <summary>
		/// Assigns the active preview data store to the specified session Id.
		/// </summary>
		/// <param name="sessionId"></param>
		public void SetSession(Guid sessionId)
		{
			_sessionId = sessionId;
			_hasSessionScope = true;
		}

		/// <summary>
		/// Adds a new preview data value or updates the value of the existing preview data.
		/// </summary>
		/// <param name="source">Source data indicating the row, dataset and textbox or field for the value.</param>
		/// <param name="value">Preview data to add or the new value of existing preview data.</param>
		public void AddOrUpdateValue(ActivePreviewSource source, object value)
		{
			if(_userValuesMap == null)
				_userValuesMap = new Dictionary<string, object>();

			// The key combines kind, textbox or field name, dataset and row, so editing the same
			// cell again overwrites the earlier value.
			_userValuesMap[source.MakeSourceKey()] = value;

			// The check map keeps one value per dataset name, so the check value of the latest
			// edit in a dataset replaces any earlier one.
			UpdateDatasetCheckMap(source);
		}

		/// <summary>
		/// Gets the the active preview data for the textbox or field and row.
		/// </summary>
		/// <param name="source">Source data indicating the row, dataset and textbox or field for the value.</param>
		/// <param name="value">The return value of the preview data or null if not found.</param>
		/// <returns>true if the preview data was found</returns>
		public bool TryGetValue(ActivePreviewSource source, out object value)
		{
			if(_userValuesMap == null)
			{
				value = null;
				return false;
			}
			return _userValuesMap.TryGetValue(source.MakeSourceKey(), out value);
		}

		/// <summary>
		/// Removes the active preview data for the textbox or field and row.
		/// </summary>
		/// <param name="source">Source data indicating the row, dataset and textbox or field for the value.</param>
		public void RemoveValue(ActivePreviewSource source)
		{
			if(_userValuesMap != null)
				_userValuesMap.Remove(source.MakeSourceKey());
		}

		/// <summary>
		/// Deserializes the preview data from an xml string.
		/// </summary>
		/// <param name="xmlString"></param>
		/// <returns>true if the xml string was properly deserialized</returns>
		public bool LoadFromXml(string xmlString)
		{
			// Session scope is reset before parsing so a document without a valid SessionId loads
			// unscoped. The value and check maps are not reset here; each is replaced only when
			// its element appears.
			_hasSessionScope = false;
			_sessionId = Guid.Empty;
			
			try
			{
				if(!string.IsNullOrWhiteSpace(xmlString))
				{
					using(StringReader textReader = new StringReader(xmlString))
					using(XmlReader reader = XmlReader.Create(textReader))
					{
						// Blank input or a different root element still counts as success and
						// leaves the maps as they were.
						if(XmlHelper.TryReadToRootElement(reader) && reader.LocalName == _rootXmlTag)
						{
							while(reader.Read())
							{
								if(reader.NodeType == XmlNodeType.Element)
								{
									switch(reader.LocalName)
									{
										case _headerXmlTag:
											ReadHeader(reader);
											break;
										case _valuesXmlTag:
											ReadUserValuesMap(reader);
											break;
										case _datasetCheckXmlTag:
											ReadDatasetCheckMap(reader);
											break;
										default:
											XmlHelper.SkipXmlElement(reader);
											break;
									}
								}
								else if(reader.NodeType == XmlNodeType.EndElement)
									break;
							}
						}
					}
				}
			}
			catch
			{
				return false;
			}
			// A successful load always leaves a non-null values map, even for blank input.
			if(_userValuesMap == null)
				_userValuesMap = new Dictionary<string, object>();
			return true;
		}

		/// <summary>
		/// Serializes the preview data to an xml string.
		/// </summary>
		/// <returns></returns>
		public string GetXml()
		{
			// An empty store serializes to null rather than to an empty document.
			if(_userValuesMap == null || _userValuesMap.Count <= 0)
				return null;

			StringBuilder output = new StringBuilder();
			using(XmlWriter writer = XmlWriter.Create(output))
			{
				// The loader switches on element names, so the order header, values, check data is
				// not required when reading.
				writer.WriteStartElement(_rootXmlTag);
				WriteHeader(writer);
				WriteDataMap(writer);
				WriteDatasetCheckData(writer);
				writer.WriteEndElement();
			}
			return output.ToString();
		}

		/// <summary>
		/// Removes all the preview data mappings without altering the session id.
		/// </summary>
		public void Clear()
		{
			// Session scope is left unchanged.
			if(_userValuesMap == null)
				_userValuesMap = new Dictionary<string,object>();
			else
				_userValuesMap.Clear();
			if(_datasetCheckMap == null)
				_datasetCheckMap = new Dictionary<string, string>();
			else
				_datasetCheckMap.Clear();
		}

		/// <summary>
		/// Extracts the preview data in the store for the identified dataset.
		/// </summary>
		/// <remarks>
		/// If the dataset check value is available for comparison the preview data for the datset will be verified
		/// against the current report data, and if the check fails the dataset data will be removed and an error
		/// logged. 
		/// </remarks>
		/// <param name="dataSetName"></param>
		/// <param name="dataSetCheckValue"></param>
		/// <param name="report"></param>
		/// <returns></returns>
		internal ActivePreviewDataMap ExtractDataSetData(string dataSetName, string dataSetCheckValue, Report report)
		{
			// The check runs only when a current check value is supplied and saved check data
			// exists. A dataset missing from the map passes. On mismatch it logs, removes the
			// stored values for the dataset and returns null.
			if(!string.IsNullOrEmpty(dataSetCheckValue) && _datasetCheckMap != null && _datasetCheckMap.Count > 0)
			{
				string savedCheckValue;
				if(_datasetCheckMap.TryGetValue(dataSetName, out savedCheckValue))
				{
					if(savedCheckValue != dataSetCheckValue)
					{
						report.Log.LogError(Tracing.VerbosityLevel.Errors, String.Format(CultureInfo.InvariantCulture,
							EngineResourceHelper.GetResourceString("RDLEngine_ActivePreview_DataSetCheckFailed"), dataSetName));
						RemoveDataSetValues(dataSetName);
						return null;
					}
				}
			}
			ActivePreviewDataMap result = null;
			if(_userValuesMap != null && _userValuesMap.Count > 0)
			{
				foreach(KeyValuePair<string, object> pair in _userValuesMap)
				{
					string field;
					string dataset;
					string rowKey;
					// Only dataset-field keys ("D" prefix) with exactly this dataset name match.
					// The result is null, not an empty map, when nothing matches.
					if(ActivePreviewSource.SplitDatasetKey(pair.Key, out field, out dataset, out rowKey) && dataset == dataSetName)
					{
						if(result == null)
							result = new ActivePreviewDataMap();
						result.Add(field, rowKey, pair.Value);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Removes the stored dataset field values and check data for the identified dataset.
		/// </summary>
		/// <param name="dataSetName"></param>
		private void RemoveDataSetValues(string dataSetName)
		{
			if(_userValuesMap != null)
			{
				List<string> keys = new List<string>();
				foreach(KeyValuePair<string, object> pair in _userValuesMap)
				{
					string field;
					string dataset;
					string rowKey;
					if(ActivePreviewSource.SplitDatasetKey(pair.Key, out field, out dataset, out rowKey) && dataset == dataSetName)
						keys.Add(pair.Key);
				}
				foreach(string key in keys)
					_userValuesMap.Remove(key);
			}
			if(_datasetCheckMap != null)
				_datasetCheckMap.Remove(dataSetName);
		}

		/// <summary>
		/// Extract the textbox active preview data from the store.
		/// </summary>
		/// <returns></returns>
		internal ActivePreviewDataMap ExtractTextboxData()
		{
			ActivePreviewDataMap result = null;
			if(_userValuesMap != null && _userValuesMap.Count > 0)
			{
				foreach(KeyValuePair<string, object> pair in _userValuesMap)
				{
					string textbox;
					string dataset;
					string rowKey;
					// Textbox keys from every dataset are collected and the dataset part is
					// dropped, so the result is keyed by textbox name and row key only.
					if(ActivePreviewSource.SplitTextboxKey(pair.Key, out textbox, out dataset, out rowKey))
					{
						if(result == null)
							result = new ActivePreviewDataMap();
						result.Add(textbox, rowKey, pair.Value);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Updates the dataset check data map in the store from the source's dataset and check data.
		/// </summary>
		/// <param name="source"></param>
		private void UpdateDatasetCheckMap(ActivePreviewSource source)
		{
			// Sources with a null or empty dataset name, such as a textbox outside any row, never
			// add an entry to the check map.
			if(!string.IsNullOrEmpty(source.DataSetName))
			{
				if(_datasetCheckMap == null)
					_datasetCheckMap = new Dictionary<string, string>();
				_datasetCheckMap[source.DataSetName] = source.DataSetCheck;
			}
		}
		
		/// <summary>
		/// Retrieves a cached serializer for the specified type.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private static XmlSerializer GetSerializer(Type type)
		{
			XmlSerializer serializer;
			// The cache is static and shared by all stores; it holds one serializer per value type
			// for the life of the process.
			if(!_serializerMap.TryGetValue(type, out serializer))
			{
				serializer = new XmlSerializer(type);
				_serializerMap.Add(type, serializer);
			}
			return serializer;
		}

		/// <summary>
		/// Cache of the serializer for the specified type. No reason to recreate a serializer every time it is needed.
		/// </summary>
		private static Dictionary<Type, XmlSerializer> _serializerMap = new Dictionary<Type, XmlSerializer>();

		/// <summary>
		/// Reads the data store header element and attributes from the xml.
		/// </summary>
		/// <param name="reader"></param>
		private void ReadHeader(XmlReader reader)
		{
			// The first SessionId that parses as a Guid sets the scope. An unparseable one leaves
			// the store unscoped. Version and LastSaved are never read.
			for(bool attribute = reader.MoveToFirstAttribute(); attribute; attribute = reader.MoveToNextAttribute())
			{
				if(reader.LocalName == _sessionIdAttributeXmlTag)
				{
					Guid value;
					if(Guid.TryParse(reader.Value, out value))
					{
						SetSession(value);
						break;
					}
				}
			}
			// The reader moves back from the attributes to the element so that the skip consumes
			// the whole Header element.
			reader.MoveToElement();
			XmlHelper.SkipXmlElement(reader);
		}

		/// <summary>
		/// Reads the user value map from the xml.
		/// </summary>
		/// <param name="reader"></param>
		private void ReadUserValuesMap(XmlReader reader)
		{
			// A Values element replaces the existing map rather than merging into it.
			_userValuesMap = new Dictionary<string, object>();
			while(XmlHelper.GetNextNamedElement(reader, _userValueXmlTag))
				ReadValue(reader);
		}

		/// <summary>
		/// Reads a value entry from the xml.
		/// </summary>
		/// <param name="reader"></param>
		private void ReadValue(XmlReader reader)
		{
			string key = reader.GetAttribute(_keyAttributeXmlTag);
			// The type name is the assembly-qualified name written by WriteDataMap. Type.GetType
			// returns null for a name it cannot resolve, and that null is rejected below.
			reader.ReadToDescendant(_valueTypeXmlTag);
			Type valueType = Type.GetType(reader.ReadElementContentAsString());
			if(!IsSupportedValueType(valueType))
			{
				// For an unsupported type the following DataValue element is skipped without being
				// deserialized.
				reader.MoveToContent();
				reader.Skip();
				return;
			}
			reader.ReadStartElement(_valueValueXmlTag);
			object value = GetSerializer(valueType).Deserialize(reader);
			reader.ReadEndElement();
			// The value is read before the key is checked so the reader moves past it. A blank key
			// then drops the value.
			if(string.IsNullOrWhiteSpace(key))
				return;
			// Add, unlike the indexer, throws on a duplicate key, which makes LoadFromXml return
			// false.
			_userValuesMap.Add(key, value);
		}

		/// <summary>
		/// Determines whether the type is one of the simple data types that preview values are stored as.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		private static bool IsSupportedValueType(Type type)
		{
			// Only simple type codes are accepted. For example Int32, String and DateTime pass,
			// while Guid (TypeCode.Object) and DBNull fail. Enums are rejected explicitly because
			// they report their underlying numeric type code.
			if(type == null || type.IsEnum)
				return false;
			TypeCode code = Type.GetTypeCode(type);
			return code != TypeCode.Object && code != TypeCode.Empty && code != TypeCode.DBNull;
		}

		/// <summary>
		/// Reads the dataset check map from the xml.
		/// </summary>
		/// <param name="reader"></param>
		private void ReadDatasetCheckMap(XmlReader reader)
		{
			_datasetCheckMap = new Dictionary<string, string>();
			while(XmlHelper.GetNextNamedElement(reader, _datasetXmlTag))
				ReadDataset(reader);
		}

		/// <summary>
		/// Reads a dataset entry from the xml document.
		/// </summary>
		/// <param name="reader"></param>
		private void ReadDataset(XmlReader reader)
		{
			string dataSet = reader.GetAttribute(_datasetNameAttributeXmlTag);
			string checkValue = reader.GetAttribute(_datasetCheckAttributeXmlTag);
			if(string.IsNullOrWhiteSpace(dataSet))
				return;
			// Entries with a blank name are skipped, a missing CheckValue attribute stores null,
			// and a duplicate name throws.
			_datasetCheckMap.Add(dataSet, checkValue);
		}

		/// <summary>
		/// Writes the header element and attributes to the xml document.
		/// </summary>
		/// <param name="writer"></param>
		private void WriteHeader(XmlWriter writer)
		{
			writer.WriteStartElement(_headerXmlTag);
			writer.WriteAttributeString(_versionAttributeXmlTag, _xmlVersion);
			// LastSaved is informational only: the loader ignores it. "U" writes the universal
			// full date and time pattern.
			writer.WriteAttributeString(_dateAttributeXmlTag, DateTime.Now.ToString("U"));
			if(_hasSessionScope)
				writer.WriteAttributeString(_sessionIdAttributeXmlTag, _sessionId.ToString());
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the user values map to the xml document.
		/// </summary>
		/// <param name="writer"></param>
		private void WriteDataMap(XmlWriter writer)
		{
			writer.WriteStartElement(_valuesXmlTag);
			// The Count attribute is not used when reading.
			writer.WriteAttributeString(_valuesCountAttributeXmlTag, _userValuesMap.Count.ToString());
			foreach(KeyValuePair<string, object> pair in _userValuesMap)
			{
				writer.WriteStartElement(_userValueXmlTag);
				writer.WriteAttributeString(_keyAttributeXmlTag, pair.Key);
				// Every stored value must be non-null here, because GetType is called on it. The
				// assembly-qualified name lets Type.GetType resolve the type on load.
				writer.WriteElementString(_valueTypeXmlTag, pair.Value.GetType().AssemblyQualifiedName);
				writer.WriteStartElement(_valueValueXmlTag);
				GetSerializer(pair.Value.GetType()).Serialize(writer, pair.Value);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		/// <summary>
		/// Writes the dataset check map to the xml document.
		/// </summary>
		/// <param name="writer"></param>
		private void WriteDatasetCheckData(XmlWriter writer)
		{
			// Check data is omitted entirely when there is none.
			if(_datasetCheckMap != null && _datasetCheckMap.Count > 0)
			{
				writer.WriteStartElement(_datasetCheckXmlTag);
				writer.WriteAttributeString(_valuesCountAttributeXmlTag, _datasetCheckMap.Count.ToString());
				foreach(KeyValuePair<string, string> pair in _datasetCheckMap)
				{
					writer.WriteStartElement(_datasetXmlTag);
					writer.WriteAttributeString(_datasetNameAttributeXmlTag, pair.Key);
					writer.WriteAttributeString(_datasetCheckAttributeXmlTag, pair.Value);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
			}
		}
	}
}
