/*
 * Finds the 3D line segment for a wood wall detail line that belongs to a sheathing or brickwork
 * component, and tests whether a connection rests in a beam pocket. HandleComponentLineIDs
 * branches on the type of the selected detail. For sheathing it ranks sheet zones by distance from
 * the front wall line, and for brickwork it takes the first brickwork component. Both branches
 * fall back to the primary fabricated segment raised to the top height. LineSegment passes that
 * result through unchanged. IsSupportedByBeamPocket uses GetXZLocalIntersection to turn the
 * connection's intersection points into along-wall and height extents, then checks them against
 * the wall's beam regions.
 */
namespace Daldaren.Entity
{
    using Daldaren.Geometry;
    using static Daldaren.Shared.DisplayProperties.CommonWallProperties;
    using Daldaren.ServiceInterfaces;
    using Daldaren.Shared;
    using Daldaren.Entity.SheetZones;
    using Daldaren.Woodwall.Utilities;

    internal class WoodWallStructuralHelper
    {
        public static LineSeg3D HandleComponentLineIDs(EntitySegment detail, IWoodWallShared woodWallShared)
        {
            LineSeg3D result = null;

            // If the selected detail is neither a SheathingLineID nor a BrickworkLineID, neither
            // branch runs and the method returns null.
            if (detail.SelectedEntityDetail is SheathingLineID)
            {
                LineSeg3D lineSegOutside = null;
                LineSeg3D lineSegInside = null;
                // The front wall line is the reference for ranking. Each sheet zone is measured by
                // the squared distance from the plan position of its first point to this line.
                LineSeg wallLineSeg = CommonWallStructuralHelper.GetWallLineSegment(WallSide.Front, (ICommonWallShared)woodWallShared);

                foreach (IWoodWallComponent comp in woodWallShared.Components)
                {
                    if (comp is SheetZone)
                    {
                        LineSeg3D sheetZoneLineSeg = comp.LineSegment(detail);

                        // This keeps the farthest sheet zone. Because the comparison is strict,
                        // the first zone found wins a tie: with squared distances 4, 9, 9 the
                        // second zone is kept.
                        if (lineSegOutside == null ||
                            wallLineSeg.DistanceSq(sheetZoneLineSeg[0].Point2D()) >
                            wallLineSeg.DistanceSq(lineSegOutside[0].Point2D()))
                        {
                            lineSegOutside = sheetZoneLineSeg;
                        }

                        // This keeps the nearest sheet zone in the same way. With a single sheet
                        // zone, the outside and inside results are the same segment.
                        if (lineSegInside == null ||
                            wallLineSeg.DistanceSq(sheetZoneLineSeg[0].Point2D()) <
                            wallLineSeg.DistanceSq(lineSegInside[0].Point2D()))
                        {
                            lineSegInside = sheetZoneLineSeg;
                        }
                    }
                }

                // A sheathing ID other than SheetZoneOutside or SheetZoneInside matches neither
                // test, so result stays null and the fallback below is used.
                if (lineSegOutside != null &&
                    (SheathingLineID)detail.SelectedEntityDetail == SheathingLineID.SheetZoneOutside)
                {
                    result = lineSegOutside;
                }
                else if (lineSegInside != null &&
                         (SheathingLineID)detail.SelectedEntityDetail == SheathingLineID.SheetZoneInside)
                {
                    result = lineSegInside;
                }

                if (result == null)
                {
                    // Fallback: both plan endpoints of the primary fabricated segment, placed at
                    // the wall's top height.
                    float depth_Top = woodWallShared.TopHeightFromPropsGlobal;

                    result = new LineSeg3D(
                        new Point3D(
                            woodWallShared.PrimaryFabricatedLineSegment[0].X,
                            woodWallShared.PrimaryFabricatedLineSegment[0].Y,
                            depth_Top),
                        new Point3D(
                            woodWallShared.PrimaryFabricatedLineSegment[1].X,
                            woodWallShared.PrimaryFabricatedLineSegment[1].Y,
                            depth_Top));
                }
            }

            else if (detail.SelectedEntityDetail is BrickworkLineID)
            {
                foreach (IWoodWallComponent comp in woodWallShared.Components)
                {
                    if (comp is Brickwork)
                    {
                        // Only the first Brickwork component is consulted. If its LineSegment
                        // returns null, the loop still stops and the fallback applies.
                        result = comp.LineSegment(detail);

                        break;
                    }
                }

                if (result == null)
                {
                    float depth_Top = woodWallShared.TopHeightFromPropsGlobal;

                    result = new LineSeg3D(
                        new Point3D(
                            woodWallShared.PrimaryFabricatedLineSegment[0].X,
                            woodWallShared.PrimaryFabricatedLineSegment[0].Y,
                            depth_Top),
                        new Point3D(
                            woodWallShared.PrimaryFabricatedLineSegment[1].X,
                            woodWallShared.PrimaryFabricatedLineSegment[1].Y,
                            depth_Top));
                }
            }

            return result;
        }

