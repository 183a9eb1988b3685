/*
 * Pairs a variant modeled truss frame with its background drawing offset.
 */
using LormeNix.Geometry;

namespace LormeNix.TrussDesignEngine.Commands
{
    public interface IVariantTrussFrame
    {
        LormeNix.ModeledTruss.IModeledTrussFrame VariantTruss { get; }
        Point2D BackgroundDrawingOffset { get; }
    }
}
