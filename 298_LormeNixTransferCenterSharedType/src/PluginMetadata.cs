using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	/// <summary>
	/// Provides a POCO wrapper around the plugin specification properties contained in the product file.
	/// </summary>
	[Serializable]
	public sealed class PluginMetadata : IPluginMetadata
	{
		///<summary>
		///The current plugin metadata schema version.
		///</summary>
		public const int CurrentSchemaVersion = 1;
		/// <summary>
		/// The plugin product file schema version.
		/// </summary>
		public int SchemaVersion { get; set; }
		/// <summary>
		/// Suite that the plugin is associated with.
		/// </summary>
		public string SuiteId { get; set; }
		/// <summary>
		/// ID of the plugin - this must be the same as the id of the registered Product to ensure no duplicate instances of the plugin are allowed to be registered.
		/// </summary>
		public string PluginId { get; set; }
		/// <summary>
		/// Plugin DisplayName that should be associated with the product instance created when the plugin is registered.
		/// </summary>
		public string DisplayName { get; set; }
		/// <summary>
		/// Name of the plugin assembly file, including its file extension.
		/// </summary>
		public string AssemblyFileName { get; set; }
		/// <summary>
		/// Namespace-qualified name of the class that should be instantiated as part of the plugin validation mechanism.
		/// </summary>
		public string ClassName { get; set; }
		/// <summary>
		/// Collection of relative paths to be added to the plugin appdomain private path for assembly resolution.
		/// </summary>
		IReadOnlyList<string> IPluginMetadata.SubLocations
		{
			get
			{
				return SubLocations;
			}
		}

		/// <summary>
		/// Each sub-location is serialized as a Path element in the XML.
		/// </summary>
		[XmlArrayItem("Path")]
		public string[] SubLocations { get; set; }
	}
}
