using LormeNix.Pieces;
using LormeNix.FabricatedItems;
using Daldaren.Geometry;
using Daldaren.Shared;
using Shared_UnitsFactory = Daldaren.Shared.UnitsFactory;
using LormeNix.Geometry;
using LormeNix.Geometry.Utilities;

namespace Daldaren.EntityManager
{
    /// <summary>
    /// Helper methods for handler member uses
    /// </summary>
    internal static class DadoCutHandlerHelpers
    {
        /// <summary>
        /// Helper method, getting offsetDistance on a target from an upstream corner (which will always be on the left or bottom)
        /// </summary>
        /// <param name="dadoCutProps">Properties of the dado cut</param>
        /// <param name="member">Member that is being used for dado cut logic</param>
        /// <param name="targetLineSeg">Target that is being used for dado cut logic</param>
        /// <param name="locationPoint">Location Point that we are measure a from</param>
        internal static float GetOffsetDistance(IDadoCut dadoCutProps, ITrussMember member, LineSeg targetLineSeg, FPoint locationPoint)
        {
            //get upstream direction offset to keep it consistent since it's locked
            Units units = Shared_UnitsFactory.DefaultInstance;
            bool isVertical = targetLineSeg.IsVertical(Units.ToleranceDistance);
            // The upstream end is the top end for a vertical edge and the left end otherwise. The
            // downstream end is the opposite one.
            FPoint upstreamPoint = isVertical
                ? targetLineSeg.StartPoint.Y > targetLineSeg.EndPoint.Y
                    ? targetLineSeg.StartPoint
                    : targetLineSeg.EndPoint
                : targetLineSeg.StartPoint.X < targetLineSeg.EndPoint.X
                    ? targetLineSeg.StartPoint
                    : targetLineSeg.EndPoint;
            FPoint downstreamPoint = isVertical
                ? targetLineSeg.StartPoint.Y < targetLineSeg.EndPoint.Y
                    ? targetLineSeg.StartPoint
                    : targetLineSeg.EndPoint
                : targetLineSeg.StartPoint.X > targetLineSeg.EndPoint.X
                    ? targetLineSeg.StartPoint
                    : targetLineSeg.EndPoint;
            FPoint point = dadoCutProps.CutOffsetDirection == DadoCutOffsetDirection.UpStream
                ? upstreamPoint
                : downstreamPoint;

            float offsetDistance = point.Distance(locationPoint) - (units.DistanceToInternal(dadoCutProps.CutLength, Units.LengthUnits.Inches) / 2f);
            return units.DistanceToSuite(offsetDistance); // Convert to Suite's unit
        }

        /// <summary>
        /// Convert an elevation point into an internal point from an offset location
        /// </summary>
        /// <param name="elevationPoint">Point in elevation space</param>
        /// <param name="profileOffset">Profile offset from elevation space</param>
        /// <returns>Point2D representing internal point</returns>
        internal static Point2D ConvertElevationPointToInternalPoint(FPoint elevationPoint, FPoint profileOffset)
        {
            // Subtract the CutCenter with the member coordinate system defined by the members MessyOffset
            Point2D updatedCenter = new Point2D(
                Shared_UnitsFactory.DefaultInstance.DistanceToSuite(elevationPoint.X),
                Shared_UnitsFactory.DefaultInstance.DistanceToSuite(elevationPoint.Y));

            updatedCenter.X -= Shared_UnitsFactory.DefaultInstance.DistanceToSuite(profileOffset.X);
            updatedCenter.Y -= Shared_UnitsFactory.DefaultInstance.DistanceToSuite(profileOffset.Y);

            return updatedCenter;
        }

        /// <summary>
        /// Get the target line seg as referenced to a modeled truss elevation space from a given member and edge placement
        /// </summary>
        /// <param name="member">Truss member</param>
        /// <param name="offset">MessyOffset used (to convert from part space to elevation space)</param>
        /// <param name="placement">Placement of the target LineSeg</param>
        /// <returns></returns>
        internal static LineSeg GetTargetLineSeg(ITrussMember member, FPoint offset, DadoCutEdgePlacement placement)
        {
            bool isAngleVertical = Angles.IsAngleVertical(member.Angle);
            LineSeg topLineSeg, bottomLineSeg;
            Entity.TrussDesignMember.GetMemberLines(
                member,
                offset,
                out bottomLineSeg,
                out topLineSeg);
            // For vertical members, MemberLeft selects the bottom line and any other placement
            // selects the top. For other members, MemberTop selects the top line and anything else
            // selects the bottom.
            return isAngleVertical
                ? placement == DadoCutEdgePlacement.Left ? bottomLineSeg : topLineSeg
                : placement == DadoCutEdgePlacement.Top ? topLineSeg : bottomLineSeg;
        }
    }
}
