/*
 * Picks a stock length for a material, given a piece's overall length.
 */
using LormeNix.MaterialManagement.BusinessInterfaces;

namespace LormeNix.Integration.Nimbus.Export.Utilities
{
    internal interface IStockLengthProvider
    {
        decimal GetStockLengthForPiece(IMaterial material, decimal overallLength);
    }
}
