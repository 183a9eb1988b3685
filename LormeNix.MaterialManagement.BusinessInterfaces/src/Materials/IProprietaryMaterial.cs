namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A catalogue material of a manufacturer.
    /// </summary>
    public interface IProprietaryMaterial : IMaterial
    {
        IManufacturer Manufacturer { get; }
        System.Guid ManufacturersId { get; }
    }
}
