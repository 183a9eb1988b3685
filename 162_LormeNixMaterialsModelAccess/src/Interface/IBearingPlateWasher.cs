/*
 * A proprietary material with length, width and thickness, which adds a hole diameter, a color and
 * a capacity.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IBearingPlateWasher : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasWidth, IHasThickness
    {
        float HoleDiameter { get; }
        string Color { get; }
        float Capacity { get; }
    }
}
