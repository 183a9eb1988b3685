using System;
using LormeNix.Defaults;
using LoadingStandardType = LormeNix.Engineering.BuildingCode.LoadingStandardType;
using LormeNix.Engineering.BuildingCode;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Class to hold the Min and Max Scaling Factors for all ASCE 7-10, 7-16, and 7-22 calculations. There were some revisions to this standard, and these are detailed in the tables here.
    /// </summary>
    /// <remarks>
    /// Please see Figures 30.3-2A-F, -G, and -H from ASCE 7.
    /// </remarks>
    public class ASCE722AndAboveScalingFactorCalculator : ASCEScalingFactorCalculator
    {
        /// <summary>
        /// A constructor.
        /// </summary>
        /// <param name="loadingStandard">The <see cref="LoadingStandardType"/> <see langword="enum"/> value that is used for all calculations.</param>
        /// <param name="zoneType">The <see cref="ZoneType"/> <see langword="enum"/> value that is set for the roof.</param>
        /// <param name="zoneSubType">The <see cref="ZoneSubType"/> <see langword="enum"/> value that is set for the roof.</param>
        /// <param name="pitch">The pitch of the roof.</param>
        /// <param name="isOverhangPresent">A <see langword="bool"/> that indicates <see langword="true"/> if this roof has an overhang, and <see langword="false"/> if it does not.</param>
        /// <param name="roofType">The <see cref="WindZoneRoofType"/> that specifies whether the roof is a Gable or a Hip.</param>
        /// <param name="meanRoofHeight">The mean height of the top plate in English units.</param>
        /// <param name="valueOfB">The distance from one gable end to another, in English units.</param>
        public ASCE722AndAboveScalingFactorCalculator(LoadingStandardType loadingStandard, ZoneType zoneType, ZoneSubType zoneSubType, float pitch, bool isOverhangPresent, WindZoneRoofType roofType, float meanRoofHeight, float valueOfB)
            : base(loadingStandard, zoneType, zoneSubType, pitch, isOverhangPresent, roofType, meanRoofHeight, valueOfB)
        {
            if (ZoneType == ZoneType.None && ZoneSubType == ZoneSubType.P)
            {
                ZoneType = ZoneType.OnePrime;
                ZoneSubType = ZoneSubType.None;
            }
        }

        #region Max Factors
        /// <summary>
        /// Calculates the max component and cladding factors, based off the <see cref="float"/> passed in through <paramref name="effectiveArea"/>.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> of the maximum scaling factor.</returns>
        /// <remarks>
        /// Please see Figures 30.3-2A-F, -G, and -H from ASCE 7.
        /// </remarks>
        public override float CalcMaxFactor(float effectiveArea)
        {
            // Every breakpoint and log term below works in square feet, so the area must be
            // converted before any comparison. Skipping this would read a metric area against
            // square-foot thresholds and pick the wrong curve segment.
            effectiveArea = ConvertEffectiveAreaToSquareFeet(effectiveArea);

            float toReturn = 0;

            // Pitch is compared in radians, against the base-class angle constants, with strict
            // comparisons and no tolerance. A pitch that lands a rounding error past a boundary
            // falls into the next band. If pitch matches no branch, such as NaN, the method
            // returns 0.
            if (Pitch <= SevenDegrees)
            {
                toReturn = GetMaxFactorForSevenDegreesOrLess(effectiveArea);
            }
            else if (Pitch > SevenDegrees && Pitch <= TwentyDegrees)
            {
                toReturn = GetMaxFactorForSevenToTwentyDegrees(effectiveArea);
            }
            else if (Pitch > TwentyDegrees && Pitch <= TwentySevenDegrees)
            {
                toReturn = GetMaxFactorForTwentyToTwentySevenDegrees(effectiveArea);
            }
            else if (Pitch == FortyFiveDegrees && RoofType == WindZoneRoofType.Hip)
            {
                // this coincides with STAAD in ASCE 7-16
                toReturn = GetMaxFactorForHipFortyFiveDegrees(effectiveArea);
            }
            else if (Pitch > TwentySevenDegrees && Pitch <= FortyFiveDegrees)
            {
                toReturn = GetMaxFactorForTwentySevenToFortyFiveDegrees(effectiveArea);
            }
            else if (Pitch > FortyFiveDegrees)
            {
                // Above 45 degrees the table depends on roof height. A mean roof height of exactly
                // sixty feet still uses the lower-height table.
                toReturn = MeanRoofHeight > SixtyFeet ? GetMaxFactorForGreaterThanFortyFiveDegreesAndHeightOverSixty(effectiveArea) : GetMaxFactorForGreaterThanFortyFiveDegrees(effectiveArea);
            }

            return toReturn;
        }

        #region SevenDegreesOrLess
        /// <summary>
        /// A method that is used to calculate the max factor for a roof with fewer than 7-degrees. No overhang.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2A from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForSevenDegreesOrLess(float effectiveArea)
        {
            float toReturn = 0;

            // Areas at or below the first breakpoint, including zero or negative values, take the
            // flat value. Math.Log10 is therefore never called with a non-positive area.
            if (effectiveArea <= Tensqft)
            {
                toReturn = 0.30f;
            }
            else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
            {
                // Example: 50 sq ft gives 0.4 - 0.1*1.699 = 0.230.
                toReturn = 0.4f - 0.1f * (float)Math.Log10(effectiveArea);
            }
            else if (effectiveArea > Hundredsqft)
            {
                toReturn = 0.20f;
            }

            return toReturn;
        }
        #endregion

        #region SevenToTwentyDegrees
        /// <summary>
        /// A method that is used to calculate the max factor for a roof with greater than seven degrees, but fewer than 20-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2B from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForSevenToTwentyDegrees(float effectiveArea)
        {
            // For the combined roof type, the larger of the gable and hip results is taken. That
            // is the more severe positive coefficient of the two shapes.
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Max(
                    GetMaxFactorForSevenToTwentyDegrees(effectiveArea, WindZoneRoofType.Gable),
                    GetMaxFactorForSevenToTwentyDegrees(effectiveArea, WindZoneRoofType.Hip));
            }
            else
            {
                return GetMaxFactorForSevenToTwentyDegrees(effectiveArea, RoofType);
            }
        }

        /// <summary>
        /// A <see cref="float"/> method that calculates the max factor for the given <see cref="WindZoneRoofType"/>, if any is passed in at all.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <param name="roofType">The <see cref="WindZoneRoofType"/> <see langword="enum"/> value that specifies whether the roof is a gable or a hip.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2B from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForSevenToTwentyDegrees(float effectiveArea, WindZoneRoofType roofType)
        {
            float toReturn = 0;

            if (roofType == WindZoneRoofType.Gable)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = 0.6f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // The segment meets the flat ends. At 10 sq ft, 0.8306 - 0.2306 = 0.6. At 200
                    // sq ft, 0.8306 - 0.2306*2.301 ≈ 0.300.
                    toReturn = 0.8306f - 0.2306f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = 0.3f;
                }
            }
            else if (roofType == WindZoneRoofType.Hip)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = 0.7f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // At 10 sq ft, 1.1 - 0.4 = 0.7. At 100 sq ft, 1.1 - 0.8 = 0.3.
                    toReturn = 1.1f - 0.4f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = 0.3f;
                }
            }

            // With an overhang, the positive wall coefficient is subtracted from the roof value.
            // This deduction is made once, after the roof-type table is chosen.
            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }
        #endregion

        #region TwentyToTwentySevenDegrees
        /// <summary>
        /// A method that is used to calculate the max factor for a roof with 20 to 27-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2C from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForTwentyToTwentySevenDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Max(
                    GetMaxFactorForTwentyToTwentySevenDegrees(effectiveArea, WindZoneRoofType.Gable),
                    GetMaxFactorForTwentyToTwentySevenDegrees(effectiveArea, WindZoneRoofType.Hip));
            }
            else
            {
                return GetMaxFactorForTwentyToTwentySevenDegrees(effectiveArea, RoofType);
            }
        }

        /// <summary>
        /// A <see cref="float"/> method that calculates the max factor for the given <see cref="WindZoneRoofType"/>, if any is passed in at all. This corresponds with <see cref="GetMaxFactorForTwentyToTwentySevenDegrees(float,WindZoneRoofType)"/>.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <param name="roofType">The <see cref="WindZoneRoofType"/> <see langword="enum"/> value that specifies whether the roof is a gable or a hip.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2C from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForTwentyToTwentySevenDegrees(float effectiveArea, WindZoneRoofType roofType)
        {
            float toReturn = 0;

            if (roofType == WindZoneRoofType.Gable)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = 0.6f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    toReturn = 0.8306f - 0.2306f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = 0.3f;
                }
            }
            else if (roofType == WindZoneRoofType.Hip)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = 0.7f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    toReturn = 1.1f - 0.4f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = 0.3f;
                }
            }

            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }
        #endregion

        #region TwentySevenToFortyFiveDegrees
        /// <summary>
        /// A method that is used to calculate the max factor for a roof with 27- to 45-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2D from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForTwentySevenToFortyFiveDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Max(
                    GetMaxFactorForTwentySevenToFortyFiveDegrees(effectiveArea, WindZoneRoofType.Gable),
                    GetMaxFactorForTwentySevenToFortyFiveDegrees(effectiveArea, WindZoneRoofType.Hip));
            }
            else
            {
                return GetMaxFactorForTwentySevenToFortyFiveDegrees(effectiveArea, RoofType);
            }
        }

        /// <summary>
        /// A <see cref="float"/> method that calculates the max factor for the given <see cref="WindZoneRoofType"/>, if any is passed in at all. Corresponds with <see cref="GetMaxFactorForTwentySevenToFortyFiveDegrees(float,WindZoneRoofType)"/>.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <param name="roofType">The <see cref="WindZoneRoofType"/> <see langword="enum"/> value that specifies whether the roof is a gable or a hip.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2D from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForTwentySevenToFortyFiveDegrees(float effectiveArea, WindZoneRoofType roofType)
        {
            float toReturn = 0;

            if (roofType == WindZoneRoofType.Gable)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = 0.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // At 10 sq ft, 1.2074 - 0.3074 = 0.9. At 200 sq ft, 1.2074 - 0.3074*2.301 ≈
                    // 0.500.
                    toReturn = 1.2074f - 0.3074f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = 0.5f;
                }
            }
            else if (roofType == WindZoneRoofType.Hip)
            {
                // Both endpoint values already carry the overhang deduction when an overhang is
                // present.
                float maxFactorHipAt45Degrees = GetMaxFactorForHipFortyFiveDegrees(effectiveArea);
                float maxFactorHipAt27Degrees = GetMaxFactorForTwentyToTwentySevenDegrees(effectiveArea, WindZoneRoofType.Hip);

                // The interpolation works in degrees, while Pitch is stored in radians.
                float pitchInDegrees = Geometry.Utilities.Tolerance.RadiansToDegrees(Pitch);
                // The overhang deduction is added back to both endpoints first. It is then
                // subtracted once, below, after interpolation, so the result is reduced exactly
                // once rather than twice.
                if (IsOverhangPresent)
                {
                    maxFactorHipAt27Degrees += GetPositiveWallCoefficientForOverhangs(effectiveArea);
                    maxFactorHipAt45Degrees += GetPositiveWallCoefficientForOverhangs(effectiveArea);
                }

                // Example: at 36 degrees the weight is (36 - 27)/18 = 0.5, so the result is the
                // midpoint of the two hip values. At exactly 27 degrees the result equals the
                // 27-degree value.
                toReturn = (maxFactorHipAt45Degrees - maxFactorHipAt27Degrees) * (pitchInDegrees - 27f) / 18f + maxFactorHipAt27Degrees;
            }

            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }
        #endregion

        #region HipFortyFiveDegrees
        /// <summary>
        /// A method that is used to calculate the max factor for a hip roof with 45-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2H from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForHipFortyFiveDegrees(float effectiveArea)
        {
            float toReturn = 0;

            if (effectiveArea <= Tensqft)
            {
                toReturn = 0.7f;
            }
            else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
            {
                toReturn = 1.1f - 0.4f * (float)Math.Log10(effectiveArea);
            }
            else if (effectiveArea > Hundredsqft)
            {
                toReturn = 0.3f;
            }

            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }
        #endregion

        #region GreaterThanFortyFiveDegrees
        /// <summary>
        /// A method that is used to calculate the max factor for a roof with greater than 45-degrees. This method and its height over 60 counterpart sits separately from the sub-45-degree methods due to table changes necessary between ASCE 7-10 and ASCE 7-16.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2F from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForGreaterThanFortyFiveDegrees(float effectiveArea)
        {
            float toReturn = 0;

            if (effectiveArea <= Tensqft)
            {
                toReturn = 1;
            }
            else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
            {
                // At 10 sq ft, 1.1766 - 0.1766 = 1.0. At 500 sq ft, 1.1766 - 0.1766*2.699 ≈ 0.700.
                toReturn = 1.1766f - 0.1766f * (float)Math.Log10(effectiveArea);
            }
            else if (effectiveArea > Fivehundredsqft)
            {
                toReturn = 0.7f;
            }

            return toReturn;
        }

        /// <summary>
        /// A method that is used to calculate the max factor for a roof with greater than 45-degrees and a height over 60 feet. This method and its counterpart sit separately from the sub-45-degree methods due to table changes necessary between ASCE 7-10 and ASCE 7-16.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the maximum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2G from ASCE 7.
        /// </remarks>
        private float GetMaxFactorForGreaterThanFortyFiveDegreesAndHeightOverSixty(float effectiveArea)
        {
            float toReturn = 0;

            // The first breakpoint of this table is 20 sq ft, not 10.
            if (effectiveArea <= Twentysqft)
            {
                toReturn = 0.9f;
            }
            else if (effectiveArea > Twentysqft && effectiveArea <= Fivehundredsqft)
            {
                // At 20 sq ft, 1.1792 - 0.2146*1.301 ≈ 0.900. At 500 sq ft, 1.1792 - 0.2146*2.699
                // ≈ 0.600.
                toReturn = 1.1792f - 0.2146f * (float)Math.Log10(effectiveArea);
            }
            else if (effectiveArea > Fivehundredsqft)
            {
                toReturn = 0.6f;
            }

            return toReturn;
        }
        #endregion
        #endregion

        #region Min Factors
        /// <summary>
        /// Calculates the min component and cladding factors, based off the <see cref="float"/> passed in through <paramref name="effectiveArea"/>.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> of the minimum scaling factor.</returns>
        /// <remarks>
        /// Please see Figures 30.3-2A-F, -G, and -H from ASCE 7.
        /// </remarks>
        public override float CalcMinFactor(float effectiveArea)
        {
            // The area must be in square feet before any breakpoint test, just as in
            // CalcMaxFactor.
            effectiveArea = ConvertEffectiveAreaToSquareFeet(effectiveArea);

            float toReturn = 0;

            // Unlike CalcMaxFactor, these band tests allow the angular tolerance. A pitch within
            // tolerance above a boundary therefore stays in the lower band. The branch chain
            // depends on its order: each test assumes every earlier one failed.
            if (Geometry.Utilities.Tolerance.IsLessThanOrEqual(Pitch, SevenDegrees, (float)TolAngleRads))
            {
                toReturn = GetMinFactorForSevenDegreesOrLess(effectiveArea);
            }
            else if (Geometry.Utilities.Tolerance.IsLessThanOrEqual(Pitch, TwentyDegrees, (float)TolAngleRads))
            {
                toReturn = GetMinFactorForSevenToTwentyDegrees(effectiveArea);
            }
            else if (Geometry.Utilities.Tolerance.IsLessThanOrEqual(Pitch, TwentySevenDegrees, (float)TolAngleRads))
            {
                toReturn = GetMinFactorForTwentyToTwentySevenDegrees(effectiveArea);
            }
            else if (Geometry.Utilities.Tolerance.IsNearEqual(Pitch, FortyFiveDegrees, TolAngleRads) && RoofType == WindZoneRoofType.Hip)
            {
                // this coincides with STAAD in ASCE 7-16
                toReturn = GetMinFactorForHipFortyFiveDegrees(effectiveArea);
            }
            else if (Geometry.Utilities.Tolerance.IsLessThanOrEqual(Pitch, FortyFiveDegrees, (float)TolAngleRads))
            {
                toReturn = GetMinFactorForTwentySevenToFortyFiveDegrees(effectiveArea);
            }
            else
            {
                toReturn = MeanRoofHeight > SixtyFeet ? GetMinFactorForGreaterThanFortyFiveDegreesAndHeightOverSixty(effectiveArea) : GetMinFactorForGreaterThanFortyFiveDegrees(effectiveArea);
            }

            return toReturn;
        }

        #region SevenDegreesOrLess
        /// <summary>
        /// A method that is used to calculate the min factor for a roof with fewer than 7-degrees. Corresponds with <see cref="GetMinFactorForSevenDegreesOrLessWithOverhang"/> and <see cref="GetMinFactorForSevenDegreesOrLessWithoutOverhang"/>.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2A from ASCE 7.
        /// </remarks>
        private float GetMinFactorForSevenDegreesOrLess(float effectiveArea)
        {
            return IsOverhangPresent
                ? GetMinFactorForSevenDegreesOrLessWithOverhang(effectiveArea)
                : GetMinFactorForSevenDegreesOrLessWithoutOverhang(effectiveArea);
        }

        /// <summary>
        /// A method that is used to calculate the min factor for a roof with fewer than 7-degrees. Overhang.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2A from ASCE 7.
        /// </remarks>
        private float GetMinFactorForSevenDegreesOrLessWithOverhang(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None || ZoneType == ZoneType.OnePrime)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.7f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // At 10 sq ft, -1.8 + 0.1 = -1.7. At 100 sq ft, -1.8 + 0.2 = -1.6.
                    toReturn = -1.8f + 0.1f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft && effectiveArea <= Fivehundredsqft)
                {
                    // This continues from -1.6 at 100 sq ft, since -3.3168 + 0.8584*2 = -1.6, and
                    // reaches -3.3168 + 0.8584*2.699 ≈ -1.0 at 500 sq ft.
                    toReturn = -3.3168f + 0.8584f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -1.0f;
                }
            }
            else if (ZoneType == ZoneType.Two)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.3f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At 10 sq ft, -3.0063 + 0.7063 = -2.3. At 500 sq ft, -3.0063 + 0.7063*2.699 ≈
                    // -1.1.
                    toReturn = -3.0063f + 0.7063f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -1.1f;
                }
            }
            else if (ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -3.2f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At 10 sq ft, -4.436 + 1.236 = -3.2. At 500 sq ft, -4.436 + 1.236*2.699 ≈
                    // -1.1.
                    toReturn = -4.436f + 1.236f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -1.1f;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// A method that is used to calculate the min factor for a roof with fewer than 7-degrees. Does not have an overhang.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2A from ASCE 7.
        /// </remarks>
        private float GetMinFactorForSevenDegreesOrLessWithoutOverhang(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.7f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At 10 sq ft this gives -2.112 + 0.4102 ≈ -1.70. At 500 sq ft it gives about
                    // -1.005, next to the flat -1.0.
                    toReturn = -2.112f + 0.4102f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -1.0f;
                }
            }
            else if (ZoneType == ZoneType.OnePrime)
            {
                // The OnePrime curve stays flat up to 100 sq ft and only reaches its other flat
                // end at 1000 sq ft.
                if (effectiveArea <= Hundredsqft)
                {
                    toReturn = -0.90f;
                }
                else if (effectiveArea > Hundredsqft && effectiveArea <= Onethousandsqft)
                {
                    // At 100 sq ft, -1.9 + 1.0 = -0.9. At 1000 sq ft, -1.9 + 1.5 = -0.4.
                    toReturn = -1.9f + 0.5f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Onethousandsqft)
                {
                    toReturn = -0.40f;
                }
            }
            else if (ZoneType == ZoneType.Two)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.3f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At 10 sq ft, -2.8297 + 0.5297 = -2.3. At 500 sq ft, -2.8297 + 0.5297*2.699 ≈
                    // -1.4.
                    toReturn = -2.8297f + 0.5297f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -1.4f;
                }
            }
            else if (ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -3.2f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At 10 sq ft, -4.2595 + 1.0595 = -3.2. At 500 sq ft, -4.2595 + 1.0595*2.699 ≈
                    // -1.4.
                    toReturn = -4.2595f + 1.0595f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -1.4f;
                }
            }

            return toReturn;
        }
        #endregion

        #region SevenToTwentyDegrees
        /// <summary>
        /// A method that is used to calculate the min factor for a roof with greater than seven degrees, but fewer than 20-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2B from ASCE 7.
        /// </remarks>
        private float GetMinFactorForSevenToTwentyDegrees(float effectiveArea)
        {
            // For minimum (suction) factors, the combined roof type takes the smaller, more
            // negative value. This mirrors the Math.Max used for the maximum factors.
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Min(
                    GetMinFactorForSevenToTwentyDegrees(effectiveArea, WindZoneRoofType.Gable),
                    GetMinFactorForSevenToTwentyDegrees(effectiveArea, WindZoneRoofType.Hip));
            }
            else
            {
                return GetMinFactorForSevenToTwentyDegrees(effectiveArea, RoofType);
            }
        }

        /// <summary>
        /// Corresponds to <see cref="GetMinFactorForSevenToTwentyDegrees(float)"/>.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <param name="roofType">The <see cref="WindZoneRoofType"/> that specifies whether the roof is a Gable or a Hip.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2B from ASCE 7.
        /// </remarks>
        private float GetMinFactorForSevenToTwentyDegrees(float effectiveArea, WindZoneRoofType roofType)
        {
            float toReturn = 0;

            if (roofType == WindZoneRoofType.Gable)
            {
                toReturn = GetMinFactorForGableSevenToTwentyDegrees(effectiveArea);
            }
            else if (roofType == WindZoneRoofType.Hip)
            {
                toReturn = GetMinFactorForHipSevenToTwentyDegrees(effectiveArea);
            }

            return toReturn;
        }

        /// <summary>
        /// A method that is used to calculate the min factor for a gable roof with greater than seven degrees, but fewer than 20-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2B from ASCE 7.
        /// </remarks>
        private float GetMinFactorForGableSevenToTwentyDegrees(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.0f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= ThreeHundredsqft)
                {
                    // At 10 sq ft, -3.0155 + 1.0155 = -2.0. At 300 sq ft, -3.0155 + 1.0155*2.477 ≈
                    // -0.50.
                    toReturn = -3.0155f + 1.0155f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > ThreeHundredsqft)
                {
                    toReturn = -0.50f;
                }
            }
            else if (ZoneType == ZoneType.Two)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.7f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // At 10 sq ft this gives about -2.7. At 200 sq ft it gives -4.0067 +
                    // 1.3066*2.301 ≈ -1.0.
                    toReturn = -4.0067f + 1.3066f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = -1.0f;
                }
            }
            else if (ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -3.6f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // At 10 sq ft, -5.4 + 1.8 = -3.6. At 100 sq ft, -5.4 + 3.6 = -1.8.
                    toReturn = -5.4f + 1.8f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = -1.8f;
                }
            }

            // Subtracting a positive wall coefficient makes the suction value more negative
            // whenever an overhang is present.
            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }

        /// <summary>
        /// A method that is used to calculate the min factor for a hip roof with greater than seven degrees, but fewer than 20-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2B from ASCE 7.
        /// </remarks>
        private float GetMinFactorForHipSevenToTwentyDegrees(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.8f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // At 10 sq ft, -2.5686 + 0.7686 = -1.8. At 200 sq ft, -2.5686 + 0.7686*2.301 ≈
                    // -0.80.
                    toReturn = -2.5686f + 0.7686f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = -0.8f;
                }
            }
            else if (ZoneType == ZoneType.Two)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    toReturn = -3.2455f + 0.8455f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = -1.3f;
                }
            }
            else if (ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.6f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // At 10 sq ft this gives about -2.6. At 200 sq ft it gives -3.5224 +
                    // 0.9223*2.301 ≈ -1.40.
                    toReturn = -3.5224f + 0.9223f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = -1.4f;
                }
            }

            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }
        #endregion

        #region TwentyToTwentySevenDegrees
        /// <summary>
        /// A method that is used to calculate the min factor for a roof with 20 to 27-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2C from ASCE 7.
        /// </remarks>
        private float GetMinFactorForTwentyToTwentySevenDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Min(
                    GetMinFactorForTwentyToTwentySevenDegrees(effectiveArea, WindZoneRoofType.Gable),
                    GetMinFactorForTwentyToTwentySevenDegrees(effectiveArea, WindZoneRoofType.Hip));
            }
            else
            {
                return GetMinFactorForTwentyToTwentySevenDegrees(effectiveArea, RoofType);
            }
        }

        /// <summary>
        /// Corresponds to <see cref="GetMinFactorForTwentyToTwentySevenDegrees(float)"/>.
        /// </summary>
        /// <param name="effectiveArea">A <see cref="float"/> that contains the effective area to use for equations.</param>
        /// <param name="roofType">The <see cref="WindZoneRoofType"/> of this <see cref="ASCE722AndAboveScalingFactorCalculator"/></param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2C from ASCE 7.
        /// </remarks>
        private float GetMinFactorForTwentyToTwentySevenDegrees(float effectiveArea, WindZoneRoofType roofType)
        {
            float toReturn = 0;

            if (roofType == WindZoneRoofType.Gable)
            {
                toReturn = GetMinFactorForGableTwentyToTwentySevenDegrees(effectiveArea);
            }
            else if (roofType == WindZoneRoofType.Hip)
            {
                toReturn = GetMinFactorForHipTwentyToTwentySevenDegrees(effectiveArea);
            }

            return toReturn;
        }

        /// <summary>
        /// A method that is used to calculate the min factor for a gable roof with 20 to 27-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2C from ASCE 7.
        /// </remarks>
        private float GetMinFactorForGableTwentyToTwentySevenDegrees(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.5f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // At 10 sq ft, -2.038 + 0.538 = -1.5. At 200 sq ft, -2.038 + 0.538*2.301 ≈
                    // -0.80.
                    toReturn = -2.038f + 0.538f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = -0.8f;
                }
            }
            else if (ZoneType == ZoneType.Two)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.5f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // At 10 sq ft, -3.8 + 1.3 = -2.5. At 100 sq ft, -3.8 + 2.6 = -1.2.
                    toReturn = -3.8f + 1.3f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = -1.2f;
                }
            }
            else if (ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -3.0f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    toReturn = -4.6f + 1.6f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = -1.4f;
                }
            }

            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }

        /// <summary>
        /// A method that is used to calculate the min factor for a hip roof with 20 to 27-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2C from ASCE 7.
        /// </remarks>
        private float GetMinFactorForHipTwentyToTwentySevenDegrees(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // At 10 sq ft, -2.0 + 0.6 = -1.4. At 100 sq ft, -2.0 + 1.2 = -0.8.
                    toReturn = -2.0f + 0.6f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = -0.8f;
                }
            }
            else if (ZoneType == ZoneType.Two || ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.0f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    toReturn = -3.0f + 1.0f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = -1.0f;
                }
            }

            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }
        #endregion

        #region TwentySevenToFortyFiveDegrees
        /// <summary>
        /// A method that is used to calculate the min factor for a roof with 27- to 45-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2D from ASCE 7.
        /// </remarks>
        private float GetMinFactorForTwentySevenToFortyFiveDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Min(
                    GetMinFactorForTwentySevenToFortyFiveDegrees(effectiveArea, WindZoneRoofType.Gable),
                    GetMinFactorForTwentySevenToFortyFiveDegrees(effectiveArea, WindZoneRoofType.Hip));
            }
            else
            {
                return GetMinFactorForTwentySevenToFortyFiveDegrees(effectiveArea, RoofType);
            }
        }

        /// <summary>
        /// Corresponds to <see cref="GetMinFactorForTwentySevenToFortyFiveDegrees(float)"/>.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <param name="roofType">The <see cref="WindZoneRoofType"/> of this <see cref="ASCE722AndAboveScalingFactorCalculator"/>.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2D from ASCE 7.
        /// </remarks>
        private float GetMinFactorForTwentySevenToFortyFiveDegrees(float effectiveArea, WindZoneRoofType roofType)
        {
            float toReturn = 0;

            if (roofType == WindZoneRoofType.Gable)
            {
                toReturn = GetMinFactorForGableTwentySevenToFortyFiveDegrees(effectiveArea);
            }
            else if (roofType == WindZoneRoofType.Hip)
            {
                toReturn = GetMinFactorForHipTwentySevenToFortyFiveDegrees(effectiveArea);
            }

            return toReturn;
        }

        /// <summary>
        /// A method that is used to calculate the min factor for a gable roof with 27- to 45-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2D from ASCE 7.
        /// </remarks>
        private float GetMinFactorForGableTwentySevenToFortyFiveDegrees(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.8f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    toReturn = -2.8f + 1.0f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = -0.8f;
                }
            }
            else if (ZoneType == ZoneType.Two)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.0f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // At 10 sq ft this gives about -2.0. At 200 sq ft it gives -2.7686 +
                    // 0.76862*2.301 ≈ -1.0.
                    toReturn = -2.7686f + 0.76862f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = -1.0f;
                }
            }
            else if (ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.5f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // At 10 sq ft, -3.6529 + 1.1529 = -2.5. At 200 sq ft, -3.6529 + 1.1529*2.301 ≈
                    // -1.0.
                    toReturn = -3.6529f + 1.1529f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    toReturn = -1.0f;
                }
            }

            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }

        /// <summary>
        /// A method that is used to calculate the min factor for a hip roof with 27- to 45-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2D from ASCE 7.
        /// </remarks>
        private float GetMinFactorForHipTwentySevenToFortyFiveDegrees(float effectiveArea)
        {
            float minFactorHipAt45Degrees = GetMinFactorForHipFortyFiveDegrees(effectiveArea);
            float minFactorHipAt27Degrees = GetMinFactorForHipTwentyToTwentySevenDegrees(effectiveArea);

            float pitchInDegrees = Geometry.Utilities.Tolerance.RadiansToDegrees(Pitch);
            // The endpoints already include the overhang deduction. It is added back here and
            // subtracted once after interpolation, so it is applied a single time.
            if (IsOverhangPresent)
            {
                minFactorHipAt27Degrees += GetPositiveWallCoefficientForOverhangs(effectiveArea);
                minFactorHipAt45Degrees += GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            // Example: at 31.5 degrees the weight is 4.5/18 = 0.25, so the result lies a quarter
            // of the way from the 27-degree value toward the 45-degree value.
            float toReturn = (minFactorHipAt45Degrees - minFactorHipAt27Degrees) * (pitchInDegrees - 27f) / 18f + minFactorHipAt27Degrees;

            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }
        #endregion

        #region HipFortyFiveDegrees
        /// <summary>
        /// A method that is used to calculate the min factor for a hip roof with 45-degrees.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2H from ASCE 7.
        /// </remarks>
        private float GetMinFactorForHipFortyFiveDegrees(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.5f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // At 10 sq ft, -2.3 + 0.8 = -1.5. At 100 sq ft, -2.3 + 1.6 = -0.7.
                    toReturn = -2.3f + 0.8f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = -0.7f;
                }
            }
            else if (ZoneType == ZoneType.Two)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.8f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    toReturn = -2.8f + 1.0f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = -0.8f;
                }
            }
            else if (ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -2.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // At 10 sq ft, -3.8 + 1.4 = -2.4. At 100 sq ft, -3.8 + 2.8 = -1.0.
                    toReturn = -3.8f + 1.4f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    toReturn = -1.0f;
                }
            }

            if (IsOverhangPresent)
            {
                toReturn -= GetPositiveWallCoefficientForOverhangs(effectiveArea);
            }

            return toReturn;
        }
        #endregion

        #region GreaterThanFortyFiveDegrees
        /// <summary>
        /// A method that is used to calculate the min factor for a roof with greater than 45-degrees. This method and its height over 60 counterpart sits separately from the sub-45-degree methods due to table changes necessary between ASCE 7-10 and ASCE 7-16.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2F from ASCE 7.
        /// </remarks>
        private float GetMinFactorForGreaterThanFortyFiveDegrees(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At 10 sq ft, -1.2766 + 0.1766 = -1.1. At 500 sq ft, -1.2766 + 0.1766*2.699 ≈
                    // -0.80.
                    toReturn = -1.2766f + 0.1766f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -0.8f;
                }
            }
            else if (ZoneType == ZoneType.Two || ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    toReturn = -1.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At 10 sq ft, -1.7532 + 0.3532 = -1.4. At 500 sq ft, -1.7532 + 0.3532*2.699 ≈
                    // -0.80.
                    toReturn = -1.7532f + 0.3532f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -0.8f;
                }
            }

            return toReturn;
        }

        /// <summary>
        /// A method that is used to calculate the min factor for a roof with greater than 45-degrees and a height over 60 feet. This method and its counterpart sit separately from the sub-45-degree methods due to table changes necessary between ASCE 7-10 and ASCE 7-16.
        /// </summary>
        /// <param name="effectiveArea">The <see cref="float"/> for the area, from <see cref="Connector.EffectiveAreaForCriteria"/>, that is eventually used to calculate the factor.</param>
        /// <returns>The <see cref="float"/> that is the minimum factor.</returns>
        /// <remarks>
        /// Please see Figure 30.3-2G from ASCE 7.
        /// </remarks>
        private float GetMinFactorForGreaterThanFortyFiveDegreesAndHeightOverSixty(float effectiveArea)
        {
            float toReturn = 0;

            if (ZoneType == ZoneType.None)
            {
                if (effectiveArea <= Twentysqft)
                {
                    toReturn = -0.9f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Fivehundredsqft)
                {
                    // At 20 sq ft, -1.0861 + 0.1431*1.301 ≈ -0.90. At 500 sq ft it gives ≈ -0.70.
                    toReturn = -1.0861f + 0.1431f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -0.7f;
                }
            }
            else if (ZoneType == ZoneType.Two || ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Twentysqft)
                {
                    toReturn = -1.8f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Fivehundredsqft)
                {
                    // At 20 sq ft, -2.5445 + 0.5723*1.301 ≈ -1.80. At 500 sq ft, -2.5445 +
                    // 0.5723*2.699 ≈ -1.0.
                    toReturn = -2.5445f + 0.5723f * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    toReturn = -1.0f;
                }
            }

            return toReturn;
        }
        #endregion
        #endregion

        #region GCpi Method
        /// <summary>
        /// Calculates the positive or negative Gcpi values for the purlin calculation (based on Table 1604.53).
        /// </summary>
        /// <param name="windOpenCondition">The <see cref="EnclosureClassification"/> of this structure.</param>
        /// <param name="positive">A <see cref="bool"/> that indicates <see langword="true"/> if the value should be positive, and <see langword="false"/> if it is negative.</param>
        /// <returns>A <see cref="float"/> value that contains the Gcpi for this member and structure.</returns>
        /// <remarks>
        /// Table 1604.53 corresponds to Exhibit 26.11-6 in ASCE 7.
        /// </remarks>
        public override float CalcGCpit(EnclosureClassification windOpenCondition, bool positive)
        {
            // Enclosed and partially enclosed buildings use different negative values but the same
            // positive value.
            if (windOpenCondition == EnclosureClassification.Enclosed)
            {
                return positive ? 0.55f : -0.18f;
            }
            else if (windOpenCondition == EnclosureClassification.PartiallyEnclosed)
            {
                return positive ? 0.55f : -0.55f;
            }
            else if (windOpenCondition == EnclosureClassification.Open)
            {
                return positive ? 0.18f : -0.18f;
            }
            else if (windOpenCondition == EnclosureClassification.PartiallyOpen)
            {
                // PartiallyOpen returns 0 for both signs.
                return 0;
            }
            else
            {
                // Any unlisted enclosure classification returns 1.0 regardless of sign.
                return 1.0f;
            }
        }
        #endregion

        #region Kvt Method
        /// <summary>
        /// Returns the Kvt value for a C&amp;C roof design (based on Sec. 26.8.2 and Table 26.8-1).
        /// </summary>
        /// <param name="positive">A <see cref="bool"/> that indicates <see langword="true"/> if the Kvt value should be positive, and <see langword="false"/> if it is negative.</param>
        /// <returns>A <see cref="float"/> that is the Kvt value.</returns>
        /// <remarks>
        /// Please see Table 26.8-1 from ASCE 7
        /// </remarks>
        public override float CalcKvtCC(bool positive)
        {
            // The positive case is always 1.0. Only the negative case depends on zone and pitch.
            if (positive)
            {
                return 1.0f;
            }
            else
            {
                // The pitch tests here use the same angular tolerance as CalcMinFactor. Zone Four,
                // OnePrime and any other zone return 1.0.
                switch (ZoneType)
                {
                    case ZoneType.None:
                        return Geometry.Utilities.Tolerance.IsLessThanOrEqual(Pitch, SevenDegrees, (float)TolAngleRads) ? 1.2f : 1.2f;

                    case ZoneType.Two:
                        return Geometry.Utilities.Tolerance.IsLessThanOrEqual(Pitch, SevenDegrees, (float)TolAngleRads) ? 1.05f : 1.2f;

                    case ZoneType.Three:
                        return Geometry.Utilities.Tolerance.IsLessThanOrEqual(Pitch, SevenDegrees, (float)TolAngleRads) ? 1.05f : 1.3f;

                    case ZoneType.Four:
                        return 1.0f;

                    default:
                        return 1.0f;
                }
            }
        }

        /// <summary>
        /// Returns the Kvt value for an MWFRS roof design (based on Sec. 26.8.2 and Table 26.8-1).
        /// </summary>
        /// <param name="positive">A <see cref="bool"/> that indicates <see langword="true"/> if the Kvt value should be positive, and <see langword="false"/> if it is negative.</param>
        /// <returns>A <see cref="float"/> that is the Kvt value.</returns>
        public override float CalcKvtMWFRS(bool positive)
        {
            if (positive)
            {
                return 1.0f;
            }
            else
            {
                return 1.1f;
            }
        }
        #endregion

        #region Kdt Method
        /// <summary>
        /// Returns the Kdt value for a C&amp;C roof (based on Sec. 26.8.2 and Table 26.8-1).
        /// </summary>
        /// <param name="importanceFactor">The <see cref="ImportanceFactor"/> of the structure.</param>
        /// <returns>A <see cref="float"/> that is the Kdt value.</returns>
        /// <remarks>
        /// Please see Table 26.8-1 from ASCE 7
        /// </remarks>
        public override float CalcKdtCC(ImportanceFactor importanceFactor)
        {
            // The reduced value applies only when the zone is None with subtype P at call time.
            // Otherwise only importance class IV returns 1.0, and every other class returns 0.75.
            if (ZoneType == ZoneType.None && ZoneSubType == ZoneSubType.P)
            {
                return .90f;
            }
            else
            {
                return importanceFactor == ImportanceFactor.Essential_Facilities ? 1.0f : 0.75f;
            }
        }

        /// <summary>
        /// Returns the Kdt value for an MWFRS roof.
        /// </summary>
        /// <returns>A <see cref="float"/> that is the Kdt value.</returns>
        public override float CalcKdtMWFRS()
        {
            return 0.8f;
        }
        #endregion

        #region GetPositiveWallCoefficientForOverhangs
        /// <summary>
        /// Calculates the positive wall coefficient, Cp, that is used with overhangs only.
        /// </summary>
        /// <param name="effectiveArea">A <see cref="float"/> that contains the effective area to use for equations.</param>
        private float GetPositiveWallCoefficientForOverhangs(float effectiveArea)
        {
            float toReturn = 0;

            if (effectiveArea <= Tensqft)
            {
                toReturn = 1f;
            }
            else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
            {
                // At 10 sq ft, 1.1766 - 0.1766 = 1.0. At 500 sq ft it gives ≈ 0.70.
                toReturn = 1.1766f - 0.1766f * (float)Math.Log10(effectiveArea);
            }
            else if (effectiveArea > Fivehundredsqft)
            {
                toReturn = 0.7f;
            }

            // Shallow roofs within the angular tolerance of ten degrees get 90 percent of the wall
            // value. For example, 1.0 becomes 0.9 at 10 sq ft.
            if (Geometry.Utilities.Tolerance.IsLessThanOrEqual(Pitch, TenDegrees, (float)TolAngleRads))
            {
                toReturn *= 0.90f;
            }

            return toReturn;
        }
        #endregion
    }
}
