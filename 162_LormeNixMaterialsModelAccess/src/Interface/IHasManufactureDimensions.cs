/*
 * Manufacture width and depth, distinct from design and nominal dimensions.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHasManufactureDimensions
    {
        float ManufactureWidth { get; }
        float ManufactureDepth { get; }
    }
}
