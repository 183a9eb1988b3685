/*
 * Finds accumulation schemes for an organization's costing configuration block in a shared
 * data-model cache and returns their entities. One instance is created eagerly and reached through
 * Instance. Its material API is used only to resolve the organization's block. Lookups by key go
 * straight to the cache indexer.
 */
using LormeNix.Materials.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using LormeNix.Common;
using SM;
using LormeNix.MaterialManagement.BusinessEntities.Accumulation;
using LormeNix.MaterialManagement.BusinessInterfaces.Accumulation;

namespace LormeNix.MaterialManagement.MaterialsAPI
{

	public class AccumulationAPI
	{
		#region ctor
		private readonly MaterialApi _materialApi;

        private AccumulationAPI()
		{
			_materialApi = MaterialApi.Instance;
		}

		static readonly AccumulationAPI _instance = new AccumulationAPI();

		public static AccumulationAPI Instance { get { return _instance; } }
		#endregion

		public IEnumerable<IAccumulationScheme> GetAccumulationSchemes(IOrganization org)
		{
			IConfigurationBlock block = _materialApi.GetCostingConfigurationBlock(org);

			if(block != null)
			{
				return BusinessModel.DataModel.Instance.AccumulationSchemeCache.GetByBlock(block.Id).Select(m => m.Entity); 
			}

			// An organization with no costing block gets an empty sequence rather than null.
			return Enumerable.Empty<IAccumulationScheme>();
		}

		public IAccumulationScheme GetAccumulationScheme(Guid schemeId, Guid blockId)
		{
			// The key takes the block id first and the scheme id second, which is the reverse of
			// this method's parameter order.
			return BusinessModel.DataModel.Instance.AccumulationSchemeCache[new AccumulationSchemeKey(blockId, schemeId)].Entity;
		}

		public IAccumulationScheme Get(AccumulationSchemeKey key)
		{
			return BusinessModel.DataModel.Instance.AccumulationSchemeCache[key].Entity;
		}
	}
}
