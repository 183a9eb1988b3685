using LormeNix.Engine;
using LormeNix.FabricatedItems;
using LormeNix.FabricatedItems.Interfaces;
using LormeNix.Foundation.Units;
using LormeNix.Geometry;
using LormeNix.Geometry.Objects;
using LormeNix.Geometry.Utilities;
using LormeNix.Materials.ModelAccess;
using LormeNix.ModeledTruss;
using LormeNix.ModeledTruss.FabricatedItems.Unity;
using LormeNix.Pieces.Interfaces;
using LormeNix.Settings;
using Daldaren.Entity;
using Daldaren.Entity.Truss;
using Daldaren.Geometry;
using Daldaren.ServiceInterfaces;
using Daldaren.Shared;
using Daldaren.Utilities.Signals;
using StructureInterfaces;
using System;
using System.Drawing;
using System.Linq;

namespace Daldaren.ServiceManager.TrussDesignEngine.Commands.CommandHelpers
{
    internal static class RepairGhostGeometryHelper
    {
        /// <summary>
        /// Identifies a truss member located under the provided external point within a specified truss profile and job
        /// portal.
        /// </summary>
        /// <param name="portal">
        /// The job portal providing access to all scannable geometry and entities.
        /// </param>
        /// <param name="profile">
        /// The truss profile containing the design entities to be evaluated.
        /// </param>
        /// <param name="externalPoint">
        /// The external location used for member detection during hit testing.
        /// </param>
        /// <returns>
        /// The hovered member when found and the closest hit distance is within tolerance; otherwise, null.
        /// </returns>
        public static TrussDesignWoodMember TryGetMemberUnder(
            IJobPortalEx portal,
            ITrussProfile profile,
            FPoint externalPoint)
        {
            if (profile == null) return null;

            // Only wood members are hit tested, so plates and other entities under the point are
            // never returned.
            EntityCollection entities = new EntityCollection(profile.TrussDesignEntities.Filter(true, typeof(TrussDesignWoodMember)));
            if (!entities.Any()) return null;

            HitTestDetail detail = entities.HitTestForClosest(portal, (PointF)externalPoint, Mask.Everything);
            // A null detail makes the comparison false, so a miss returns null rather than
            // throwing.
            if (detail?.ClosestDistance < Tolerance.Distance)
            {
                return detail.Entity as TrussDesignWoodMember;
            }

            return null;
        }

        // --- Coordinate helpers ---

        /// <summary>
        /// Converts an internal point to external units.
        /// </summary>
        /// <param name="p">
        /// The internal point to convert.
        /// </param>
        /// <returns>
        /// A new external point with converted units.
        /// </returns>
        public static FPoint ToExternal(Point2D p)
            => new FPoint(p.X.ConvertToExternal(LengthMeasurementUnit.InchesDecimal), p.Y.ConvertToExternal(LengthMeasurementUnit.InchesDecimal));

