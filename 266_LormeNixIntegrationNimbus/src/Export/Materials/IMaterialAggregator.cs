/*
 * Same operations as a material adder, but quantity defaults to 1 and both lengths to 0, as
 * WallPanelCreator relies on for area members.
 */
using System.Collections.Generic;
using LormeNix.FabricatedItems;
using BelvoDex.Gateways.Designer.Client.Export;

namespace LormeNix.Integration.Nimbus.Export.Materials
{
    internal interface IMaterialAggregator
    {
        IEnumerable<IMaterialAdapter> GetMaterialAdapters();

        bool TryAddMaterial(IPiece piece, int quantity = 1, decimal stockLength = 0, decimal overallLength = 0);
    }
}
