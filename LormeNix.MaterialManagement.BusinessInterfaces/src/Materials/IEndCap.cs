namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// An end cap.
    /// </summary>
    public interface IEndCap : IProprietaryMaterial
    {
    }
}
