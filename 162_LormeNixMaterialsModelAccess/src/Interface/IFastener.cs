/*
 * A proprietary fastener with weight and length, typed both by enum and by name, plus a diameter.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IFastener : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasWeight, IHasLength
    {
        FastenerType FastenerType { get; }
        string FastenerTypeName { get; }
        float Diameter { get; }
    }
}
