/*
 * Adds a piece with its quantity, stock length and overall length, reports whether it was taken,
 * and yields the collected material adapters.
 */
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    internal interface IMaterialAdder
    {
        bool TryAddMaterial(IPiece piece, int quantity, decimal stockLength, decimal overallLength);
        IEnumerable<IMaterialAdapter> GetMaterialAdapters();
    }
}
