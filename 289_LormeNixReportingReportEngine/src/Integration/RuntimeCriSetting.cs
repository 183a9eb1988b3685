/*
 * Holds one named, typed group of RuntimeCriSettingValue entries and carries it between XML and
 * code. The XmlNode constructor reads the Name and Type attributes and turns each child node into
 * a value. WriteXml writes the same shape back as a CriSetting element. SortCriSettings packs a
 * set of these groups into a LabelledSettingsMap keyed by CriName.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using LormeNix.Reporting.ReportEngine.Helpers;

namespace LormeNix.Reporting.ReportEngine.Integration
{
	[System.Serializable]
	public class RuntimeCriSetting
	{
		private const string _typeAttribId  = "Type";
		private const string _nameAttribId  = "Name";

		private string _criType;
		private string _criName;
		private List<RuntimeCriSettingValue> _settingValues;

		public RuntimeCriSetting(string name, string type)
		{
			_settingValues = new List<RuntimeCriSettingValue>();
			_criName = name;
			_criType = type;
		}

		public RuntimeCriSetting(XmlNode node)
		{
			_settingValues = new List<RuntimeCriSettingValue>();
			if (node != null)
			{
				// Both Name and Type attributes must be present: a missing one makes the indexer
				// return null, and reading InnerText on it throws.
				_criName = node.Attributes[_nameAttribId].InnerText;
				_criType = node.Attributes[_typeAttribId].InnerText;

				// Each child node, of any node type, becomes a RuntimeCriSettingValue, kept in
				// document order.
				foreach( XmlNode childNode in node.ChildNodes)
				{
					_settingValues.Add( new RuntimeCriSettingValue( childNode ) );
				}
			}
		}

		public string CriType
		{
			get { return _criType; }
		}

		public string CriName
		{
			get { return _criName; }
		}

		/// <summary>
		/// List of settings within the setting file as RuntimeCriSettingValue objects
		/// </summary>
		public List<RuntimeCriSettingValue> SettingValues
		{
			get { return _settingValues; }
		}

		/// <summary>
		/// Retrieves the RuntimeCriSettingValue object with a matching Name attribute
		/// </summary>
		public RuntimeCriSettingValue this[string name]
		{
			get
			{
				// This is a linear, case-sensitive search, so with duplicate names the first entry
				// in list order wins; null is returned when nothing matches.
				foreach( RuntimeCriSettingValue setting in _settingValues )
				{
					if (setting.Name != null && setting.Name.Equals( name ) )
						return setting;
				}
				return null;
			}
		}

		public static readonly LabelledSettingsMap<RuntimeCriSetting> EmptyCriSettingsMap = new LabelledSettingsMap<RuntimeCriSetting>(null);

		public static LabelledSettingsMap<RuntimeCriSetting> SortCriSettings(IEnumerable<RuntimeCriSetting> settings)
		{
			// Null and empty input share the one static empty map instead of building a new one.
			if (settings == null || !settings.Any())
				return EmptyCriSettingsMap; 
			
			// Pairs keep the input order, and duplicate CriName values are passed on unchanged.
			var settingPairs = new List<KeyValuePair<string,RuntimeCriSetting>>();
			foreach( RuntimeCriSetting setting in settings )			
				settingPairs.Add(new KeyValuePair<string,RuntimeCriSetting>(setting.CriName, setting)); 

			return new LabelledSettingsMap<RuntimeCriSetting>(settingPairs);
		}
		public void WriteXml( XmlWriter writer)
		{
			// Type is written before Name, then each value through ToXml(writer), which leaves out
			// mergeable value lists; the XmlNode constructor reads this shape back.
			writer.WriteStartElement( "CriSetting" );
			writer.WriteAttributeString( _typeAttribId, _criType );
			writer.WriteAttributeString( _nameAttribId, _criName );
			foreach( RuntimeCriSettingValue setting in _settingValues )
			{
				setting.ToXml( writer );
			}
			writer.WriteEndElement();
		}
	}
}
