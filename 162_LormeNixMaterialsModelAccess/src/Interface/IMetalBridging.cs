/*
 * Proprietary metal bridging with width, length and gauge, plus a joist type and a joist spacing
 * string.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IMetalBridging : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasWidth, IHasLength, IHasGauge
    {
        JoistType JoistType { get; }
        string JoistSpacing { get; }
    }
}
