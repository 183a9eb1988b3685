using LormeNix.FabricatedItems;
using LormeNix.Geometry.Utilities;
using LormeNix.ProductionShared.DataTransferObjects;
using System;
using System.Linq;
using LormeNix.TrussHelper;
using LormeNix.TrussBase;

namespace LormeNix.ProductionIntegration.JobConversionAPI
{
    public static class BevelConversionUtilities
    {
        /// <summary>
        /// Converts a simple end bevel to a production bevel DTO object.
        /// A positive number on the good side of the member represents a positive cut.
        /// Wecses DTO expects both endPoints measured in radians relative to the horizontal.
        /// </summary>
        public static CutDTO GetEndBevelCut(IBevel bevel, WoodMemberDTO memberDTO, FaceType cutEnd, bool endAngle1)
        {
            // The model angle is turned into its negated complement, so a 90 degree end angle
            // gives 0 (a square cut) and a 60 degree end angle gives about -0.524 radians.
            float bevelAngle = GetProductionBevelAngle(endAngle1 ? bevel.EndAngle1 : bevel.EndAngle2);
            // The angle must already be converted here, because the offset takes the tangent of
            // the production angle and not of the model angle.
            float bevelOffset = GetEndBevelOffset(cutEnd, bevel.BevelType, bevelAngle, memberDTO.Thickness, memberDTO.LongSideLength);
            // Miter and miter offset stay zero, so CreateCutDTO takes the bevel offset alone as
            // the offset location.
            return Helper.CreateCutDTO(cutEnd, 0, bevelOffset, 0, bevelAngle, memberDTO.LongSideLength);
        }

        /// <summary>
        /// Returns whether or not the given bevel is on the left side of the member.
        /// Calculated by determining whether the midpoint of the bevel line is closer to the left side or the right side of the member.
        /// Cannot assume left or right side based on information provided in the bevel because in the case of a swing bevel
        /// that information is positional and not related to the side of the member.
        /// </summary>
        public static bool BevelIsOnLeftEnd(ITruss truss, IBevel bevel, ITrussMember member, ITrussHelper helper)
        {
            // A segment with fewer than two points, or whose ends coincide, has no usable
            // midpoint, so the side is worked out from the helper's simple bevel data instead.
            if (bevel.BevelLineSeg?.Length > 1 && Point2DUtils.AreNotEqual(bevel.BevelLineSeg.First(), bevel.BevelLineSeg.Last()))
            {
                float rightMostX = ((IMember)member).Polygon.Max(p => p.X);
                float leftMostX = ((IMember)member).Polygon.Min(p => p.X);
                // Midpoint of the segment's X extent. For example, a segment from X 10 to X 14 on
                // a member spanning 0 to 100 gives 12, which is nearer the left.
                float midpointX = (bevel.BevelLineSeg.Max(p => p.X) + bevel.BevelLineSeg.Min(p => p.X)) / 2;
                // True if midpoint is closer to left
                if (Math.Abs(leftMostX - midpointX) < Math.Abs(rightMostX - midpointX))
                    return true;
                // A midpoint exactly halfway between the two ends counts as right.
                return false;
            }

            // These are only written by the helper call.
            double endAngle1 = 0, endAngle2 = 0, endOffset1 = 0, endOffset2 = 0;
            BevelType bevelType = default;
            // The second bevel set returned by the helper is not compared.
            double ignored1 = 0, ignored2 = 0, ignored3 = 0, ignored4 = 0;
            BevelType ignoredType = default;
            helper.GetMemberSimpleBevelInformation(truss, member, out endAngle1, out endAngle2, out endOffset1, out endOffset2, out bevelType, out ignored1, out ignored2, out ignored3, out ignored4, out ignoredType);
            // The bevel counts as left only when its type, both angles and both offsets match the
            // helper's first bevel set within tolerance. Any mismatch gives false.
            return
                bevel.BevelType == bevelType &&
                Tolerance.IsNearEqual(bevel.EndAngle1, endAngle1, (float)Tolerance.Angle) &&
                Tolerance.IsNearEqual(bevel.EndAngle2, endAngle2, (float)Tolerance.Angle) &&
                Tolerance.IsNearEqual(bevel.EndOffset1, endOffset1, Tolerance.SmallDistance) &&
                Tolerance.IsNearEqual(bevel.EndOffset2, endOffset2, Tolerance.SmallDistance);
        }

