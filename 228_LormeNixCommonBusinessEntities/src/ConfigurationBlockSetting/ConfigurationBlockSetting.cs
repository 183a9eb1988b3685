using System.Xml.Serialization;

namespace LormeNix.Common.BusinessEntities.ConfigurationBlockSetting
{
	/// <summary>
	/// This is the base Configuration BlockType class used for exporting/importing configuration blocks.
	/// </summary>
	[System.SerializableAttribute()]
	public class ConfigurationBlockType
	{
		/// <summary>
		/// The type name to export/import.
		/// </summary>
		[XmlAttribute]
		public string TypeName { get; set; } 
	}

	/// <summary>
	/// This is the base Configuration BlockSetting class used for exporting/importing configuration blocks.  The
	/// Derived class must include at least a ConfigurationBlockType[] member in order to create an instance
	/// of this class using the ConfigurationBlockSettingFactory.
	/// </summary>
	[System.SerializableAttribute()]
	public class ConfigurationBlockSetting
	{
		/// <summary>
		/// The list of blocks to export/import.
		/// </summary>
		public ConfigurationBlockType[] BlockTypes { get; set; }
	}
}