        /// <summary>
        /// Creates a polygon representing the ghost repair shape for mid/end placement.
        /// </summary>
        /// <param name="snapPoint">
        /// The snap point around which the ghost shape is constructed.
        /// </param>
        /// <param name="halfLengthExt">
        /// Half of the repair patch length in external units.
        /// </param>
        /// <param name="halfThicknessExt">
        /// Half of the repair patch thickness in external units.
        /// </param>
        /// <param name="lateralJustification">
        /// Lateral justification mode used to shift geometry along the lateral direction.
        /// </param>
        /// <param name="medialJustification">
        /// Medial justification mode used to shift geometry along the medial direction.
        /// </param>
        /// <returns>
        /// A four-point polygon representing the ghost repair footprint.
        /// </returns>
        public static PolygonN BuildGhostPolygon(FPoint snapPoint, float halfLengthExt, float halfThicknessExt,
                                                  RepairLateralJustification lateralJustification,
                                                  RepairMedialJustification medialJustification)
        {
            // Start axis-aligned at the snap point and rotate later
            LineEq zeroAngle = new LineEq(snapPoint, new FPoint(snapPoint.X + 1, snapPoint.Y));  // 0°
            // The two unit-length reference lines through the snap point define the unrotated
            // axes: X runs along the patch length and Y across its thickness.
            LineEq rightAngle = new LineEq(snapPoint, new FPoint(snapPoint.X, snapPoint.Y + 1));  // 90°

            // Medial constraints
            LineEq medCenterOrLeft, medLeftOrRight;
            // The thickness edges are parallel to the X axis. FaceFlush places one edge on the
            // snap point and the other at a distance of 2 × halfThickness, Centered straddles the
            // point, and FaceToCenter places the full thickness on the opposite side.
            switch ((int)medialJustification)
            {
                case (int)RepairMedialJustification.FaceFlush:
                    medCenterOrLeft = zeroAngle.ParallelDis(2 * halfThicknessExt); // away from point
                    medLeftOrRight = zeroAngle; // touches snap
                    break;
                case (int)RepairMedialJustification.Centered:
                    medCenterOrLeft = zeroAngle.ParallelDis(halfThicknessExt);
                    medLeftOrRight = zeroAngle.ParallelDis(-halfThicknessExt);
                    break;
                case (int)RepairMedialJustification.FaceToCenter:
                    medCenterOrLeft = zeroAngle;
                    medLeftOrRight = zeroAngle.ParallelDis(-2 * halfThicknessExt); // away from point
                    break;
                default:
                    medCenterOrLeft = zeroAngle.ParallelDis(halfThicknessExt);
                    medLeftOrRight = zeroAngle.ParallelDis(-halfThicknessExt);
                    break;
            }

            // Lateral constraints
            LineEq latAtZero, latOffsetDown;
            // The length edges are parallel to the Y axis. For example, with halfLength 6 and
            // Lump2ToLump1, the edges sit at offsets 0 and 12 from the snap point; with Centered
            // they sit at +6 and −6.
            switch ((int)lateralJustification)
            {
                case (int)RepairLateralJustification.Lump2ToLump1:
                    latAtZero = rightAngle; // touches snap
                    latOffsetDown = rightAngle.ParallelDis(2 * halfLengthExt); // away
                    break;
                case (int)RepairLateralJustification.Centered:
                    latAtZero = rightAngle.ParallelDis(halfLengthExt);
                    latOffsetDown = rightAngle.ParallelDis(-halfLengthExt);
                    break;
                case (int)RepairLateralJustification.Lump1ToLump2:
                    latAtZero = rightAngle.ParallelDis(-2 * halfLengthExt); // away
                    latOffsetDown = rightAngle; // touches snap
                    break;
                default:
                    latAtZero = rightAngle.ParallelDis(halfLengthExt);
                    latOffsetDown = rightAngle.ParallelDis(-halfLengthExt);
                    break;
            }

            // The corners are listed in order around the rectangle, so the polygon does not
            // self-intersect.
            var poly = new PolygonN(4);
            poly[0] = medCenterOrLeft.Intersect(latAtZero);
            poly[1] = medCenterOrLeft.Intersect(latOffsetDown);
            poly[2] = medLeftOrRight.Intersect(latOffsetDown);
            poly[3] = medLeftOrRight.Intersect(latAtZero);
            return poly;
        }

        /// <summary>
        /// Calculates the ghost rotation angle for the active repair line type.
        /// </summary>
        /// <param name="lineType">
        /// The active repair line type.
        /// </param>
        /// <param name="hoveredMember">
        /// The hovered member to use for angle detection; null to derive from the current pick point.
        /// </param>
        /// <param name="jobPortal">
        /// The current job portal for hit testing when the hovered member is unavailable.
        /// </param>
        /// <param name="trussProfile">
        /// The current truss profile for hit testing when the hovered member is unavailable.
        /// </param>
        /// <param name="snapPoint">
        /// The current snapped repair point.
        /// </param>
        /// <param name="selectedPoint1">
        /// The first two-point selected point as the command sees it, if any.
        /// </param>
        /// <param name="selectedPoint2">
        /// The second two-point selected point as the command sees it, if any.
        /// </param>
        /// <param name="angle">
        /// The existing angle value to use when the helper does not derive one.
        /// </param>
        /// <returns>
        /// The effective angle to use for the helper preview and feature creation.
        /// </returns>
        public static float CalculateGhostAngle(
            RepairLineType lineType,
            TrussDesignWoodMember hoveredMember,
            IJobPortalEx jobPortal,
            ITrussProfile trussProfile,
            FPoint snapPoint,
            Point2D? selectedPoint1,
            Point2D? selectedPoint2,
            float angle)
        {
            switch (lineType)
            {
                case RepairLineType.MidPoint:
                    {
                        float resultAngle = 0;
                        // Hit testing is used only when no hovered member is supplied. If neither
                        // gives a member with a centre line, the angle is 0.
                        var candidateMember = hoveredMember ?? TryGetMemberUnder(jobPortal, trussProfile, snapPoint);

                        if (candidateMember != null)
                        {
                            Line geometryLine = candidateMember.GetMLine(LineLocn.Center)?.Line;
                            if (geometryLine != null)
                            {
                                resultAngle = geometryLine.GetAngle();
                            }
                        }
                        return resultAngle;
                    }
                case RepairLineType.TwoPoint:
                    {
                        if (!selectedPoint1.HasValue || !selectedPoint2.HasValue)
                        {
                            return 0f;
                        }

                        float deltaX = selectedPoint2.Value.X - selectedPoint1.Value.X;
                        float deltaY = selectedPoint2.Value.Y - selectedPoint1.Value.Y;

                        // A near-vertical pick would divide by zero, so it returns a right angle
                        // directly.
                        if (Tolerance.IsNearEqual(deltaX, 0.0, Tolerance.Distance))
                        {
                            return (float)(Math.PI / 2);
                        }

                        // Atan returns a value only in the range −π/2 to π/2, so the two picks
                        // define an undirected line; the order of the points does not flip the
                        // angle.
                        return (float)(Math.Atan(deltaY / deltaX));
                    }
                default:
                    return angle;
            }
        }

