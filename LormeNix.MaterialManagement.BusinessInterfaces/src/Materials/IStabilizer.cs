namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A truss stabilizer.
    /// </summary>
    public interface IStabilizer : IMaterial
    {
    }
}
