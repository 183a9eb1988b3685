namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material sold by the roll.
    /// </summary>
    public interface IRoll : IProprietaryMaterial
    {
    }
}
