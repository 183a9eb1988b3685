/*
 * Describes a registered plugin product: a root path and plugin metadata from which Resolve
 * locates the plugin assembly and builds a display name. Each instance, including each
 * deserialized one, gets a fresh random Id, and IsValid reports whether Resolve found the
 * assembly.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace LormeNix.TransferCenter.SharedTypes
{
	[Serializable]
	public sealed class Product
	{
		private Guid _id;
		private string _pluginsPathRoot;

		private string _displayName;
		private IPluginMetadata _pluginData;
		private AssemblyName _pluginAssemblyName;

		public Product()
		{
			Initialize(new StreamingContext());
		}

		public Guid Id
		{
			get { return _id; }
		}

		public string PluginsPathRoot
		{
			get { return _pluginsPathRoot; }
			set { _pluginsPathRoot = value ?? string.Empty; }
		}

		public IPluginMetadata PluginData
		{
			get { return _pluginData; }
			set { _pluginData = value; }
		}

		public AssemblyName PluginAssemblyName
		{
			get { return _pluginAssemblyName; }
		}

		public string DisplayName
		{
			get { return _displayName; }
			private set { _displayName = value ?? string.Empty; }
		}

		public bool IsValid
		{
			get { return _pluginAssemblyName != null; }
		}

		public void Resolve()
		{
			DisplayName = null;

			_pluginAssemblyName = null;

			// Resolution needs a non-blank root plus metadata with a non-blank display name,
			// assembly file, class and suite; otherwise the product stays invalid with an empty
			// display name.
			if (!string.IsNullOrWhiteSpace(_pluginsPathRoot) &&
				_pluginData != null &&
				!string.IsNullOrWhiteSpace(_pluginData.DisplayName) &&
				!string.IsNullOrWhiteSpace(_pluginData.AssemblyFileName) &&
				!string.IsNullOrWhiteSpace(_pluginData.ClassName) &&
				!string.IsNullOrWhiteSpace(_pluginData.SuiteId))
			{
				var domainHelper = new AppDomainHelper(_pluginsPathRoot, _pluginData.SubLocations);
				domainHelper.FindAssembly(_pluginData.AssemblyFileName);

				_pluginAssemblyName = domainHelper.AssemblyName;

				if (_pluginAssemblyName != null)
				{
					DisplayName = string.Format(Properties.Resources.ProductDisplayFormat, _pluginData.DisplayName, _pluginAssemblyName.Version.ToString(3));
				}
			}
		}

		[OnDeserializing]
		private void Initialize(StreamingContext ctx)
		{
			_id = Guid.NewGuid();

			DisplayName = null;

			PluginsPathRoot = null;
		}
	}
}
