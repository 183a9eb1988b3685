using System;
using System.Collections.Concurrent;
using System.Linq;
using LormeNix.TransferCenter.SharedTypes;

namespace LormeNix.TransferCenter.Logic
{
	/// <summary>
	///		Thread safe cache and retention facility to retrieve scheme
	///		factors from LormeNix.Seals plugins.
	/// </summary>
	internal sealed class SchemeFactorsCache
	{
		private const string PCR = "Program Created Repair";
		private const string TRUSS_LIBRARIES = "Truss Libraries v8.4.2";

		private readonly LinkGateway _linkGateway;
		private readonly ConcurrentDictionary<string, SchemeFactors> _factorsMap = new ConcurrentDictionary<string, SchemeFactors>();

		public SchemeFactorsCache(LinkGateway linkGateway) {
			_linkGateway = linkGateway ?? throw new ArgumentNullException(nameof(linkGateway));
		}

		public SchemeFactors GetSchemeFactors(string suiteId, string pluginId, string productDesc) {
			// The cache key is "suiteId/pluginId", with the product appended when it excludes repairs.
			bool excludePcr = !String.IsNullOrEmpty(productDesc) && productDesc == "Truss Libraries v8.5.0";
			string key = excludePcr ? String.Join("/", suiteId, pluginId, productDesc) : String.Join("/", suiteId, pluginId);
			SchemeFactors retVal = null;

			try
			{
				// SapphirePlugin factors are never reused. The entry is evicted so every call
				// fetches fresh values.
				if (pluginId == "SapphirePlugin") {
					_factorsMap.TryRemove(key, out _);
				}

				// Under concurrent misses the factory can run more than once, but only one result
				// is stored.
				retVal = _factorsMap.GetOrAdd(key, (string k) => {
					var request = new SchemeFactorsRequest {
						SuiteId = suiteId,
						PluginId = pluginId
					};
					var factors = _linkGateway.LinkService.GetSchemeFactors(request).Factors;
					// Applied to the fresh instance before it is cached, under a product-specific key.
					if (excludePcr) {
						var pcr = factors.SubmittalTypes.Where(r => r.Value == PCR).FirstOrDefault();
						if (pcr != null) {
							factors.SubmittalTypes.Remove(pcr);
						}
					}
					return factors;
				});

			} catch (Exception e) {
				// Force re-fetch from the plugin next time around.
				Utilities.HandleServiceException(e, _linkGateway.UIService);
				// A throwing factory adds nothing to the map, so the next call fetches again.
				retVal = null;
			}

			return retVal;
		}
	}
}
