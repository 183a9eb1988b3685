using System;
using System.Collections.Generic;
using System.Xml;

namespace LormeNix.Reporting.ReportEngine.Integration
{
	/// <summary>
	/// One value within a component setting. It can also carry a list of values that can be merged
	/// across settings files.
	/// </summary>
	[System.Serializable]
	public class RuntimeCriSettingValue
	{

		private const string _rootElementName = "CriSettingValue";
		private const string _groupAttribId  = "Group";
		private const string _nameAttribId  = "Name";
		private const string _isMergeableAttribId = "IsMergeable";
		private const string _mergeableValuesElementName = "MergeableValues";
		private const string _mergeableValueElementName = "MergeableValue";

		private string _group;
		private string _name;
		private string _value;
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
			set { _value = value; }
		}

		/// <summary>
		/// Denotes if the SettingValue in question can be merged with others of the same name across different Engineer Input settings files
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

		public RuntimeCriSettingValue(string group, string name, string value)
		{
			_group = group;
			_name = name;
			_value = value;
		}

		/// <summary>
		/// The value is the node's InnerText, so it also takes in the text of any MergeableValues
		/// children. An IsMergeable attribute that cannot be parsed counts as false.
		/// </summary>
		public RuntimeCriSettingValue(XmlNode node)
		{
			if (node != null)
			{
				if (node.Attributes != null)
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

				_value = node.InnerText;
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
		/// Writes this setting value as settings file XML to the provided XmlWriter
		/// </summary>
		/// <param name="writer"></param>
		public void ToXml(XmlWriter writer)
		{
			ToXml(writer, false);
		}

		/// <summary>
		/// Writes this setting value as settings file XML to the provided XmlWriter
		/// </summary>
		/// <param name="writer"></param>
		public void ToXml(XmlWriter writer, bool includeMergeableValues)
		{
			writer.WriteStartElement(_rootElementName);
			writer.WriteAttributeString(_groupAttribId, _group);
			writer.WriteAttributeString(_nameAttribId, _name);

			if (_isMergeable)
			{
				writer.WriteAttributeString(_isMergeableAttribId, _isMergeable.ToString());
			}

			// The value goes out as element text, so reading it back with InnerText gives the same
			// string when there are no mergeable children.
			writer.WriteValue(_value);

			if (_isMergeable && includeMergeableValues && _mergeableValues != null && _mergeableValues.Count > 0)
			{
				writer.WriteStartElement(_mergeableValuesElementName);
				foreach (string value in _mergeableValues)
				{
						writer.WriteElementString(_mergeableValueElementName, value);
				}
				writer.WriteEndElement();
			}

			writer.WriteEndElement();
		}

		/// <summary>
		/// Methods used to fill the MergeableValues property
		/// </summary>
		/// <param name="mergeableValues"></param>
		public void SetMergeableValues(List<string> mergeableValues)
		{
			if (mergeableValues != null)
			{
				_mergeableValues = new List<string>(mergeableValues);
			}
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
