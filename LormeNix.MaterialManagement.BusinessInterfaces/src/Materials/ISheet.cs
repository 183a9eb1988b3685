namespace LormeNix.MaterialManagement.BusinessInterfaces
{
    /// <summary>
    /// A sheet material (sheathing, panels).
    /// </summary>
    public interface ISheet : IMemberMaterial, IMaterialProduct, IHasDesignDimensions, IHasManufactureDimensions, IHasArea
    {
        float Thickness { get; }

        float Length { get; }

        float MassPerUnitArea { get; }

        string Grade { get; }

        SheetProductTypeEnum ProductType { get; }
    }
}
