using System;
using LormeNix.Foundation.Utilities.Serialization;

namespace LormeNix.Foundation.PluginsAPI
{
	/// <summary>
	/// Represents the basic info for a <see cref="IPlugin"/> implementer.
	/// </summary>
	[Serializable]
	[MigratedFrom("LormeNix.Infrastructure.PluginManager", "PluginImplementer.PluginInfo", "8.3.0")]
	public sealed class PluginInfo : ICloneable
	{
		/// <summary>
		/// Gets or sets the plug-in's name.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the plug-in's qualified assembly name.
		/// </summary>
		public string AssemblyQualifiedName
		{
			get { return _assemblyQualifiedName; }
			set { _assemblyQualifiedName = value; }
		}

		/// <summary>
		/// Gets or sets the plug-in's description.
		/// </summary>
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Gets or sets the plug-in's assembly name.
		/// </summary>
		public string AssemblyName
		{
			get { return _assemblyName; }
			set { _assemblyName = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the plug-in has been loaded.
		/// </summary>
		public bool IsLoaded
		{
			// Set only by callers; nothing in this class updates it when an assembly is loaded.
			get { return _isLoaded; }
			set { _isLoaded = value; }
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>A new instance of <see cref="PluginInfo"/> containing the same information as this instance.</returns>
		public object Clone()
		{
			// A shallow copy is enough, because every field is a string or a bool and strings
			// cannot be changed in place.
			return this.MemberwiseClone();
		}

		private string _name;
		private string _description;
		private string _assemblyQualifiedName;
		private string _assemblyName;
		private bool _isLoaded;
	}
}
