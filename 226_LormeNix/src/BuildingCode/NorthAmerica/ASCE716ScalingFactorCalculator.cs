using System;
using System.Linq;

using Tolerance = LormeNix.Geometry.Utilities.Tolerance;

using LormeNix.Geometry;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// This class turns roof slope, zone, sub-type, overhang, roof shape, height and member area
    /// into the positive and negative pressure scaling factors. Every table uses a plateau, then a
    /// line in log10 of area, then a second plateau, with the line meeting both plateaus.
    /// </summary>
    public class ASCE716ScalingFactorCalculator : ASCEScalingFactorCalculator
    {
        #region Constructor
        /// <summary>
        /// Constructs an instance of ASCE716ScalingFactorCalculator with the specified parameters.
        /// </summary>
        /// <param name="loadingStandard">The loading standard type.</param>
        /// <param name="zoneType">The wind zone type.</param>
        /// <param name="zoneSubType">The wind zone sub type.</param>
        /// <param name="pitch">The pitch of the roof (in radians).</param>
        /// <param name="isOverhangPresent">Indicates whether overhang is present.</param>
        /// <param name="roofType">The roof type.</param>
        /// <param name="meanRoofHeight">The mean roof height.</param>
        /// <param name="valueOfB">The value of 'B'.</param>
        public ASCE716ScalingFactorCalculator(LormeNix.Engineering.BuildingCode.LoadingStandardType loadingStandard, 
            ZoneType zoneType, ZoneSubType zoneSubType, float pitch, bool isOverhangPresent, 
            WindZoneRoofType roofType, float meanRoofHeight, float valueOfB)
            : base(loadingStandard, zoneType, zoneSubType, pitch, isOverhangPresent, roofType, 
                meanRoofHeight, valueOfB)
        {

        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Calculates the MaxFactor for ASCE 7-16 
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        public override float CalcMaxFactor(float effectiveArea)
        {
            // The area thresholds and log10 formulas below are in square feet. The area must
            // therefore be converted before any comparison. Without this, a metric area would land
            // in the wrong band.
            effectiveArea = ConvertEffectiveAreaToSquareFeet(effectiveArea);
            // If no branch matches, for example when Pitch or the area is NaN, the result stays at
            // 0. A zero or negative area falls into the first plateau, so Log10 is never called on
            // it.
            float maxFactor = 0.0f;
            
            // The pitch bands are contiguous and each upper bound is inclusive. For example, a
            // pitch exactly at SevenDegrees uses the 7-degree-or-less table.
            if (Pitch <= SevenDegrees)
            {
                maxFactor = GetMaxFactorSevenDegreesOrLess(effectiveArea);
            }
            else if (Pitch > SevenDegrees && Pitch <= TwentyDegrees)
            {
               maxFactor = GetMaxFactorForSevenToTwentyDegrees(effectiveArea);
            }
            else if (Pitch > TwentyDegrees && Pitch <= TwentySevenDegrees)
            {
                maxFactor = GetMaxFactorForTwentyToTwentySevenDegrees(effectiveArea);
            }
            else if (Pitch > TwentySevenDegrees && Pitch <= FortyFiveDegrees)
            {
                maxFactor = GetMaxFactorForTwentySevenToFortyFiveDegrees(effectiveArea);
            }
            else if (Pitch > FortyFiveDegrees)
            {
                // Above 45 degrees, the mean roof height also chooses the table. A height exactly
                // at SixtyFeet uses the lower-height table.
                maxFactor = ((MeanRoofHeight) > SixtyFeet) ?
                                    GetMaxFactorForFortyFiveDegreesOrGreaterAndHtGT60(effectiveArea) :
                                        GetMaxFactorForFortyFiveDegreesOrGreater(effectiveArea);
            }

            return maxFactor;
        }

        /// <summary>
        /// This method calculates the scaling factor for ASCE 7-16 when the roof slope is 7 degrees or less.
        /// </summary>
        /// <param name="effectiveArea">The effective area of the roof truss member.</param>
        private float GetMaxFactorSevenDegreesOrLess(float effectiveArea)
        {
            float maxFactor = 0.0f;
            if (effectiveArea <= Tensqft)
            {
                maxFactor = 0.3f;
            }
            else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
            {
                // log10 is 1 at 10 sq ft and 2 at 100 sq ft, so this line runs from 0.3 down to
                // 0.2 and meets both plateaus. At 50 sq ft it gives 0.4 - 0.17 = 0.23.
                maxFactor = 0.4f - (0.1f * (float)Math.Log10(effectiveArea));
            }
            else if (effectiveArea > Hundredsqft)
            {
                maxFactor = 0.2f;
            }
            return maxFactor;
        }

        /// <summary>
        /// Calculates the maximum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMaxFactorForSevenToTwentyDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                // When both roof shapes are allowed, the larger positive factor of the two
                // governs.
                return Math.Max(GetMaxFactorForSevenToTwentyDegrees(effectiveArea, WindZoneRoofType.Gable),
                            GetMaxFactorForSevenToTwentyDegrees(effectiveArea, WindZoneRoofType.Hip));
            }
    
            return GetMaxFactorForSevenToTwentyDegrees(effectiveArea, RoofType);
        }

        /// <summary>
        /// Calculates the maximum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees, for a given roof type.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMaxFactorForSevenToTwentyDegrees(float effectiveArea, WindZoneRoofType roofType)
        {
            float maxFactor = 0.0f;

            if(roofType == WindZoneRoofType.Gable)
            {
                if(effectiveArea <= Twosqft)
                {
                    maxFactor = 0.7f;
                }
                else if (effectiveArea > Twosqft && effectiveArea <= Hundredsqft)
                {
                    // At 2 sq ft this gives 0.7709 - 0.0709 = 0.700, and at 100 sq ft it gives
                    // 0.300, joining the plateaus on either side.
                    maxFactor = 0.7709f - (0.2354f * (float)Math.Log10(effectiveArea));
                }
                else if(effectiveArea > Hundredsqft)
                {
                    maxFactor = 0.3f;
                }
            }
            else
            {
                if(IsOverhangPresent == false)
                {
                    if(effectiveArea <= Tensqft)
                    {
                        maxFactor = 0.7f;
                    }
                    else if(effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                    {
                        // This runs from 0.7 at 10 sq ft to 0.3 at 100 sq ft.
                        maxFactor = 1.1f - (0.4f * (float)Math.Log10(effectiveArea));
                    }
                    else if(effectiveArea > Hundredsqft)
                    {
                        maxFactor = 0.3f;
                    }

                }
                else //Overhang is present
                {
                    // With an overhang, hip roofs use a flat 1.0 regardless of area.
                    maxFactor = 1.0f;
                }
            }

            return maxFactor;
        }

        /// <summary>
        /// Calculates the maximum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 20 degrees and <= 27 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMaxFactorForTwentyToTwentySevenDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Max(GetMaxFactorForTwentyToTwentySevenDegrees(effectiveArea, WindZoneRoofType.Gable),
                             GetMaxFactorForTwentyToTwentySevenDegrees(effectiveArea, WindZoneRoofType.Hip));
            }

            return GetMaxFactorForTwentyToTwentySevenDegrees(effectiveArea, RoofType);
        }

        /// <summary>
        /// Calculates the maximum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 20 degrees and <= 27 degrees, for a given roof type.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMaxFactorForTwentyToTwentySevenDegrees(float effectiveArea, WindZoneRoofType roofType)
        {
            float maxFactor = 0.0f;

            if (roofType == WindZoneRoofType.Gable)
            {
                if (effectiveArea <= Twosqft)
                {
                    maxFactor = 0.7f;
                }
                else if (effectiveArea > Twosqft && effectiveArea <= Hundredsqft)
                {
                    // This is the same gable line as the 7-20 degree band: 0.700 at 2 sq ft and
                    // 0.300 at 100 sq ft.
                    maxFactor = 0.7709f - (0.2354f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    maxFactor = 0.3f;
                }
            }
            else
            {
                if (effectiveArea <= Tensqft)
                {
                    maxFactor = 0.7f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from 0.7 at 10 sq ft to 0.3 at 100 sq ft.
                    maxFactor = 1.1f - (0.4f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    maxFactor = 0.3f;
                }
            }

            return maxFactor;
        }

        /// <summary>
        /// Calculates the maximum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 27 degrees and <= 45 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMaxFactorForTwentySevenToFortyFiveDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Max(GetMaxFactorForTwentySevenToFortyFiveDegrees(effectiveArea, WindZoneRoofType.Gable),
                             GetMaxFactorForTwentySevenToFortyFiveDegrees(effectiveArea, WindZoneRoofType.Hip));
            }

            return GetMaxFactorForTwentySevenToFortyFiveDegrees(effectiveArea, RoofType);
        }

        /// <summary>
        /// Calculates the maximum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 27 degrees and <= 45 degrees, for a given roof type.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMaxFactorForTwentySevenToFortyFiveDegrees(float effectiveArea, WindZoneRoofType roofType)
        {
            float maxFactor = 0.0f;

            if (roofType == WindZoneRoofType.Gable)
            {
                if (effectiveArea <= Tensqft)
                {
                    maxFactor = 0.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from 0.9 at 10 sq ft to 0.5 at 100 sq ft.
                    maxFactor = 1.3f - (0.4f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    maxFactor = 0.5f;
                }
            }
            else
            {
                if (IsOverhangPresent == false)
                {
                    if (effectiveArea <= Twosqft)
                    {
                        maxFactor = 0.9f;
                    }
                    else if (effectiveArea > Twosqft && effectiveArea <= Hundredsqft)
                    {
                        // At 2 sq ft this gives 1.0063 - 0.1063 = 0.900, and at 100 sq ft it gives
                        // 0.300.
                        maxFactor = 1.0063f - (0.3532f * (float)Math.Log10(effectiveArea));
                    }
                    else if (effectiveArea > Hundredsqft)
                    {
                        maxFactor = 0.3f;
                    }

                }
                else //Overhang is present
                {
                    maxFactor = 1.0f;
                }
            }
            return maxFactor;
        }

        /// <summary>
        /// Calculates the maximum scaling factor for members in ASCE 7-16 when the roof slope
        /// is greater than 45 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMaxFactorForFortyFiveDegreesOrGreater(float effectiveArea)
        {
            float maxFactor = 0.0f;
            if(effectiveArea <= Tensqft)
            {
                maxFactor = 1.0f;
            }
            else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
            {
                // This runs from 1.0 at 10 sq ft to 1.1766 - 0.4766 = 0.7 at 500 sq ft, where
                // log10 500 is 2.699.
                maxFactor = 1.1766f - (0.1766f * (float)Math.Log10(effectiveArea));
            }
            else if (effectiveArea > Fivehundredsqft)
            {
                maxFactor = 0.7f;
            }
            return maxFactor;

        }

        /// <summary>
        /// Calculates the maximum scaling factor for members in ASCE 7-16 when the roof slope
        /// is greater than 45 degrees and mean roof height is greater than 60 feet.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMaxFactorForFortyFiveDegreesOrGreaterAndHtGT60(float effectiveArea)
        {
            float maxFactor = 0.0f;
            if (effectiveArea <= Twentysqft)
            {
                maxFactor = 0.9f;
            }
            else if (effectiveArea > Twentysqft && effectiveArea <= Fivehundredsqft)
            {
                // At 20 sq ft this gives 1.1792 - 0.2792 = 0.9, and at 500 sq ft it gives 0.6.
                maxFactor = 1.1792f - (0.2146f * (float)Math.Log10(effectiveArea));
            }
            else if (effectiveArea > Fivehundredsqft)
            {
                maxFactor = 0.6f;
            }
            return maxFactor;

        }

        
        /// <summary>
        /// Calculates the MinFactor for ASCE 7-16 
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        public override float CalcMinFactor(float effectiveArea)
        {
            // The conversion comes first for the same reason as in CalcMaxFactor. Unmatched
            // combinations return 0.
            effectiveArea = ConvertEffectiveAreaToSquareFeet(effectiveArea);
            float minFactor = 0.0f;

            if (Pitch <= SevenDegrees)
            {
                // Only the flat and steepest bands split on mean roof height; the middle bands
                // ignore it.
                minFactor = (MeanRoofHeight > SixtyFeet) ?
                                    GetMinFactorForSevenDegreesOrLessAndHtGT60(effectiveArea) :
                                            GetMinFactorForSevenDegreesOrLess(effectiveArea);

            }
            else if (Pitch > SevenDegrees && Pitch <= TwentyDegrees)
            {
                minFactor = GetMinFactorForSevenToTwentyDegrees(effectiveArea);
            }
            else if (Pitch > TwentyDegrees && Pitch <= TwentySevenDegrees)
            {
                minFactor = GetMinFactorForTwentyToTwentySevenDegrees(effectiveArea);
            }
            else if (Pitch > TwentySevenDegrees && Pitch <= FortyFiveDegrees)
            {
                minFactor = GetMinFactorForTwentySevenToFortyFiveDegrees(effectiveArea);
            }
            else if (Pitch > FortyFiveDegrees)
            {
                minFactor = (MeanRoofHeight > SixtyFeet) ?
                                    GetMinFactorForFortyFiveDegreesOrGreaterAndHtGT60(effectiveArea) :
                                        GetMinFactorForFortyFiveDegreesOrGreater(effectiveArea);
            }

            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is <= 7 degrees, and mean roof height is <= 60 feet.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForSevenDegreesOrLess(float effectiveArea)
        {
            float minFactor = 0.0f;

            if(IsOverhangPresent == false)
            {
                minFactor = GetMinFactorForSevenDegreesOrLessWithoutOverhang(effectiveArea);
            }
            else
            {
                minFactor = GetMinFactorForSevenDegreesOrLessWithOverhang(effectiveArea);
            }

            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is <= 7 degrees and mean roof height > 60 feet.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForSevenDegreesOrLessAndHtGT60(float effectiveArea)
        {
            float minFactor = 0.0f;

            // Only the listed zone and sub-type pairs produce a factor; any other pair returns 0.
            if (ZoneType == ZoneType.One)
            {
                /*Zone One and sub-type E3 are equivalent */
                if (ZoneSubType == ZoneSubType.E && effectiveArea <= Tensqft)
                {
                    minFactor = -1.4f;
                }
                else if ((ZoneSubType == ZoneSubType.E && 
                    (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)))
                {
                    // This runs from -1.4 at 10 sq ft to -1.6946 + 0.7943 = -0.9 at 500 sq ft.
                    minFactor = -1.6946f + (0.2943f * (float)Math.Log10(effectiveArea));
                }
                else if (ZoneSubType == ZoneSubType.E && effectiveArea > Fivehundredsqft)
                {
                    minFactor = -0.9f;
                }
            }
            else if (ZoneType == ZoneType.Two)
            {
                if (ZoneSubType == ZoneSubType.E)
                {
                    /* Zone Two & sub-type E3 are equivalent */
                    if (effectiveArea <= Tensqft)
                    {
                        minFactor = -2.3f;
                    }
                    else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                    {
                        // This runs from -2.3 at 10 sq ft to -1.6 at 500 sq ft.
                        minFactor = -2.712f + (0.412f * (float)Math.Log10(effectiveArea));
                    }
                    else if (effectiveArea > Fivehundredsqft)
                    {
                        minFactor = -1.6f;
                    }
                }
            }
            else if(ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.2f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // This runs from -3.2 at 10 sq ft to -2.3 at 500 sq ft.
                    minFactor = -3.7297f + (0.5297f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    minFactor = -2.3f;
                }
            }          

            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is <= 7 degrees, mean roof height is <= 60 feet and there is no overhang
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForSevenDegreesOrLessWithoutOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One) 
            {
                /*Zone One and sub-type E3 are equivalent */
                if (ZoneSubType == ZoneSubType.P)
                {
                    if (effectiveArea <= Hundredsqft)
                    {
                        minFactor = -0.9f;
                    }
                    else if (effectiveArea > Hundredsqft && effectiveArea <= Onethousandsqft)
                    {
                        // This runs from -0.9 at 100 sq ft to -0.4 at 1000 sq ft.
                        minFactor = -1.9f + (0.5f * (float)Math.Log10(effectiveArea));
                    }
                    else if (effectiveArea > Onethousandsqft)
                    {
                        minFactor = -0.4f;
                    }
                }
                else if (ZoneSubType == ZoneSubType.E)
                {
                    if (effectiveArea <= Tensqft)
                    {
                        minFactor = -1.7f;
                    }
                    else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                    {
                        // This runs from -1.7 at 10 sq ft to -1.0 at 500 sq ft.
                        minFactor = -2.112f + (0.412f * (float)Math.Log10(effectiveArea));
                    }
                    else if (effectiveArea > Fivehundredsqft)
                    {
                        minFactor = -1.0f;
                    }
                }
            }
            else if (ZoneType == ZoneType.Two)
            {
                if (ZoneSubType == ZoneSubType.E)
                {
                    /* Zone Two & sub-type E3 are equivalent */
                    if (effectiveArea <= Tensqft)
                    {
                        minFactor = -2.3f;
                    }
                    else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                    {
                        // This runs from -2.3 at 10 sq ft to -1.4 at 500 sq ft.
                        minFactor = -2.8297f + (0.5297f * (float)Math.Log10(effectiveArea));
                    }
                    else if (effectiveArea > Fivehundredsqft)
                    {
                        minFactor = -1.4f;
                    }
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.2f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // This runs from -3.2 at 10 sq ft to -4.2595 + 2.8595 = -1.4 at 500 sq ft.
                    minFactor = -4.2595f + (1.0595f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    minFactor = -1.4f;
                }
            }    

            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is <= 7 degrees, mean roof height is <= 60 feet and overhang is present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForSevenDegreesOrLessWithOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One)
            {
                // Sub-types E and P share one curve when there is an overhang.
                if (ZoneSubType == ZoneSubType.E || ZoneSubType == ZoneSubType.P)
                {
                    if (effectiveArea <= Tensqft)
                    {
                        minFactor = -1.7f;
                    }
                    else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                    {
                        // This is the first of two log segments. It runs from -1.7 at 10 sq ft to
                        // -1.6 at 100 sq ft.
                        minFactor = -1.8f + (0.1f * (float)Math.Log10(effectiveArea));
                    }
                    else if (effectiveArea > Hundredsqft && effectiveArea <= Fivehundredsqft)
                    {
                        // This second segment starts at -1.6 at 100 sq ft, matching the first, and
                        // reaches -1.0 at 500 sq ft.
                        minFactor = -3.3168f + (0.8584f * (float)Math.Log10(effectiveArea));
                    }
                    else if (effectiveArea > Fivehundredsqft)
                    {
                        minFactor = -1.0f;
                    }

                }
            }
            // This test does not depend on the zone-one branch above. Zone one cannot also be zone
            // two, so at most one of them assigns a value.
            if (ZoneType == ZoneType.Two)
            {
                if (ZoneSubType == ZoneSubType.E)
                {
                    /* Zone Two & sub-type E3 are equivalent */
                    if (effectiveArea <= Tensqft)
                    {
                        minFactor = -2.3f;
                    }
                    else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                    {
                        // This runs from -2.3 at 10 sq ft to -1.1 at 500 sq ft.
                        minFactor = -3.0063f + (0.7063f * (float)Math.Log10(effectiveArea));
                    }
                    else if (effectiveArea > Fivehundredsqft)
                    {
                        minFactor = -1.1f;
                    }
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.2f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // This runs from -3.2 at 10 sq ft to -4.436 + 3.336 = -1.1 at 500 sq ft.
                    minFactor = -4.436f + (1.236f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    minFactor = -1.1f;
                }
            }

            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForSevenToTwentyDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                // Min factors are negative suction, so Math.Min keeps whichever of gable or hip
                // gives the larger suction. The max factor methods use Math.Max for the same
                // envelope.
                return Math.Min(GetMinFactorForSevenToTwentyDegrees(effectiveArea, WindZoneRoofType.Gable),
                            GetMinFactorForSevenToTwentyDegrees(effectiveArea, WindZoneRoofType.Hip));
            }

            return GetMinFactorForSevenToTwentyDegrees(effectiveArea, RoofType);
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForSevenToTwentyDegrees(float effectiveArea, WindZoneRoofType roofZoneType)
        {
            float minFactor = 0.0f;

            // As in the 20-27 degree band, only Gable and Hip are matched and any other value
            // returns 0.
            if (roofZoneType == WindZoneRoofType.Gable)
            {
                if(IsOverhangPresent == false)
                {
                    minFactor = GetMinFactorForGableSevenToTwentyDegreesWithoutOverhang(effectiveArea);
                }
                else
                {
                    minFactor = GetMinFactorForGableSevenToTwentyDegreesWithOverhang(effectiveArea);
                }
            }
            else if (roofZoneType == WindZoneRoofType.Hip)
            {
                // h/B picks between the 0.8 and 0.5 curves. If ValueOfB is zero, float division
                // yields infinity, which takes the 0.8 branch. If both values are zero, the result
                // is NaN; NaN fails both comparisons and falls into the interpolation.
                float hOverB = MeanRoofHeight / ValueOfB;
                if(IsOverhangPresent == false)
                {
                    minFactor = GetMinFactorForHipSevenToTwentyDegreesWithoutOverhang(effectiveArea, hOverB);
                }
                else
                {
                    minFactor = GetMinFactorForHipSevenToTwentyDegreesWithOverhang(effectiveArea, hOverB);
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees, gable roof type and overhang is not present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForGableSevenToTwentyDegreesWithoutOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E || /* Zone One and sub-type E3 are equivalent */
                ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) /* Zone Two and sub-type E3 are equivalent */
            {
                if (effectiveArea <= Twentysqft)
                {
                    minFactor = -2.0f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -2.0 at 20 sq ft to -0.5 at 100 sq ft.
                    minFactor = -4.792f + (2.146f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -0.5f;
                }
            }
            else if ((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.N) ||
                    (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R) ||
                    (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.0f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredFiftysqft)
                {
                    // This runs from -3.0 at 10 sq ft to -1.0 at 250 sq ft, where log10 250 is
                    // 2.398.
                    minFactor = -4.4307f + (1.4307f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredFiftysqft)
                {
                    minFactor = -1.0f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.R)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.6f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -3.6 at 10 sq ft to -1.8 at 100 sq ft.
                    minFactor = -5.4f + (1.8f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -1.8f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees, gable roof type and overhang is present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForGableSevenToTwentyDegreesWithOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E || /* Zone One and sub-type E3 are equivalent */
                ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) /* Zone Two and sub-type E3 are equivalent */
            {
                if (effectiveArea <= Twentysqft)
                {
                    minFactor = -2.5f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -2.5 at 20 sq ft to -1.5 at 100 sq ft.
                    minFactor = -4.3614f + (1.4307f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -1.5f;
                }
            }
            else if ((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.N) ||
                (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.5f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredFiftysqft)
                {
                    // This runs from -3.5 at 10 sq ft to -2.0 at 250 sq ft.
                    minFactor = -4.573f + (1.073f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredFiftysqft)
                {
                    minFactor = -2.0f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E) 
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -4.1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredFiftysqft)
                {
                    // This runs from -4.1 at 10 sq ft to -1.5 at 250 sq ft.
                    minFactor = -5.9599f + (1.8599f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredFiftysqft)
                {
                    minFactor = -1.5f;
                }
            }
            else if(ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.R)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -4.7f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -4.7 at 10 sq ft to -2.3 at 100 sq ft.
                    minFactor = -7.1f + (2.4f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -2.3f;
                }
            }

            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees, hip roof type, and overhang is not present.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        /// <param name="hOverB">The MeanRoofHeight to Value of B ratio.</param>
        private float GetMinFactorForHipSevenToTwentyDegreesWithoutOverhang(float effectiveArea, float hOverB)
        {
            float minFactor = 0.0f;

            // The two tests are checked in this order. Ratios of 0.8 and above use the 0.8 curve,
            // ratios of 0.5 and below use the 0.5 curve, and only values strictly between them are
            // interpolated.
            if (hOverB >= 0.8f)
            {
                minFactor = GetMinFactorForPointEightOrGreaterWithoutOverhang(effectiveArea);
            }
            else if (hOverB <= 0.5f)
            {
                minFactor = GetMinFactorForPointFiveOrLessWithoutOverhang(effectiveArea);
            }
            else
            {
                float minFactorPtEight = GetMinFactorForPointEightOrGreaterWithoutOverhang(effectiveArea);
                float minFactorPtFive = GetMinFactorForPointFiveOrLessWithoutOverhang(effectiveArea);
                // The factor is read off the straight line from (0.8, factor at 0.8) to (0.5,
                // factor at 0.5) at x = h/B. At 0.65, with values of -1.8 and -1.3, the result is
                // -1.55.
                minFactor = PerformLinearInterpolation(new LineSeg2D(new Point2D(0.8f, minFactorPtEight),
                        new Point2D(0.5f, minFactorPtFive)), hOverB).Y;
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members
        /// in ASCE 7-16 when the roof slope is > 7 degrees and <= 20 degrees, 
        /// hip roof type, and overhang is not present, h/B is >= 0.8.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForPointEightOrGreaterWithoutOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Twentysqft)
                {
                    minFactor = -1.8f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -1.8 at 20 sq ft to -1.0 at 100 sq ft.
                    minFactor = -3.2891f + (1.1445f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -1.0f;
                }
            }
            else if(ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -2.4 at 10 sq ft to -1.3 at 200 sq ft. The curve is identical
                    // in the 0.5 table, so interpolation leaves this pair unchanged.
                    minFactor = -3.2455f + (0.8455f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.3f;
                }
            }
            else if((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) || 
                    (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.6f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -2.6 at 10 sq ft to -1.4 at 200 sq ft.
                    minFactor = -3.5223f + (0.9223f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.4f;
                }
            }

            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members
        /// in ASCE 7-16 when the roof slope is > 7 degrees and <= 20 degrees, 
        /// hip roof type, and overhang is not present, h/B is <= 0.5
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForPointFiveOrLessWithoutOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Twentysqft)
                {
                    minFactor = -1.3f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -1.3 at 20 sq ft to -1.0 at 100 sq ft.
                    minFactor = -1.8584f + (0.4292f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -1.0f;
                }
            }
            else if (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    minFactor = -3.2455f + (0.8455f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.3f;
                }
            }
            else if ((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) ||
                   (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -1.8f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -1.8 at 10 sq ft to -1.1 at 200 sq ft.
                    minFactor = -2.338f + (0.538f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.1f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees, hip roof type, and overhang is present.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        /// <param name="hOverB">The MeanRoofHeight to Value of B ratio.</param>
        private float GetMinFactorForHipSevenToTwentyDegreesWithOverhang(float effectiveArea, float hOverB)
        {
            float minFactor = 0.0f;

            if (hOverB >= 0.8f)
            {
                minFactor = GetMinFactorForPointEightOrGreaterWithOverhang(effectiveArea);
            }
            else if (hOverB <= 0.5f)
            {
                minFactor = GetMinFactorForPointFiveOrLessWithOverhang(effectiveArea);
            }
            else
            {
                float minFactorPtEight = GetMinFactorForPointEightOrGreaterWithOverhang(effectiveArea);
                float minFactorPtFive = GetMinFactorForPointFiveOrLessWithOverhang(effectiveArea);
                // This uses the same interpolation on h/B as the no-overhang case, using the
                // with-overhang curves.
                minFactor = PerformLinearInterpolation(new LineSeg2D(new Point2D(0.8f, minFactorPtEight),
                        new Point2D(0.5f, minFactorPtFive)), hOverB).Y;
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees, hip roof type, and overhang is present, h/B is >= 0.8.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForPointEightOrGreaterWithOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E)
            {
                if(effectiveArea <= Twentysqft)
                {
                    minFactor = -2.3f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -2.3 at 20 sq ft to -2.0 at 100 sq ft.
                    minFactor = -2.8584f + (0.4292f * (float)Math.Log10(effectiveArea));
                }
                else if(effectiveArea > Hundredsqft)
                {
                    minFactor = -2.0f;
                }
            }
            else if(ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -2.9 at 10 sq ft to -2.3 at 200 sq ft, the same as in the 0.5
                    // table.
                    minFactor = -3.3612f + (0.4612f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -2.3f;
                }
            }
            else if (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -3.1 at 10 sq ft to -2.4 at 200 sq ft.
                    minFactor = -3.638f + (0.538f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -2.4f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.7f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -3.7 at 10 sq ft to -1.9 at 200 sq ft.
                    minFactor = -5.0835f + (1.3835f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.9f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 7 degrees and <= 20 degrees, hip roof type, and overhang is present, h/B is <= 0.5.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForPointFiveOrLessWithOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Twentysqft)
                {
                    minFactor = -1.8f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Hundredsqft)
                {
                    // This gives -1.8 at 20 sq ft and -2.0 at 100 sq ft, so suction grows with
                    // area in this case.
                    minFactor = -1.4277f - (0.2861f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -2.0f;
                }
            }
            else if (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    minFactor = -3.3612f + (0.4612f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -2.3f;
                }
            }
            else if (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.3f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -2.3 at 10 sq ft to -2.1 at 200 sq ft.
                    minFactor = -2.4537f + (0.1537f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -2.1f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -2.9 at 10 sq ft to -1.6 at 200 sq ft.
                    minFactor = -3.8992f + (0.9992f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.6f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 20 degrees and <= 27 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForTwentyToTwentySevenDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Min(GetMinFactorForTwentyToTwentySevenDegrees(effectiveArea, WindZoneRoofType.Gable),
                            GetMinFactorForTwentyToTwentySevenDegrees(effectiveArea, WindZoneRoofType.Hip));
            }

            return GetMinFactorForTwentyToTwentySevenDegrees(effectiveArea, RoofType);
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 
        /// when the roof slope is > 20 degrees and <= 27 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        /// <param name="roofZoneType">The wind zone roof type.</param>
        private float GetMinFactorForTwentyToTwentySevenDegrees(float effectiveArea, WindZoneRoofType roofZoneType)
        {
            float minFactor = 0.0f;

            // Only Gable and Hip are matched here. Any other roof type passed in directly returns
            // 0.
            if (roofZoneType == WindZoneRoofType.Gable)
            {
                if (IsOverhangPresent == false)
                {
                    minFactor = GetMinFactorForGableTwentyToTwentySevenDegreesWithoutOverhang(effectiveArea);
                }
                else
                {
                    minFactor = GetMinFactorForGableTwentyToTwentySevenDegreesWithOverhang(effectiveArea);
                }
            }
            else if (roofZoneType == WindZoneRoofType.Hip)
            {
                if (IsOverhangPresent == false)
                {
                    minFactor = GetMinFactorForHipTwentyToTwentySevenDegreesWithoutOverhang(effectiveArea);
                }
                else
                {
                    minFactor = GetMinFactorForHipTwentyToTwentySevenDegreesWithOverhang(effectiveArea);
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 20 degrees and <= 27 degrees, gable roof type and overhang is not present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForGableTwentyToTwentySevenDegreesWithoutOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E || /* Zone One and sub-type E3 are equivalent */
                ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) /* Zone Two and sub-type E3 are equivalent */
            {
                if (effectiveArea <= Twentysqft)
                {
                    minFactor = -1.5f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= ThreeHundredsqft)
                {
                    // This runs from -1.5 at 20 sq ft to -0.8 at 300 sq ft, where log10 300 is
                    // 2.477.
                    minFactor = -2.2744f + (0.5952f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > ThreeHundredsqft)
                {
                    minFactor = -0.8f;
                }
            }
            else if ((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.N) ||
                    (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R) ||
                    (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.R))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.5f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= HundredFiftysqft)
                {
                    // This runs from -2.5 at 10 sq ft to -1.2 at 150 sq ft, where log10 150 is
                    // 2.176.
                    minFactor = -3.6054f + (1.1054f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > HundredFiftysqft)
                {
                    minFactor = -1.2f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Foursqft)
                {
                    minFactor = -3.6f;
                }
                else if (effectiveArea > Foursqft && effectiveArea <= Fiftysqft)
                {
                    // This runs from -3.6 at 4 sq ft to -1.8 at 50 sq ft.
                    minFactor = -4.588f + (1.641f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Fiftysqft)
                {
                    minFactor = -1.8f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 20 degrees and <= 27 degrees, gable roof type and overhang is present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForGableTwentyToTwentySevenDegreesWithOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E || /* Zone One and sub-type E3 are equivalent */
                ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) /* Zone Two and sub-type E3 are equivalent */
            {
                if (effectiveArea <= Twentysqft)
                {
                    minFactor = -2.0f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= ThreeHundredsqft)
                {
                    // This runs from -2.0 at 20 sq ft to -1.8 at 300 sq ft.
                    minFactor = -2.2212f + (0.1701f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > ThreeHundredsqft)
                {
                    minFactor = -1.8f;
                }
            }
            else if ((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.N) ||
                    (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.0f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= HundredFiftysqft)
                {
                    // This runs from -3.0 at 10 sq ft to -2.2 at 150 sq ft.
                    minFactor = -3.6802f + (0.6802f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > HundredFiftysqft)
                {
                    minFactor = -2.2f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.R)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.6f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= HundredFiftysqft)
                {
                    // This runs from -3.6 at 10 sq ft to -1.7 at 150 sq ft.
                    minFactor = -5.2155f + (1.6155f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > HundredFiftysqft)
                {
                    minFactor = -1.7f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Foursqft)
                {
                    minFactor = -4.7f;
                }
                else if (effectiveArea > Foursqft && effectiveArea <= Fiftysqft)
                {
                    // This runs from -4.7 at 4 sq ft to -2.3 at 50 sq ft.
                    minFactor = -6.0173f + (2.188f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Fiftysqft)
                {
                    minFactor = -2.3f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 20 degrees and <= 27 degrees, hip roof type and overhang is not present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForHipTwentyToTwentySevenDegreesWithoutOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -1.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -1.4 at 10 sq ft to -0.8 at 100 sq ft.
                    minFactor = -2.0f + (0.6f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -0.8f;
                }
            }
            else if ((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) ||
                    (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R) ||
                    (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.0f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -2.0 at 10 sq ft to -1.0 at 200 sq ft.
                    minFactor = -2.7686f + (0.7686f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.0f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 20 degrees and <= 27 degrees, hip roof type and overhang is present.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForHipTwentyToTwentySevenDegreesWithOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -1.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -1.9 at 10 sq ft to -1.8 at 100 sq ft.
                    minFactor = -2.0f + (0.1f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -1.8f;
                }
            }
            else if ((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) ||
                    (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.5f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -2.5 at 10 sq ft to -2.0 at 200 sq ft.
                    minFactor = -2.8843f + (0.3843f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -2.0f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -3.1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -3.1 at 10 sq ft to -1.5 at 200 sq ft.
                    minFactor = -4.3298f + (1.2298f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.5f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 27 degrees and <= 45 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForTwentySevenToFortyFiveDegrees(float effectiveArea)
        {
            if (RoofType == WindZoneRoofType.MaxOfGableAndHip)
            {
                return Math.Min(GetMinFactorForTwentySevenToFortyFiveDegrees(effectiveArea, WindZoneRoofType.Gable),
                            GetMinFactorForTwentySevenToFortyFiveDegrees(effectiveArea, WindZoneRoofType.Hip));
            }

            return GetMinFactorForTwentySevenToFortyFiveDegrees(effectiveArea, RoofType);
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 27 degrees and <= 45 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        /// <param name="roofZoneType">The wind zone roof type.</param>
        private float GetMinFactorForTwentySevenToFortyFiveDegrees(float effectiveArea, WindZoneRoofType roofZoneType)
        {
            float minFactor = 0.0f;

            if (roofZoneType == WindZoneRoofType.Gable)
            {
                if (IsOverhangPresent == false)
                {
                    minFactor = GetMinFactorForGableTwentySevenToFortyFiveDegreesWithoutOverhang(effectiveArea);
                }
                else
                {
                    minFactor = GetMinFactorForGableTwentySevenToFortyFiveDegreesWithOverhang(effectiveArea);
                }
            }
            else if (roofZoneType == WindZoneRoofType.Hip)
            {
                if (IsOverhangPresent == false)
                {
                    minFactor = GetMinFactorForHipTwentySevenToFortyFiveDegreesWithoutOverhang(effectiveArea);
                }
                else
                {
                    minFactor = GetMinFactorForHipTwentySevenToFortyFiveDegreesWithOverhang(effectiveArea);
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 27 degrees and <= 45 degrees, gable roof type and overhang is not present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForGableTwentySevenToFortyFiveDegreesWithoutOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E ||
                (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) ||
                (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -1.8f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -1.8 at 10 sq ft to -0.8 at 100 sq ft.
                    minFactor = -2.8f + (1.0f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -0.8f;
                }
            }
            else if ((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.N) ||
                    (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.R))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.0f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -2.0 at 10 sq ft to -1.0 at 200 sq ft.
                    minFactor = -2.7686f + (0.7686f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.0f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Twosqft)
                {
                    minFactor = -3.2f;
                }
                else if (effectiveArea > Twosqft && effectiveArea <= ThreeHundredsqft)
                {
                    // This runs from -3.2 at 2 sq ft to -1.0 at 300 sq ft.
                    minFactor = -3.5043f + (1.011f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > ThreeHundredsqft)
                {
                    minFactor = -1.0f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 27 degrees and <= 45 degrees, gable roof type and overhang is present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForGableTwentySevenToFortyFiveDegreesWithOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E ||
                (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E) ||
                (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.6f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // This runs from -2.6 at 10 sq ft to -1.6 at 100 sq ft.
                    minFactor = -3.6f + (1.0f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -1.6f;
                }
            }
            else if ((ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.N) ||
                    (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.R))
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -2.8f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This runs from -2.8 at 10 sq ft to -1.8 at 200 sq ft.
                    minFactor = -3.5686f + (0.7686f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -1.8f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Twosqft)
                {
                    minFactor = -4.0f;
                }
                else if (effectiveArea > Twosqft && effectiveArea <= ThreeHundredsqft)
                {
                    // This runs from -4.0 at 2 sq ft to -1.8 at 300 sq ft.
                    minFactor = -4.3043f + (1.011f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > ThreeHundredsqft)
                {
                    minFactor = -1.8f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 27 degrees and <= 45 degrees, hip roof type and overhang is not present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForHipTwentySevenToFortyFiveDegreesWithoutOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;
            // Pitch is held in radians, but the coefficients in this method expect degrees.
            // Passing radians here would make the pitch terms almost vanish.
            float roofPitchDegrees = Tolerance.RadiansToDegrees(Pitch);

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -0.6175f - (0.02f * roofPitchDegrees);
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // Both the intercept and the slope depend on pitch. At 10 sq ft this gives
                    // -0.6175 - 0.02θ, and at 200 sq ft it gives -0.095 - 0.0135θ, matching the
                    // plateaus on either side. At 30 degrees the curve runs from -1.2175 to -0.5.
                    minFactor = (-1.0191f - (0.025f * roofPitchDegrees)) + (0.4016f + (0.005f * roofPitchDegrees))
                            *(float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -0.095f - (0.0135f * roofPitchDegrees);
                }
            }
            else if (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E)
            {
                // Ac is the pitch-dependent upper area of the sloped segment, so it shrinks as the
                // roof gets steeper. At 30 degrees it is 280 - 150 = 130 sq ft. The branch bounds
                // below use Ac rather than a fixed area.
                float Ac = 280f - 5f * roofPitchDegrees;

                if (effectiveArea <= Twosqft)
                {
                    minFactor = 0.2f - 0.067f * roofPitchDegrees;
                }
                else if (effectiveArea > Twosqft && effectiveArea <= Ac)
                {
                    float term1 = -0.8f;
                    // The next five terms form the line through (log10 2, 0.2 - 0.067θ) and (log10
                    // Ac, -0.8), where 0.301 is log10 2. At 2 sq ft the result is 0.2 - 0.067θ,
                    // and at Ac it is -0.8, so both plateaus join without a step.
                    float term2 = ((float)Math.Log10(Ac)) * ((0.067f * roofPitchDegrees) - 1f);
                    // term3 and term5 are both 0.301 - log10(Ac). This is zero only when Ac is 2
                    // sq ft, which needs a pitch of 55.6 degrees, outside this 27-45 degree band.
                    float term3 = 0.301f - (float)Math.Log10(Ac);
                    float term4 = 1f - 0.067f * roofPitchDegrees;
                    float term5 = term3;
                    // Worked example at 30 degrees, where Ac = 130 and log10 Ac = 2.114. At 2 sq
                    // ft this gives -0.8 + 1.0 - 2.01 = -1.81, which matches the plateau 0.2 -
                    // 2.01.
                    minFactor = term1 + (term2 / term3) + (term4 / term5) * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Ac)
                {
                    minFactor = -0.8f;
                }
            }
            else if (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R)
            {
                if (effectiveArea <= Fivesqft)
                {
                    minFactor = 1f - 0.082f * roofPitchDegrees;
                }
                else if (effectiveArea > Fivesqft && effectiveArea <= Hundredsqft)
                {
                    // This is a straight line in log10 area whose slope and intercept both vary
                    // with pitch. At 5 sq ft it gives 1.0 - 0.082θ, and at 100 sq ft it gives -1.
                    // At 30 degrees the curve runs from -1.46 to -1.0.
                    float constant = 2.0746f;
                    constant -= 0.1261f * roofPitchDegrees;
                    constant += (0.063f * roofPitchDegrees - 1.5373f) * (float)Math.Log10(effectiveArea);

                    minFactor = constant; 
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -1f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                // Ak is a pitch-dependent lower area bound. At 30 degrees it is 9 - 4.05 = 4.95 sq
                // ft, so the first plateau covers a smaller area on steeper roofs.
                float Ak = 9f - 0.135f * roofPitchDegrees;

                if (effectiveArea <= Ak)
                {
                    minFactor = 1.25f - 0.108f * roofPitchDegrees;
                }
                else if (effectiveArea > Ak && effectiveArea <= Fiftysqft)
                {
                    float term1 = 0.1835f * roofPitchDegrees - 3.823f;
                    // term2 is log10(Ak) - 1.699, where 1.699 is log10 50. This places the sloped
                    // segment between Ak and 50 sq ft. The value is negative across this band, so
                    // the division cannot hit zero.
                    float term2 = (float)Math.Log10(9f - 0.135f * roofPitchDegrees) - 1.699f;
                    float term3 = 1;
                    float term4 = 2.25f - 0.108f * roofPitchDegrees;
                    float term5 = term2;
                    // The terms are chosen so the result equals 1.25 - 0.108θ at Ak and -1 at 50
                    // sq ft, since term1 is -1.699 times term4. At 30 degrees the curve runs from
                    // -1.99 at 4.95 sq ft to -1.0 at 50 sq ft.
                    minFactor = (term1 / term2) - term3 + (term4 / term5) * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fiftysqft)
                {
                    minFactor = -1f;
                }
            }

            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is > 27 degrees and <= 45 degrees, hip roof type and overhang is present
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForHipTwentySevenToFortyFiveDegreesWithOverhang(float effectiveArea)
        {
            float minFactor = 0.0f;
            // The pitch is converted to degrees for the same reason as in the no-overhang case.
            float roofPitchDegrees = Tolerance.RadiansToDegrees(Pitch);

            if (ZoneType == ZoneType.One && ZoneSubType == ZoneSubType.E)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -1.4175f - (0.02f * roofPitchDegrees);
                }
                else if (effectiveArea > Tensqft && effectiveArea <= TwoHundredsqft)
                {
                    // This is the no-overhang line shifted down by 0.8. At 30 degrees it runs from
                    // -2.0175 at 10 sq ft to -1.3 at 200 sq ft.
                    minFactor = (-1.8191f - (0.025f * roofPitchDegrees)) + (0.4016f + (0.005f * roofPitchDegrees))
                            * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > TwoHundredsqft)
                {
                    minFactor = -0.895f - (0.0135f * roofPitchDegrees);
                }
            }
            else if (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.E)
            {
                float Ac = 280f - 5f * roofPitchDegrees;

                if (effectiveArea <= Twosqft)
                {
                    minFactor = -0.6f - 0.067f * roofPitchDegrees;
                }
                else if (effectiveArea > Twosqft && effectiveArea <= Ac)
                {
                    // This is the same curve as the no-overhang case, shifted down by 0.8. It runs
                    // from -0.6 - 0.067θ at 2 sq ft to -1.6 at Ac.
                    float term1 = -1.6f;
                    float term2 = ((float)Math.Log10(Ac)) * ((0.067f * roofPitchDegrees) - 1f);
                    float term3 = 0.301f - (float)Math.Log10(Ac);
                    float term4 = 1f - 0.067f * roofPitchDegrees;
                    float term5 = term3;
                    minFactor = term1 + (term2 / term3) + (term4 / term5) * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Ac)
                {
                    minFactor = -1.6f;
                }
            }
            else if (ZoneType == ZoneType.Two && ZoneSubType == ZoneSubType.R)
            {
                if (effectiveArea <= Fivesqft)
                {
                    minFactor = 0.2f - 0.082f * roofPitchDegrees;
                }
                else if (effectiveArea > Fivesqft && effectiveArea <= Hundredsqft)
                {
                    // This is the same slope as the no-overhang case with the intercept lowered by
                    // 0.8. It gives 0.2 - 0.082θ at 5 sq ft and -1.8 at 100 sq ft.
                    float constant = 1.2745f;
                    constant -= 0.1261f * roofPitchDegrees;
                    constant += (0.063f * roofPitchDegrees - 1.5373f) * (float)Math.Log10(effectiveArea);

                    minFactor = constant;
                }
                else if (effectiveArea > Hundredsqft)
                {
                    minFactor = -1.8f;
                }
            }
            else if (ZoneType == ZoneType.Three && ZoneSubType == ZoneSubType.E)
            {
                float Ak = 9f - 0.135f * roofPitchDegrees;

                if (effectiveArea <= Ak)
                {
                    minFactor = 0.45f - 0.108f * roofPitchDegrees;
                }
                else if (effectiveArea > Ak && effectiveArea <= Fiftysqft)
                {
                    float term1 = 0.1835f * roofPitchDegrees - 3.823f;
                    // These are the same terms as the no-overhang case. Only the offset changes to
                    // 1.8, so the curve runs from 0.45 - 0.108θ at Ak to -1.8 at 50 sq ft.
                    float term2 = (float)Math.Log10(9f - 0.135f * roofPitchDegrees) - 1.699f;
                    float term3 = 1.8f;
                    float term4 = 2.25f - 0.108f * roofPitchDegrees;
                    float term5 = term2;
                    minFactor = (term1 / term2) - term3 + (term4 / term5) * (float)Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fiftysqft)
                {
                    minFactor = -1.8f;
                }
            }
            return minFactor;
        }

        /// <summary>
        /// Calculates the minimum scaling factor for members in ASCE 7-16 when the roof slope
        /// is greater than 45 degrees.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForFortyFiveDegreesOrGreater(float effectiveArea)
        {
            float minFactor = 0.0f;
            // Sub-type is ignored above 45 degrees, and zones two and three share one curve.
            if (ZoneType == ZoneType.One)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -1.1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // This runs from -1.1 at 10 sq ft to -0.8 at 500 sq ft.
                    minFactor = -1.2766f + (0.1766f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    minFactor = -0.8f;
                }
            }
            else if (ZoneType == ZoneType.Two || ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Tensqft)
                {
                    minFactor = -1.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // This runs from -1.4 at 10 sq ft to -0.8 at 500 sq ft.
                    minFactor = -1.7532f + (0.3532f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    minFactor = -0.8f;
                }
            }
            
            return minFactor;
        }

        /// <summary>
        /// Calculates the ,minimum scaling for members in ASCE 7-16 when the roof slope
        /// is greater than 45 degrees and mean roof height is greater than 60 feet.
        /// </summary>
        /// <param name="effectiveArea">Effecltive area of the element / member.</param>
        private float GetMinFactorForFortyFiveDegreesOrGreaterAndHtGT60(float effectiveArea)
        {
            float minFactor = 0.0f;
            if (ZoneType == ZoneType.One)
            {
                if (effectiveArea <= Twentysqft)
                {
                    minFactor = -0.9f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Fivehundredsqft)
                {
                    // This runs from -0.9 at 20 sq ft to -0.7 at 500 sq ft.
                    minFactor = -1.0861f + (0.1431f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    minFactor = -0.7f;
                }
            }
            else if (ZoneType == ZoneType.Two || ZoneType == ZoneType.Three)
            {
                if (effectiveArea <= Twentysqft)
                {
                    minFactor = -1.8f;
                }
                else if (effectiveArea > Twentysqft && effectiveArea <= Fivehundredsqft)
                {
                    // This runs from -1.8 at 20 sq ft to -1.0 at 500 sq ft.
                    minFactor = -2.5445f + (0.5723f * (float)Math.Log10(effectiveArea));
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    minFactor = -1.0f;
                }
            }

            return minFactor;
        }

        #endregion

    }
}
