/*
 * Declares the inputs for placing a truss member between two points: material and structural flag,
 * plus start, end, line location and plating group.
 */
using System;
using LormeNix.FabricatedItems;
using LormeNix.Geometry;

namespace LormeNix.TrussDesignEngine.Commands
{
    public interface IMemberInputSettings
    {
        LormeNix.ModeledTruss.ITrussMemberMaterial Material { get; }
        Boolean Structural { get; }
    }

    public interface IPointToPointMemberInputParameters : IMemberInputSettings
    {
        Point2D Start { get; }
        Point2D End { get; }
        LineLocn Location { get; }
        Int32 PlatingGroup { get; }
    }
}
