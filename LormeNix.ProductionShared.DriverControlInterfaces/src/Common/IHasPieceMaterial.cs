// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Common
{
    /// <summary>A record of a piece of material: its category and section.</summary>
    public interface IHasPieceMaterial
    {
        string MaterialCategory { get; set; }

        double Thickness { get; set; }
    }

    public partial interface IOutputMemberRecord : IHasPieceMaterial
    {
    }
}
