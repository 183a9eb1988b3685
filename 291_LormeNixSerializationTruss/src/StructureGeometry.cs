/*
 * Holds a profile as three point lists, TCProfilePoints, BCProfilePoints and
 * ProfilePointAdjustment; the constructor keeps each list by reference, so they stay shared with
 * the caller.
 */
#nullable enable
using System.Collections.Generic;

namespace LormeNix.Serialization.Truss
{
    public sealed class StructureGeometry
    {
        public List<Point2D>? TCProfilePoints { get; set; }
        public List<Point2D>? BCProfilePoints { get; set; }
        public List<Point2D>? ProfilePointAdjustment { get; set; }

        public StructureGeometry()
        {
        }

        public StructureGeometry(
            List<Point2D>? tcProfilePoints,
            List<Point2D>? bcProfilePoints,
            List<Point2D>? profilePointAdjustment)
        {
            TCProfilePoints = tcProfilePoints;
            BCProfilePoints = bcProfilePoints;
            ProfilePointAdjustment = profilePointAdjustment;
        }
    }
}
