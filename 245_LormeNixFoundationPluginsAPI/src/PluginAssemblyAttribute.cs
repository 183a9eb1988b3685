using System;

namespace LormeNix.Foundation.PluginsAPI
{
	/// <summary>
	/// Marks an assembly as a plug-in assembly.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class PluginAssemblyAttribute : Attribute { }
}
