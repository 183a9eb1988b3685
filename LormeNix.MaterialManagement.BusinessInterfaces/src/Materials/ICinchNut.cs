namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A cinch nut.
    /// </summary>
    public interface ICinchNut : IProprietaryMaterial
    {
    }
}
