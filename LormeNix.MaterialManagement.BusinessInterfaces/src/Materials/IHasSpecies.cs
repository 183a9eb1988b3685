namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material of a wood species.
    /// </summary>
    public interface IHasSpecies
    {
        string Species { get; }
    }
}
