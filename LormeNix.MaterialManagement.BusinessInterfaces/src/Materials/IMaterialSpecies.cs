namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The species of a member material.
    /// </summary>
    public interface IMaterialSpecies
    {
    }
}
