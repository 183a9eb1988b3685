/*
 * Holds a planar cut as a face, an offset, and miter and bevel angles in degrees, either given
 * directly or converted from a cut measured in radians. On front and back faces the conversion
 * expresses each angle around 90 degrees, where 90 means square. For compound cuts, the offset
 * helpers recompute the miter from member width and thickness. IsMiter, IsBevel and IsCompoundCut
 * read the current angles, so their results change when a helper overwrites Miter.
 */
using LormeNix.ProductionShared.CommonUtilities.Extensions;
using LormeNix.ProductionShared.DriverControlInterfaces.Common;
using LormeNix.ProductionShared.Geometry;
using System;

namespace LormeNix.Production.Output.BTL
{
    public class BTLCutFeature
    {
        public BTLCutFeature(PieceFace face, double offset, double miter, double bevel)
        {
            Face = face;
            Offset = offset;
            Miter = miter;
            Bevel = bevel;
        }

        public BTLCutFeature(IOutputCut cut, IOutputMemberRecord memberRecord, double reliefValue)
        {
            Face = cut.Face;
            // Both flags are true when the radian value is negative.
            bool isPositiveBevel = Math.Sign(cut.Bevel) == -1;
            bool isPositiveMiter = Math.Sign(cut.Miter) == -1;

            const double radianToDegree = 180.0 / Math.PI;
            if (cut.Face == PieceFace.Front)
            {
                // On the front face, a negative miter or bevel of 30 degrees becomes 120 and a
                // positive one becomes 60.
                Miter = 90 + (isPositiveMiter ? -1 : 1) * -Math.Abs(radianToDegree * cut.Miter);
                Bevel = 90 + (isPositiveBevel ? 1 : -1) * Math.Abs(radianToDegree * cut.Bevel);
                // Miter and Bevel must be set before this call, because the helper reads
                // IsCompoundCut and IsBevel and may replace Miter for a compound cut.
                Offset = GetLeftCutOffset(cut, memberRecord);
            }
            else if (cut.Face == PieceFace.Back)
            {
                // The back face reverses the front mapping: -30 degrees becomes 60 and +30 becomes
                // 120.
                Miter = 90 + (isPositiveMiter ? 1 : -1) * -Math.Abs(radianToDegree * cut.Miter);
                Bevel = 90 + (isPositiveBevel ? -1 : 1) * Math.Abs(radianToDegree * cut.Bevel);
                // The relief value is subtracted only on the back face.
                Offset = GetRightCutOffset(cut, memberRecord) - reliefValue;
            }
            else if (cut.Face == PieceFace.Left)
            {
                // Left and right faces keep plain degrees, with the right bevel negated; a face
                // outside these four leaves the angles and the offset at 0.
                Bevel = (radianToDegree * cut.Bevel);
                Miter = (radianToDegree * cut.Miter);
                Offset = cut.BevelOffset;
            }
            else if (cut.Face == PieceFace.Right)
            {
                Bevel = -(radianToDegree * cut.Bevel);
                Miter = (radianToDegree * cut.Miter);
                Offset = memberRecord.Thickness - cut.BevelOffset;
            }
        }

        public PieceFace Face { get; }
        public double Offset { get; private set; }
        public double Miter { get; private set; }
        public bool IsMiter => NumericComparisonHelper.IsNotEqual(90, Miter, Tolerance.Angle);
        public double Bevel { get; private set; }
        public bool IsBevel => NumericComparisonHelper.IsNotEqual(90, Bevel, Tolerance.Angle);
        public bool IsCompoundCut => IsMiter && IsBevel;

