/*
 * Contract for obtaining a costing service for a material category; CostingFactory implements it
 * with one shared job.
 */
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Materials.Common;
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.Nimbus.Services
{
    public interface ICostingFactory
    {
        ICostingService Create(Daldaren.Materials.MaterialCategory materialCategory);
    }
}
