/*
 * Costing queries for a structure or an item: labor cost for a truss or a wood wall, the scheme
 * IDs, and the costing factors.
 */
using System;
using System.Collections.Generic;
using LormeNix.Integration.FramingModel;
using LormeNix.TrussBase;

namespace LormeNix.ManagementApp.Interfaces.Costing
{
    public interface IManagementCostingAPI
    {

        IEnumerable<Tuple<Guid, string>> GetLaborCostSchemes(Guid facilityId);
        /// <summary>
        /// The new Guid() defaults equal Guid.Empty, because an optional parameter needs a
        /// compile-time constant. A caller that omits laborCostSchemeId or structureId therefore
        /// passes the empty Guid.
        /// </summary>
        decimal GetLaborCost(ITruss truss, Guid facilityId, out IEnumerable<ILaborCostCalculationDetail> laborCostCalculationDetails, Guid laborCostSchemeId = new Guid(), Guid structureId = new Guid());
        /// <summary>
        /// The wood wall overload has the same parameters and the same defaults as the truss
        /// overload.
        /// </summary>
        decimal GetLaborCost(IWoodWall woodWall, Guid facilityId, out IEnumerable<ILaborCostCalculationDetail> laborCostCalculationDetails, Guid laborCostSchemeId = new Guid(), Guid structureId = new Guid());
        Guid GetMaterialCostSchemeId(Guid structureId);
        /// <summary>
        /// Unlike GetMaterialCostSchemeId, this result is nullable, so a caller must be ready for
        /// no value.
        /// </summary>
        Guid? GetLengthRoundingWastageSchemeId(Guid structureId);
        ICostingFactor GetCostingFactorsForStructure(Guid structureId);
        ICostingFactor GetCostingFactorsForItem(string itemName, Guid structureId);
        /// <summary>
        /// Returns named tuples of a costing category ID and a long quantity.
        /// </summary>
        IEnumerable<(Guid productionCostingCategoryId, long batchQuantityRequired)> GetStructureIdsFromModelPath(string fullModelPath);
    }
}
