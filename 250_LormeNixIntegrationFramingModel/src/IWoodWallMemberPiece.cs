/*
 * A wood wall piece with a polygon, a local plan polygon and a consolidated member label, all
 * settable.
 */
using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.Integration.FramingModel
{
    public interface IWoodWallMemberPiece : IPiece
    {
        Polygon2D Polygon { get; set; }
        Polygon2D LocalPlanPolygon { get; set; }
        string ConsolidatedMemberLabel { get; set; }
    }
}
