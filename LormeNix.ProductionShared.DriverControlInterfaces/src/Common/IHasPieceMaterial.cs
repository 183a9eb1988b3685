// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
using System;

namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    /// <summary>The material of a piece, which the writers read from a member record.</summary>
    public interface IHasPieceMaterial
    {
        Guid? MaterialId { get; set; }
        string MaterialName { get; set; }
        string MaterialCategory { get; set; }
        double NominalThickness { get; set; }
        double NominalWidth { get; set; }
        double StockLength { get; set; }
        double Thickness { get; set; }
        double Width { get; set; }
    }
}
