namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A steel header.
    /// </summary>
    public interface ISteelHeader : IMaterial
    {
    }
}