        /// <summary>
        /// Rotates all polygon points around a specified origin using the provided angle.
        /// </summary>
        /// <param name="poly">
        /// The polygon to rotate.
        /// </param>
        /// <param name="origin">
        /// The rotation origin.
        /// </param>
        /// <param name="angle">
        /// The rotation angle in radians.
        /// </param>
        public static void RotateAround(PolygonN poly, FPoint origin, float angle)
        {
            // Standard counter-clockwise rotation about the origin; the polygon is changed in
            // place.
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            for (int i = 0; i < poly.NumPoints; i++)
            {
                float dx = poly[i].X - origin.X, dy = poly[i].Y - origin.Y;
                poly[i] = new FPoint(origin.X + dx * cos - dy * sin,
                                     origin.Y + dx * sin + dy * cos);
            }
        }

        /// <summary>
        /// Applies an orthogonal offset to all polygon points in external units.
        /// </summary>
        /// <param name="poly">
        /// The polygon to offset.
        /// </param>
        /// <param name="xOffExt">
        /// The X offset in external units.
        /// </param>
        /// <param name="yOffExt">
        /// The Y offset in external units.
        /// </param>
        public static void ApplyOrthogonalOffset(PolygonN poly, float xOffExt, float yOffExt)
        {
            for (int i = 0; i < poly.NumPoints; i++)
                poly[i] = new FPoint(poly[i].X + xOffExt, poly[i].Y + yOffExt);
        }

        /// <summary>
        /// Applies an offset parallel to the rotated ghost alignment in external units.
        /// </summary>
        /// <param name="poly">
        /// The polygon to offset.
        /// </param>
        /// <param name="angle">
        /// The rotation angle in radians.
        /// </param>
        /// <param name="xParallelOffset">
        /// The offset along the local X axis in external units.
        /// </param>
        /// <param name="yPerpendicularOffset">
        /// The optional offset along the local Y axis in external units.
        /// </param>
        public static void ApplyParallelOffset(PolygonN poly, float angle, float xParallelOffset, float yPerpendicularOffset = 0f)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);

            // With no perpendicular part, the shift runs along the rotated axis only. For example,
            // at angle π/2 a parallel offset of 4 moves every point by (0, 4).
            if (Tolerance.IsNearEqual(yPerpendicularOffset, 0.0, Tolerance.Distance))
            {
                float dx = xParallelOffset * cos, dy = xParallelOffset * sin;
                for (int i = 0; i < poly.NumPoints; i++)
                    poly[i] = new FPoint(poly[i].X + dx, poly[i].Y + dy);
            }
            else
            {
                // The perpendicular direction is the rotated X axis turned a further 90°, so the
                // perpendicular offset stays across the patch at any angle.
                float cosY = (float)Math.Cos(angle + Math.PI / 2), sinY = (float)Math.Sin(angle + Math.PI / 2);
                float dx = xParallelOffset * cos + yPerpendicularOffset * cosY;
                float dy = xParallelOffset * sin + yPerpendicularOffset * sinY;
                for (int i = 0; i < poly.NumPoints; i++)
                    poly[i] = new FPoint(poly[i].X + dx, poly[i].Y + dy);
            }
        }

        /// <summary>
        /// Shifts the ghost polygon by its own width or height for the second-point direction.
        /// </summary>
        /// <param name="poly">
        /// The polygon to shift.
        /// </param>
        /// <param name="isPos90">
        /// True to shift along X by the polygon's width; otherwise shifts along Y by its height.
        /// </param>
        public static void MirrorForSecondPoint(PolygonN poly, bool isPos90)
        {
            // The ranges come from the axis-aligned bounding box of the current points, so for a
            // rotated polygon they exceed its true length and thickness.
            float xRange = poly.Points.Max(p => p.X) - poly.Points.Min(p => p.X);
            float yRange = poly.Points.Max(p => p.Y) - poly.Points.Min(p => p.Y);

            for (int i = 0; i < poly.NumPoints; i++)
            {
                if (isPos90)
                    poly[i] = new FPoint(poly[i].X + xRange, poly[i].Y);
                else
                    poly[i] = new FPoint(poly[i].X, poly[i].Y + yRange);
            }
        }
    }
}
