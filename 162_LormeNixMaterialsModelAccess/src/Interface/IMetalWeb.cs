/*
 * A metal web with nominal, design and manufacture dimensions, thickness and weight. It adds a
 * standard chord depth, a teeth cluster length and a shape.
 */
using LormeNix.Materials.Common;
using LormeNix.Materials.Model;

namespace LormeNix.Materials.ModelAccess.Interface
{
    public interface IMetalWeb : IMaterial, ISimpleProduct, IMaterialProduct, IHasDepth, IHasWidth, IHasWeight, IHasLength, IHasNominals, IHasThickness, IHasDesignDimensions, IHasManufactureDimensions
    {
        float StdChordDepth { get; }
        float TeethClusterLength { get; }
        Shape Shape { get; }
    }
}
