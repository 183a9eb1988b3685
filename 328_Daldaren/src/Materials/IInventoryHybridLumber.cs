/*
 * Inventory hybrid lumber holding three settable material IDs as Guids.
 */
using System;

namespace Daldaren.Materials
{
    public interface IInventoryHybridLumber :IInventoryMaterial
    {
        Guid MaterialID1 { get; set; }

        Guid MaterialID2{ get; set; }

        Guid MaterialID3{ get; set; }
    }
}