        /// <summary>
        /// Get angle complement in Radians.
        /// </summary>
        private static float GetAngleComplement(float radianAngle)
        {
            // The remainder keeps the result below a right angle in size. With 0 radians in, PI/2
            // % PI/2 gives 0 and not PI/2, so a zero angle is treated like a square cut.
            return (float)((Math.PI / 2 - radianAngle) % (Math.PI / 2));
        }

        /// <summary>
        /// Gets the production bevel angle complement in radians.
        /// Bevel angle complement is 90 degrees minus bevel angle.
        /// The sign of the result is flipped in order for the DTO object to be created correctly in the generator.
        /// </summary>
        private static float GetProductionBevelAngle(float bevel)
        {
            return -GetAngleComplement(bevel);
        }

        /// <summary>
        /// Calculates an offset value for an end bevel assuming a T bevel orientation (ie. cut at an angle to the length of a member).
        /// A poisitive number still represents a good cut.
        /// </summary>
        private static float GetEndBevelOffset(FaceType cutEnd, BevelType bevelType, float angle, float memberThickness, float memberSideDimension)
        {
            float offsetValue = 0;
            bool isTwoMemberT = bevelType == BevelType.T;
            // A T bevel is cut from the mid-thickness, so only half the thickness sets the run.
            // For example, a thickness of 1.5 with tan(angle) = -1 gives an offset of 0.75.
            float thickness = bevelType == BevelType.T ? memberThickness / 2 : memberThickness;
            // For B bevels only the left end with a negative angle, or the right end with a
            // positive angle, gets a thickness run. The other combinations keep a zero run.
            bool leftEndTPos = bevelType == BevelType.B && cutEnd == FaceType.Left && Math.Sign(angle) < 0;
            bool rightEndTPos = bevelType == BevelType.B && cutEnd == FaceType.Right && Math.Sign(angle) > 0;

            // Cannot use sign based on degree value sign for the other combinations for scarf bevels because the orientation is uncorrelated to the degree value sign.
            if (isTwoMemberT || leftEndTPos || rightEndTPos)
            {
                offsetValue = -(float)Math.Tan(angle) * thickness;
            }

            if (cutEnd == FaceType.Right)
            {
                // Right-end offsets are measured from the left end, so the member side length is
                // added after the run. A square right cut then lands exactly on the length.
                offsetValue += memberSideDimension;
            }

            return offsetValue;
        }

        /// <summary>
        /// Converts a long bevel to a production bevel DTO object.
        /// A positive number on the good side of the member represents a positive cut.
        /// Wecses DTO expects both endPoints measured in radians relative to the horizontal.
        /// </summary>
        public static CutDTO GetLongBevelCut(IMitreLong longBevel, WoodMemberDTO memberDTO)
        {
            float mitreAngle = 0, bevelOffset = 0;
            BevelAngleDisplayMethod displayMethod = default;
            // A null bevel, or one where no face and direction is specified, yields null, so
            // callers must allow for no cut.
            if (longBevel != null)
            {
                // The checks go in a fixed order: top first, then bottom. The first specified
                // combination wins, and the rest are ignored.
                if (longBevel.HasSpecifiedBevel(true, true, out mitreAngle, out bevelOffset, out displayMethod))
                {
                    return Helper.CreateCutDTO(FaceType.Top, 0, Helper.ConvertLength(bevelOffset), 0, -mitreAngle, memberDTO.Width);
                }
                if (longBevel.HasSpecifiedBevel(true, false, out mitreAngle, out bevelOffset, out displayMethod))
                {
                    // In this orientation the offset is measured from the opposite face, so it is
                    // subtracted from the thickness and the angle keeps its sign.
                    return Helper.CreateCutDTO(FaceType.Top, 0, memberDTO.Thickness - Helper.ConvertLength(bevelOffset), 0, mitreAngle, memberDTO.Width);
                }
                if (longBevel.HasSpecifiedBevel(false, true, out mitreAngle, out bevelOffset, out displayMethod))
                {
                    return Helper.CreateCutDTO(FaceType.Bottom, 0, Helper.ConvertLength(bevelOffset), 0, -mitreAngle, memberDTO.Width);
                }
                if (longBevel.HasSpecifiedBevel(false, false, out mitreAngle, out bevelOffset, out displayMethod))
                {
                    return Helper.CreateCutDTO(FaceType.Bottom, 0, memberDTO.Thickness - Helper.ConvertLength(bevelOffset), 0, mitreAngle, memberDTO.Width);
                }
            }
            return null;
        }
    }
}
