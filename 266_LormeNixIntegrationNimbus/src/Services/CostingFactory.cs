/*
 * Hands out costing services tied to the single job given at construction, which every created
 * service shares.
 */
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.Nimbus.Services
{
	public class CostingFactory : ICostingFactory
	{
		private readonly Daldaren.ServiceInterfaces.IJob _job;

		public CostingFactory(Daldaren.ServiceInterfaces.IJob job)
		{
			_job = job;
		}

		public ICostingService Create(Daldaren.Materials.MaterialCategory materialCategory)
		{
			// Each call builds a new instance; nothing is cached between calls.
			return new CostingService(_job);
		}
	}
}
