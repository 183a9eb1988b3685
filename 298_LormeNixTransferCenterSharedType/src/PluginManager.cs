/*
 * Caches one plugin per product, keyed by product Id, loading each into its own AppDomain on first
 * request and disposing every loaded plugin on disposal or finalization.
 */
using LormeNix.TransferCenter.SharedTypes.API;
using System;
using System.Collections.Generic;

namespace LormeNix.TransferCenter.SharedTypes
{
	public sealed class PluginManager : IDisposable
	{
		private readonly Dictionary<Guid, AppDomainObject<ITransferCenterPlugin>> _pluginsMap = new Dictionary<Guid, AppDomainObject<ITransferCenterPlugin>>();

		private bool _isDisposed;

		~PluginManager()
		{
			OnDispose();
		}

		public ITransferCenterPlugin GetPlugin(Product product)
		{
			AppDomainObject<ITransferCenterPlugin> plugin = null;

			// Once disposed, or for a null product, nothing loads and null is returned, even for
			// products already cached.
			if (!_isDisposed && product != null && !_pluginsMap.TryGetValue(product.Id, out plugin))
			{
				// The assembly name comes from the product, so its Resolve must have found the
				// assembly before this call.
				var domainHelper = new AppDomainHelper(product.PluginsPathRoot, product.PluginData.SubLocations)
				{
					AssemblyName = product.PluginAssemblyName
				};

				plugin = domainHelper.CreateInstance<ITransferCenterPlugin>("Plugin", product.PluginData.ClassName);

				// If the current API version is not compatible w/ the plugin, fail validation and get rid of the AppDomain.
				if (plugin != null)
				{
					if (!TransferCenterAPI.IsAPICompatibleWithVersion(plugin.Value.TransferCenterAPIVersion))
					{
						plugin.Dispose();
						plugin = null;
					}
				}

				// A null or incompatible load is cached as null, so later calls for that product
				// return null without retrying.
				_pluginsMap.Add(product.Id, plugin);
			}

			return plugin?.Value;
		}

		public void Dispose()
		{
			OnDispose();
			GC.SuppressFinalize(this);
		}

		private void OnDispose()
		{
			if (!_isDisposed)
			{
				foreach (var plugin in _pluginsMap.Values)
				{
					plugin?.Dispose();
				}

				_isDisposed = true;
			}
		}
	}
}