        private double GetLeftCutOffset(IOutputCut cut, IOutputMemberRecord memberRecord)
        {
            if (IsCompoundCut)
            {
                // miter1 and bevel1 are how far the miter runs across the width and the bevel runs
                // across the thickness. The line from p1 to p2 spans both runs, and its angle
                // minus the input miter, signed like the input, becomes the new Miter. For
                // example, width 10 and thickness 5 at 45 degrees each give runs of 10 and 5, a
                // distance of about 18.03 and an angle of 56.31, so 11.31 remains and the front
                // Miter is 78.69.
                double miter1 = memberRecord.Width * Math.Tan(Math.Abs(cut.Miter));
                double bevelOffset = cut.BevelOffset;
                double bevel1 = memberRecord.Thickness * Math.Tan(Math.Abs(cut.Bevel));
                var p1 = new FPoint((float)(bevelOffset + miter1 + bevel1), 0);
                var p2 = new FPoint((float)bevelOffset, (float)memberRecord.Width);
                double distance = p1.Distance(p2);
                double miter = Math.Abs(Math.Abs(Math.Acos(memberRecord.Width / distance)) - Math.Abs(cut.Miter));
                miter *= Math.Sign(cut.Miter);
                Miter = ToMiterAngle(miter, cut.Face);
                // A bevel offset of 2 with bevel1 of 5 gives -3, and an offset of -2 gives 3. A
                // negative bevel then adds miter1 + bevel1, for example -3 + 10 + 5 = 12.
                double offset = NumericComparisonHelper.IsGreaterThanOrEqual(bevelOffset, 0, Tolerance.Distance) ? -1 * (bevel1 - Math.Abs(bevelOffset)) : 1 * (bevel1 - Math.Abs(bevelOffset));
                return cut.Bevel.IsGreaterThanOrEqualZero(Tolerance.Angle) ? offset : offset + miter1 + bevel1;
            }
            // A square cut, with neither miter nor bevel, also lands here and returns the miter
            // offset.
            if (!IsBevel)
            {
                return cut.MiterOffset;
            }
            return cut.BevelOffset;

        }

        private double GetRightCutOffset(IOutputCut cut, IOutputMemberRecord memberRecord)
        {
            if (IsCompoundCut)
            {
                double miter1 = memberRecord.Width * Math.Tan(Math.Abs(cut.Miter));
                double bevelOffset = cut.BevelOffset;
                double bevel1 = memberRecord.Thickness * Math.Tan(Math.Abs(cut.Bevel));
                var p1 = new FPoint((float)(bevelOffset + miter1 + bevel1), 0);
                var p2 = new FPoint((float)bevelOffset, (float)memberRecord.Width);
                double distance = p1.Distance(p2);
                double miter = Math.Abs(Math.Abs(Math.Acos(memberRecord.Width / distance)) - Math.Abs(cut.Miter));
                miter *= Math.Sign(cut.Miter);
                Miter = ToMiterAngle(miter, cut.Face);
                // The geometry matches the left helper, but the offset does not shift for a
                // negative bevel; the constructor subtracts the relief afterwards.
                return bevelOffset.IsGreaterThanOrEqualZero(Tolerance.Distance) ? -1 * (bevel1 - Math.Abs(bevelOffset)) : 1 * (bevel1 - Math.Abs(bevelOffset));
            }
            if (!IsBevel)
            {
                return cut.MiterOffset;
            }
            return cut.BevelOffset;
        }

        /// <summary>
        /// Converts a signed radian miter to degrees using the same face rules as the constructor,
        /// so a recomputed Miter keeps the same encoding.
        /// </summary>
        private double ToMiterAngle(double miter, PieceFace face)
        {
            bool isPositiveMiter = Math.Sign(miter) == -1;

            const double radianToDegree = 180.0 / Math.PI;
            if (face == PieceFace.Front)
            {
                miter = 90 + (isPositiveMiter ? -1 : 1) * -Math.Abs(radianToDegree * miter);
            }
            else if (face == PieceFace.Back)
            {
                miter = 90 + (isPositiveMiter ? 1 : -1) * -Math.Abs(radianToDegree * miter);
            }
            else if (face == PieceFace.Left)
            {
                miter = (radianToDegree * miter);
            }
            else if (face == PieceFace.Right)
            {
                miter = (radianToDegree * miter);
            }
            return miter;
        }

        /// <summary>
        /// The bevel version of ToMiterAngle, following the constructor's bevel rules, including
        /// the negated right bevel.
        /// </summary>
        private double ToBevelAngle(double bevel, PieceFace face)
        {
            bool isPositiveBevel = Math.Sign(bevel) == -1;

            const double radianToDegree = 180.0 / Math.PI;
            if (face == PieceFace.Front)
            {
                bevel = 90 + (isPositiveBevel ? 1 : -1) * Math.Abs(radianToDegree * bevel);
            }
            else if (face == PieceFace.Back)
            {
                bevel = 90 + (isPositiveBevel ? -1 : 1) * Math.Abs(radianToDegree * bevel);
            }
            else if (face == PieceFace.Left)
            {
                bevel = (radianToDegree * bevel);
            }
            else if (face == PieceFace.Right)
            {
                bevel = -(radianToDegree * bevel);
            }
            return bevel;
        }
    }
}
