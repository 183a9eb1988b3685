/*
 * A proprietary rod coupler described only by two diameters.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IRodCoupler : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial
    {
        float Diameter1 { get; }
        float Diameter2 { get; }
    }
}
