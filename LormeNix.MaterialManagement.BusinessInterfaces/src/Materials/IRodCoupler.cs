namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A coupler of threaded rods.
    /// </summary>
    public interface IRodCoupler : IProprietaryMaterial
    {
    }
}
