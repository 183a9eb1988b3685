/*
 * A proprietary moment frame with nominal span and height, column width, beam depth, holdown
 * distance and a frame type. It declares its own Series and Weight instead of using IHasSeries and
 * IHasWeight.
 */
using LormeNix.Materials.Common;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IMomentFrame : IMaterial, ISimpleProduct, IMaterialProduct, IProprietaryMaterial
    {
        float NominalFrameSpan { get; }
        float NominalFrameHeight { get; }
        float ColumnWidth { get; }
        float BeamDepth { get; }
        MomentFrameType MomentFrameType { get; }
        string Series { get; }
        float HoldownDistance { get; }
        float Weight { get; }
    }
}
