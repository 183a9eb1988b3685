namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// The cost of a material.
    /// </summary>
    public interface IMaterialCost
    {
    }
}
