/*
 * A proprietary material with length, width, depth and thickness, plus web and lip lengths.
 */
namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IEliminator : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial, IHasLength, IHasWidth, IHasDepth, IHasThickness
    {
        float WebLength { get; }
        float LipLength { get; }
    }
}
