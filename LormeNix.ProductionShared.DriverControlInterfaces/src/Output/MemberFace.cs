// Part of LormeNix.ProductionShared.DriverControlInterfaces, the production drivers' contracts,
// which no part of the suite holds; written from its callers with only the members they use.
namespace LormeNix.ProductionShared.DriverControlInterfaces.Output
{
    /// <summary>The face of a member that a side view shows (its ISideView.Face).</summary>
    public enum MemberFace : byte
    {
        Side,
        Edge,
    }
}
