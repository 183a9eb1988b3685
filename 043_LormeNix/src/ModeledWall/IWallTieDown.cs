/*
 * Links a supporting wall member to the member it supports, with a 2D polygon for the tie-down.
 */
using LormeNix.Geometry;
using LormeNix.Loading;

namespace LormeNix.ModeledWall
{
    public interface IWallTieDown
    {
        IModeledWallMember SupportingMember { get; }
        IModeledWallMember SupportedMember { get; }
        Polygon2D Polygon { get; }    

    }
}
