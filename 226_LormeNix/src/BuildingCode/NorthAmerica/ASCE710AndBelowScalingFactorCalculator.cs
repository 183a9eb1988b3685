/*
 * Returns the upper (positive) and lower (negative) scaling factors for one roof wind zone under
 * ASCE 7-10 and earlier, as a piecewise function of roof pitch and effective area. CalcMaxFactor
 * and CalcMinFactor first convert the area through the base class, then pass it to one private
 * helper per ZoneType. Each helper reads Pitch, and for the minimum also IsOverhangPresent, from
 * the base class. It picks a pitch band, then an area band bounded by Tensqft, Hundredsqft or
 * Fivehundredsqft: flat values at both ends, joined by a curve linear in log10 of the area.
 */
using LormeNix.Engineering.BuildingCode;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Calculates the scaling factors for ASCE 7-10 and earlier loading standards.
    /// </summary>
    public class ASCE710AndBelowScalingFactorCalculator : ASCEScalingFactorCalculator
    {
        #region constructor

        /// <summary>
        /// Passes every setting straight to the base class; the pitch, zone, overhang flag and area
        /// conversion used below all come from there, and this class adds no state of its own, so
        /// nothing depends on the order of calls.
        /// </summary>
        public ASCE710AndBelowScalingFactorCalculator(LoadingStandardType loadingStandard, ZoneType zoneType, ZoneSubType zoneSubType, float pitch, bool isOverhangPresent, WindZoneRoofType roofType, float meanRoofHeight, float valueOfB)
              : base(loadingStandard, zoneType, zoneSubType, pitch, isOverhangPresent, roofType, meanRoofHeight, valueOfB)
        {
        }
        #endregion

        #region Public methods
        
        /// <summary>
        /// Calculates the max scaling factor based on the zone type and effective area.
        /// </summary>
        public override float CalcMaxFactor(float effectiveArea)
        {
            // convert effective area in ft square
            effectiveArea = ConvertEffectiveAreaToSquareFeet(effectiveArea);


            // Stays 0 when ZoneType is none of One, Two or Three, so an unhandled zone yields a
            // factor of 0 rather than an error.
            float factor = 0.0f;

            if (ZoneType == ZoneType.One)
            {
                factor = GetMaxFactorForZoneType1(effectiveArea);
            }
            else if (ZoneType == ZoneType.Two)
            {
                factor = GetMaxFactorForZoneType2(effectiveArea);
            }

            else if (ZoneType == ZoneType.Three)
            {
                factor = GetMaxFactorForZoneType3(effectiveArea);
            }

          
            return factor;

        }
        /// <summary>
        /// Calculates max scaling factor for zone type1
        /// </summary>
        private float GetMaxFactorForZoneType1(float effectiveArea)
        {

            // Keeps 0 if no branch matches, which is what happens for a NaN pitch or a NaN area,
            // because every comparison with NaN is false.
            float length = 0.0f;
            // Pitch bands are closed at the top: a pitch exactly equal to SevenDegrees uses this
            // band and not the next, and the same holds for TwentySevenDegrees and
            // FortyFiveDegrees.
            if (Pitch <= SevenDegrees)
            {
                // Area bands likewise give each boundary to the lower band: at or below Tensqft is
                // flat, up to and including Hundredsqft follows the log curve, and anything above
                // is flat again.
                if (effectiveArea <= Tensqft)
                {
                    length = 0.3f;
                }

                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // The log curve meets the flat values on either side: at an area of 10 it
                    // gives 0.4 − 0.1 × 1 = 0.3, and at 100 it gives 0.4 − 0.1 × 2 = 0.2.
                    length = 0.4f - 0.1f * (float)System.Math.Log10(effectiveArea);
                }

                else if (effectiveArea > Hundredsqft)
                {
                    length = 0.2f;
                }
            }

            else if (Pitch > SevenDegrees && Pitch <= TwentySevenDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 0.5f;
                }

                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // At an area of 10 this gives 0.7 − 0.2 = 0.5, and at 100 it gives 0.7 − 0.4 =
                    // 0.3, the two flat values of this pitch band.
                    length = 0.7f - 0.2f * (float)System.Math.Log10(effectiveArea);
                }

                else if (effectiveArea > Hundredsqft)
                {
                    length = 0.3f;
                }
            }

            else if (Pitch > TwentySevenDegrees && Pitch <= FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 0.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // Gives 1 − 0.1 = 0.9 at an area of 10 and 1 − 0.2 = 0.8 at 100.
                    length = 1f - 0.1f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    length = 0.8f;
                }
            }
            else if (Pitch > FortyFiveDegrees)
            {
                // Above FortyFiveDegrees the sloped part runs up to Fivehundredsqft instead of
                // Hundredsqft.
                if (effectiveArea <= Tensqft)
                {
                    length = 1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At an area of 10 this is 1.1766 − 0.1766 = 1.0. At 500, log10 is about
                    // 2.699, so 0.1766 × 2.699 ≈ 0.4766 and 1.1766 − 0.4766 = 0.7, meeting both
                    // flat values.
                    length = 1.1766f - 0.1766f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    // Beyond Fivehundredsqft the value stays at 0.7 however large the area grows.
                    length = 0.7f;
                }
            }
            return length;
        }

        /// <summary>
        /// Calculates max scaling factor for zone type2
        /// </summary>
        private float GetMaxFactorForZoneType2(float effectiveArea)
        {
            // Uses exactly the same pitch bands, area bands and values as
            // GetMaxFactorForZoneType1, so zones One and Two produce the same maximum for the same
            // pitch and area.
            float length = 0.0f;
            if (Pitch <= SevenDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 0.3f;
                }

                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    length = 0.4f - 0.1f * (float)System.Math.Log10(effectiveArea);
                }

                else if (effectiveArea > Hundredsqft)
                {
                    length = 0.2f;
                }
            }

            else if (Pitch > SevenDegrees && Pitch <= TwentySevenDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 0.5f;
                }

                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    length = 0.7f - 0.2f * (float)System.Math.Log10(effectiveArea);
                }

                else if (effectiveArea > Hundredsqft)
                {
                    length = 0.3f;
                }
            }

            else if (Pitch > TwentySevenDegrees && Pitch <= FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 0.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    length = 1f - 0.1f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    length = 0.8f;
                }
            }
            else if (Pitch > FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    length = 1.1766f - 0.1766f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    length = 0.7f;
                }
            }
            return length;
        }

        /// <summary>
        /// Calculates max scaling factor for zone type3
        /// </summary>

        private float GetMaxFactorForZoneType3(float effectiveArea)
        {
            // Also identical to GetMaxFactorForZoneType1, so the maximum does not depend on which
            // of the three handled zones is chosen.
            float length = 0.0f;
            if (Pitch <= SevenDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 0.3f;
                }

                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    length = 0.4f - 0.1f * (float)System.Math.Log10(effectiveArea);
                }

                else if (effectiveArea > Hundredsqft)
                {
                    length = 0.2f;
                }
            }

            else if (Pitch > SevenDegrees && Pitch <= TwentySevenDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 0.5f;
                }

                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    length = 0.7f - 0.2f * (float)System.Math.Log10(effectiveArea);
                }

                else if (effectiveArea > Hundredsqft)
                {
                    length = 0.3f;
                }
            }

            else if (Pitch > TwentySevenDegrees && Pitch <= FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 0.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    length = 1f - 0.1f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    length = 0.8f;
                }
            }
            else if (Pitch > FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = 1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    length = 1.1766f - 0.1766f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    length = 0.7f;
                }
            }
            return length;
            
        }
        /// <summary>
        /// Calculates the min scaling for the effective area based on the zone type
        /// </summary>
        public override float CalcMinFactor(float effectiveArea)
        {
            // convert effective area in ft square
            effectiveArea = ConvertEffectiveAreaToSquareFeet(effectiveArea);


            // As with the maximum, a ZoneType other than One, Two or Three leaves this at 0.
            float factor = 0.0f;

            if (ZoneType == ZoneType.One)
            {
                factor = GetMinFactorForZoneType1(effectiveArea);
            }
            else if (ZoneType == ZoneType.Two)
            {
                factor = GetMinFactorForZoneType2(effectiveArea);
            }

            else if (ZoneType == ZoneType.Three)
            {
                factor = GetMinFactorForZoneType3(effectiveArea);
            }

            return factor;
        }
        #endregion

        #region Private method
        /// <summary>
        /// calculates min factor for zone type1
        /// </summary>
        private float GetMinFactorForZoneType1(float effectiveArea)
        {
            // Results here are negative. In this zone only the band up to SevenDegrees looks at
            // IsOverhangPresent; the steeper bands ignore it.
            float length = 0.0f;
            if (Pitch <= SevenDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -1.7f;
                    }
                    else
                    {
                        length = -1f;
                    }
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        // With an overhang this gives −1.8 + 0.1 × 1 = −1.7 at an area of 10 and
                        // −1.8 + 0.2 = −1.6 at 100.
                        length = -1.8f + 0.1f * (float)System.Math.Log10(effectiveArea);
                    }
                    else
                    {
                        // Without an overhang it gives −1.0 at an area of 10 and −0.9 at 100,
                        // matching the flat values on either side.
                        length = -1.1f + 0.1f * (float)System.Math.Log10(effectiveArea);
                    }
                }
                else if (effectiveArea > Hundredsqft)
                {
                    // Above Hundredsqft the overhang case keeps sloping up to Fivehundredsqft,
                    // while the case without an overhang is already flat.
                    if (IsOverhangPresent)
                    {
                        if (effectiveArea <= Fivehundredsqft)
                        {
                            // Continues from the previous band. At 100: 0.7153 × 2 = 1.4306 and
                            // −3.0307 + 1.4306 ≈ −1.6. At 500: 0.7153 × 2.699 ≈ 1.9306, giving
                            // about −1.1, the flat value beyond.
                            length = -3.0307f + 0.7153f * (float)System.Math.Log10(effectiveArea);
                        }
                        else
                        {
                            length = -1.1f;
                        }
                    }
                    else
                    {
                        length = -0.9f;
                    }
                }
            }
            else if (Pitch > SevenDegrees && Pitch <= TwentySevenDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = -0.9f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // Gives −1 + 0.1 = −0.9 at an area of 10 and −1 + 0.2 = −0.8 at 100.
                    length = -1f + 0.1f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    length = -0.8f;
                }
            }
            else if (Pitch > TwentySevenDegrees && Pitch <= FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = -1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // Gives −1.2 + 0.2 = −1.0 at an area of 10 and −1.2 + 0.4 = −0.8 at 100.
                    length = -1.2f + 0.2f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    length = -0.8f;
                }
            }
            else if (Pitch > FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = -1.1f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At an area of 10 this is −1.2766 + 0.1766 = −1.1. At 500 it is −1.2766 +
                    // 0.4766 ≈ −0.8.
                    length = -1.2766f + 0.1766f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    length = -0.8f;
                }
            }
            return length;
        }
        /// <summary>
        /// calculates min factor for zone type2
        /// </summary>
        private float GetMinFactorForZoneType2(float effectiveArea)
        {
            float length = 0.0f;
            // In this zone the overhang flag matters in every pitch band up to FortyFiveDegrees;
            // above that only the area counts.
            if (Pitch <= SevenDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    if (IsOverhangPresent)
                    {
                        // With an overhang this band follows the same path as zone 1: −1.7, then
                        // the log curve, then the second curve levelling off at −1.1.
                        length = -1.7f;
                    }
                    else
                    {
                        length = -1.8f;
                    }
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -1.8f + 0.1f * (float)System.Math.Log10(effectiveArea);
                    }
                    else
                    {
                        // Without an overhang this gives −2.5 + 0.7 = −1.8 at an area of 10 and
                        // −2.5 + 1.4 = −1.1 at 100.
                        length = -2.5f + 0.7f * (float)System.Math.Log10(effectiveArea);
                    }
                }
                else if (effectiveArea > Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        if (effectiveArea <= Fivehundredsqft)
                        {
                            length = -3.0307f + 0.7153f * (float)System.Math.Log10(effectiveArea);
                        }
                        else
                        {
                            length = -1.1f;
                        }
                    }
                    else
                    {
                        length = -1.1f;
                    }
                }
            }
            else if (Pitch > SevenDegrees && Pitch <= TwentySevenDegrees)
            {
                // The overhang check comes before any area check, so with an overhang this pitch
                // band returns −2.2 for every area, small or large.
                if (IsOverhangPresent)
                {
                    length = -2.2f;
                }
                else if (effectiveArea <= Tensqft)
                {
                    length = -1.7f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    // Gives −2.2 + 0.5 = −1.7 at an area of 10 and −2.2 + 1.0 = −1.2 at 100.
                    length = -2.2f + 0.5f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Hundredsqft)
                {
                    length = -1.2f;
                }

            }
            else if (Pitch > TwentySevenDegrees && Pitch <= FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -2f;
                    }
                    else
                    {
                        length = -1.2f;
                    }
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        // With an overhang this gives −2.0 at an area of 10 and −1.8 at 100. The
                        // branch without one gives −1.2 and −1.0.
                        length = -2.2f + 0.2f * (float)System.Math.Log10(effectiveArea);
                    }
                    else
                    {
                        length = -1.4f + 0.2f * (float)System.Math.Log10(effectiveArea);
                    }
                }
                else if (effectiveArea > Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -1.8f;
                    }
                    else
                    {
                        length = -1f;
                    }
                }
            }
            else if (Pitch > FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = -1.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    // At an area of 10 this is −1.7532 + 0.3532 = −1.4. At 500: 0.3532 × 2.699 ≈
                    // 0.9533, giving about −0.8.
                    length = -1.7532f + 0.3532f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    length = -0.8f;
                }
            }
            return length;
        }
        /// <summary>
        /// calculates min factor for zone type3
        /// </summary>
        private float GetMinFactorForZoneType3(float effectiveArea)
        {
            float length = 0.0f;
            if (Pitch <= SevenDegrees)
            {
                // At or below Tensqft in the flattest band the value is −2.8 whether or not there
                // is an overhang.
                if (effectiveArea <= Tensqft)
                {
                    length = -2.8f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        // Both curves start from the shared −2.8 at an area of 10. With an
                        // overhang, −4.8 + 4 = −0.8 at 100; without one (next branch), −4.5 + 3.4
                        // = −1.1 at 100.
                        length = -4.8f + 2f * (float)System.Math.Log10(effectiveArea);
                    }
                    else
                    {
                        length = -4.5f + 1.7f * (float)System.Math.Log10(effectiveArea);
                    }
                }
                else if (effectiveArea > Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -0.8f;
                    }
                    else
                    {
                        length = -1.1f;
                    }
                }
            }
            else if (Pitch > SevenDegrees && Pitch <= TwentySevenDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -3.7f;
                    }
                    else
                    {
                        length = -2.6f;
                    }
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        // With an overhang this gives −4.9 + 1.2 = −3.7 at an area of 10 and −2.5
                        // at 100. Without one, −3.2 + 0.6 gives −2.6 and −2.0.
                        length = -4.9f + 1.2f * (float)System.Math.Log10(effectiveArea);
                    }
                    else
                    {
                        length = -3.2f + 0.6f * (float)System.Math.Log10(effectiveArea);
                    }
                }
                else if (effectiveArea > Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -2.5f;
                    }
                    else
                    {
                        length = -2f;
                    }
                }

            }
            else if (Pitch > TwentySevenDegrees && Pitch <= FortyFiveDegrees)
            {
                // From this pitch band up, zone 3 uses the same values and curves as
                // GetMinFactorForZoneType2.
                if (effectiveArea <= Tensqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -2f;
                    }
                    else
                    {
                        length = -1.2f;
                    }
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -2.2f + 0.2f * (float)System.Math.Log10(effectiveArea);
                    }
                    else
                    {
                        length = -1.4f + 0.2f * (float)System.Math.Log10(effectiveArea);
                    }
                }
                else if (effectiveArea > Hundredsqft)
                {
                    if (IsOverhangPresent)
                    {
                        length = -1.8f;
                    }
                    else
                    {
                        length = -1f;
                    }
                }
            }
            else if (Pitch > FortyFiveDegrees)
            {
                if (effectiveArea <= Tensqft)
                {
                    length = -1.4f;
                }
                else if (effectiveArea > Tensqft && effectiveArea <= Fivehundredsqft)
                {
                    length = -1.7532f + 0.3532f * (float)System.Math.Log10(effectiveArea);
                }
                else if (effectiveArea > Fivehundredsqft)
                {
                    length = -0.8f;
                }
            }
            return length;
        }
        #endregion
    }
}