        public static LineSeg3D LineSegment(EntitySegment detail, IWoodWallShared woodWallShared)
        {
            LineSeg3D result = null;

            // Whatever HandleComponentLineIDs returns is passed on as is, including null for
            // detail types it does not handle.
            LineSeg3D componentLine = HandleComponentLineIDs(detail, woodWallShared);

            if (componentLine != null)
            {
                result = componentLine;
            }

            return result;
        }

        public static bool IsSupportedByBeamPocket(IConnection conn, IWoodWallShared woodWallShared)
        {
            // A missing connection, or one with nothing supported, returns false before any
            // geometry is computed.
            if (conn == null || conn.Supported == null) return false;
            Region2D region = GetXZLocalIntersection(conn.WorldIntersectionObject(), woodWallShared);
            float distTol = Units.ToleranceDistance;
            foreach (var region2D in woodWallShared.BeamRegions)
            {
                // Bottom and top must match the beam region within tolerance, and the start-to-end
                // span must lie inside the region's span. For example, with a region from X 100 to
                // 300 and a span of 150 to 250 at the same heights, the result is true. A span of
                // 90 to 250 gives false unless 10 is within tolerance.
                if (region2D.YBtm.IsEqual(region.YBtm, distTol) && region2D.YTop.IsEqual(region.YTop, distTol)
                    && region2D.XStart.IsLessThanOrEqual(region.XStart, distTol)
                    && region.XEnd.IsLessThanOrEqual(region2D.XEnd, distTol)) return true;
            }
            return false;
        }

        public static Region2D GetXZLocalIntersection(Point3DArray intersectionPoints, IWoodWallShared woodWallShared)
        {
            // The limits start at infinity so that the first point sets all four. With no points,
            // the region stays inverted, with start at +∞ and end at −∞.
            float xStart = float.PositiveInfinity;
            float xEnd = float.NegativeInfinity;
            float yBtm = float.PositiveInfinity;
            float yTop = float.NegativeInfinity;
            float referenceHeight = woodWallShared.LevelHeight;
            // Each point goes through PlanViewTransformer.Reverse before its X and Z are read. X
            // gives the start and end, and Z gives the heights.
            foreach (Point3D point in woodWallShared.PlanViewTransformer.Reverse(intersectionPoints))
            {
                if (point.X < xStart) xStart = point.X;
                if (point.X > xEnd) xEnd = point.X;
                // Heights are measured from LevelHeight. For example, Z 2900 on a level at 2700
                // gives a local height of 200.
                float localHeight = point.Z - referenceHeight;
                if (localHeight < yBtm) yBtm = localHeight;
                if (localHeight > yTop) yTop = localHeight;
            }

            // The same bottom and top are passed for the start and the end.
            return new Region2D(xStart, yBtm, yTop, xEnd, yBtm, yTop);
        }
    }
}
