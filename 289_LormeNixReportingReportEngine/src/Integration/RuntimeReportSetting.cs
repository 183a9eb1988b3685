using System;
using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.Integration
{
	/// <summary>
	/// A report setting stored as a ReportSetting element. A shared setting is identified by Id. A
	/// local one is identified by Name and an optional subreport path.
	/// </summary>
	[System.Serializable]
	public class RuntimeReportSetting
	{
		/// <summary>
		/// Separates the subreport names in the AssociatedSubreport path.
		/// </summary>
		public const string SubreportPathSeparator = @"\";

		private const string _rootElementName = "ReportSetting";
		private const string _groupAttribId  = "Group";
		private const string _nameAttribId  = "Name";
		private const string _valueAttribId  = "Value";
		private const string _subreportAttribId = "SubRep";
		private const string _sharedDefinitionIdAttribId = "Id";
		private const string _isMergeableAttribId = "IsMergeable";
		private const string _mergeableValuesElementName = "MergeableValues";
		private const string _mergeableValueElementName = "MergeableValue";

		private string _group;
		private string _name;
		private string _value;
		private string _associatedSubreport;
		private Guid? _sharedSettingId;
		private bool _isMergeable;
		private List<string> _mergeableValues;

		#region Properties

		/// <summary>
		/// Corresponds to the Type element within publishables
		/// </summary>
		public string Group
		{
			get { return _group; }
		}

		/// <summary>
		/// Corresponds to the Name attribute within publishables
		/// </summary>
		public string Name
		{
			get 
			{ 
				return _name; 
			}
		}
	
		/// <summary>
		/// Corresponds to the Value attribute within publishables
		/// </summary>
		public string Value
		{
			get { return _value; }
			set
			{
				_value = value;
			}
		}

		/// <summary>
		/// Name of the Subreport this setting is associated with. If null, this setting belongs to the root/main report.
		/// </summary>
		public string AssociatedSubreport
		{
			get{return _associatedSubreport;}
		}

		/// <summary>
		/// Identifier for shared settings
		/// </summary>
		public Guid? SharedSettingId
		{
			get { return _sharedSettingId; }
		}

		/// <summary>
		/// Returns whether the setting is a shared setting or not
		/// </summary>
		public bool IsShared
		{
			get { return SharedSettingId.HasValue; }
		}

		/// <summary>
		/// Denotes if the Local setting in question can be merged with others of the same name across different Engineer Input settings files
		/// </summary>
		public bool IsMergeable
		{
			get { return _isMergeable; }
			set { _isMergeable = value; }
		}

		/// <summary>
		/// List of values associated with a specific setting that can be merged across settings files
		/// </summary>
		public List<string> MergeableValues
		{
			get { return _mergeableValues; }
		}

		private bool _invalid;
		/// <summary>
		/// Denotes if the setting was a part of an invalid file
		/// </summary>
		public bool Invalid
		{
			get { return _invalid; }
			set { _invalid = value; }
		}
		#endregion

		public RuntimeReportSetting(string group, string name, string value)
		{
			_group = group;
			_name = name;
			_value = value;
		}

		public RuntimeReportSetting(string group, string name, string value, string associatedSubreport) : this(group, name, value)
		{
			_associatedSubreport = associatedSubreport;
		}

		/// <summary>
		/// For a shared setting, the name holds the id text until ResolveSharedSetting replaces it.
		/// </summary>
		public RuntimeReportSetting(Guid definitionId,  string value) : this(string.Empty, definitionId.ToString(), value)
		{
			_sharedSettingId = definitionId;
		}

		public RuntimeReportSetting( XmlNode node )
		{
			if (node != null)
			{
				_value = string.Empty;
				foreach (XmlAttribute attribute in node.Attributes)
				{
					switch (attribute.LocalName)
					{
						case _groupAttribId:
						{
							_group = attribute.Value ;
							break;
						}
						case _nameAttribId:
						{
							_name = attribute.Value;
							break;
						}
						case _valueAttribId:
						{
							// The value is stored XML-name-encoded and is decoded here, to match
							// EncodeName in WriteXml. A missing Value attribute reads as an empty
							// string.
							_value = XmlConvert.DecodeName(attribute.Value);
							break;
						}
						case _subreportAttribId:
						{
							_associatedSubreport = attribute.Value;
							break;
						}
						case _sharedDefinitionIdAttribId:
						{
							Guid definitionId;
							// An Id attribute that cannot be parsed leaves the setting local.
							if (Guid.TryParse(attribute.Value, out definitionId))
							{
								_sharedSettingId = definitionId;
							}
							else
							{
								_sharedSettingId = default(Guid?);
							}
							break;
						}
						case _isMergeableAttribId:
						{
							bool isMergeable;
							if (bool.TryParse(attribute.Value, out isMergeable))
							{
								_isMergeable = isMergeable;
							}
							else
							{
								_isMergeable = false;
							}
							break;
						}
					}
				}
				if (node.HasChildNodes)
				{
					foreach (XmlNode childNode in node.ChildNodes)
					{
						if (childNode.NodeType == XmlNodeType.Element && childNode.Name == _mergeableValuesElementName)
						{
							ParseMergeableValues(childNode);
						}
					}
				}
			}
		}

		/// <summary>
		/// This only acts when the id matches. The name and group are filled in, and the subreport
		/// is cleared because shared settings do not belong to one subreport.
		/// </summary>
		public void ResolveSharedSetting(Guid id, string name, string groupName)
		{
			if (_sharedSettingId == id)
			{
				_name = name;
				_group = groupName;
				_associatedSubreport = string.Empty;
			}
		}

		/// <summary>
		/// Fills the MergeableValues property, as the custom report item setting values do.
		/// </summary>
		public void SetMergeableValues(List<string> mergeableValues)
		{
			if (mergeableValues != null)
			{
				_mergeableValues = new List<string>(mergeableValues);
			}
		}

		/// <summary>
		/// Writes this setting value as settings file XML to the provided XmlWriter
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer)
		{
			WriteXml(writer, false);
		}

		/// <summary>
		/// Writes this setting value as settings file XML to the provided XmlWriter
		/// </summary>
		/// <param name="writer"></param>
		public void WriteXml(XmlWriter writer, bool includeMergeableValues)
		{
			writer.WriteStartElement(_rootElementName);
			// Shared settings write only their Id, with no Name or SubRep. Those come back through
			// ResolveSharedSetting.
			if (_sharedSettingId.HasValue)
			{
				writer.WriteAttributeString(_sharedDefinitionIdAttribId, _sharedSettingId.Value.ToString());
			}
			else
			{
				if (!string.IsNullOrWhiteSpace(_associatedSubreport))
				{
					writer.WriteAttributeString(_subreportAttribId, _associatedSubreport);
				}

				writer.WriteAttributeString(_nameAttribId, _name);
			}

			if (!string.IsNullOrWhiteSpace(_group))
			{
				writer.WriteAttributeString(_groupAttribId, _group);
			}

			// An empty or null value is left out, and reading it back gives an empty string.
			if (!string.IsNullOrEmpty(_value))
			{
				writer.WriteAttributeString(_valueAttribId, XmlConvert.EncodeName(_value));
			}

			if (_isMergeable)
			{
				writer.WriteAttributeString(_isMergeableAttribId, _isMergeable.ToString());
				// Mergeable values are written only when the setting is mergeable and the caller
				// asks for them.
				if (includeMergeableValues && _mergeableValues != null && _mergeableValues.Count > 0)
				{
					writer.WriteStartElement(_mergeableValuesElementName);
					foreach (string value in _mergeableValues)
					{
						writer.WriteElementString(_mergeableValueElementName, value);
					}
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();
		}
		/// <summary>
		/// Parses all mergeable values from given XmlNode
		/// </summary>
		/// <param name="node"></param>
		private void ParseMergeableValues(XmlNode node)
		{
			if (node.HasChildNodes)
			{
				foreach (XmlNode childNode in node.ChildNodes)
				{
					if (node.NodeType == XmlNodeType.Element && childNode.Name == _mergeableValueElementName)
					{
						if (_mergeableValues == null) { _mergeableValues = new List<string>(); }
						_mergeableValues.Add(childNode.InnerText);
					}
				}
				_mergeableValues?.TrimExcess();
			}
		}
	}
}
