namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A threaded rod.
    /// </summary>
    public interface IThreadedRod : IProprietaryMaterial
    {
    }
}
