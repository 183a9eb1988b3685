/*
 * A plate variant that adds a PerpOffset value to the plate members.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IHingePlate : IPlate, IMaterial, ISimpleProduct, IMaterialProduct, IHasArea, IHasWeight, IHasWidth, IHasLength, IHasSize
    {
        float PerpOffset { get; }
    }
}
