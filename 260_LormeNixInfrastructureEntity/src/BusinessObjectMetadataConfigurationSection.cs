using System;
using System.Configuration;

namespace LormeNix.Infrastructure.Entity
{
	/// <summary>
	/// This section of the config file is used to indicate where the Business Object Metadata
	/// can be found.
	/// </summary>
	public class BusinessObjectMetadataConfigurationSection : ConfigurationSection
	{
		[ConfigurationProperty("File")]
		public string File
		{
			// Throws when the attribute is absent and the stored value is null.
			get { return this["File"].ToString(); }
			set { this["File"] = value; }
		}

		public static string GetBusinessObjectMetadataConfigFile(string sectionName)
		{
			// A missing section makes GetSection return null, and reading File then throws.
			return ((BusinessObjectMetadataConfigurationSection)
				ConfigurationManager.GetSection(sectionName)).File;
		}
	}
}
