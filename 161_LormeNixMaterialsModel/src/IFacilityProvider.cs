/*
 * Wraps one Facility and adds, on top of the part-code parent members, its block, all its part
 * codes and its cost category keys.
 */
using LormeNix.Materials.Common;
using System.Collections.Generic;

namespace LormeNix.Materials.Model
{
    public interface IFacilityProvider : IPartCodeParentProvider, IProvider
    {
        Facility Facility { get; }

        IBlockProvider GetBlock();

        List<PartCodeAll> GetAllPartCodes();
        IEnumerable<DualKey> GetCostCategoryKeys();
    }
}
