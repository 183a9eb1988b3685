namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A bearing plate washer.
    /// </summary>
    public interface IBearingPlateWasher : IProprietaryMaterial
    {
    }
}
