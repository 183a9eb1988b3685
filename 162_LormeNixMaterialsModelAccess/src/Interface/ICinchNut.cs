/*
 * A proprietary material described by outside and inside diameters, capacity, deflection and
 * travel distance; it uses none of the IHas dimension interfaces.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface ICinchNut : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial
    {
        float OutsideDiameter { get; }
        float InsideDiameter { get; }
        float Capacity { get; }
        float Deflection { get; }
        float TravelDistance { get; }
    }
}
