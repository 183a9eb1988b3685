using System.Collections.Generic;

namespace LormeNix.Foundation.PluginsAPI
{
	/// <summary>
	/// Interface implementer's details.
	/// </summary>
	public sealed class PluginImplementer
	{
		/// <summary>
		/// Gets or sets the name of the <see cref="PluginImplementer"/> interface type.
		/// </summary>
		public string InterfaceName
		{
			get { return _interfaceName; }
			set { _interfaceName = value; }
		}

		/// <summary>
		/// Gets or sets a <see cref="List{String}"/> of all assemblies implementing the given interface.
		/// </summary>
		public List<string> AssemblyNames
		{
			get { return _assemblyNames; }
			set { _assemblyNames = value; }
		}

		/// <summary>
		/// Starts as an empty list so callers can add names without a null check; the setter can
		/// still replace it with null.
		/// </summary>
		private List<string> _assemblyNames = new List<string>();
		private string _interfaceName;
	}
}
