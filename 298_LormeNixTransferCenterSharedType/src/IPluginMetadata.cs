/*
 * Read-only description of a plugin: schema version, suite and plugin ids, display name, assembly
 * file, class name and sub-locations.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace LormeNix.TransferCenter.SharedTypes
{
	public interface IPluginMetadata
	{
		int SchemaVersion { get; }
		string SuiteId { get; }
		string PluginId { get; }
		string DisplayName { get; }
		string AssemblyFileName { get; }
		string ClassName { get; }
		IReadOnlyList<string> SubLocations { get; }
	}
}
