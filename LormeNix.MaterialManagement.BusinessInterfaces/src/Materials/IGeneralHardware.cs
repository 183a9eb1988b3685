namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A general hardware item.
    /// </summary>
    public interface IGeneralHardware : IProprietaryMaterial
    {
    }
}
