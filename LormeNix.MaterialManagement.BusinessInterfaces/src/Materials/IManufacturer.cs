namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A manufacturer of catalogue materials.
    /// </summary>
    public interface IManufacturer
    {
        System.Guid Id { get; }

        string Name { get; }
    }
}
