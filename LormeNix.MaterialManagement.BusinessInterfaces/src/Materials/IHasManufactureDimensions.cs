namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A material with the sizes it is manufactured to.
    /// </summary>
    public interface IHasManufactureDimensions
    {
        float ManufactureWidth { get; }

        float ManufactureDepth { get; }
    }
}
