/*
 * Provides the base type and helpers for top-chord bearing reaction limits.
 * GetDefaultTopChordReactionLimits picks a shared limit implementation for a building code, and
 * that implementation answers GetTCBearingLimit queries. The static helpers turn measured inputs
 * into table keys: wall angle, top chord size and trim end material. They also turn keys back into
 * internal-unit values for angle, web count and gap. ApplyLinearInterpolation blends two tabulated
 * values for a gap lying between two table gaps. Degree and inch thresholds pass through UnitsAPI,
 * so callers supply internal units.
 */
using LormeNix.BuildingCode.NorthAmerica.NAEngineeringInterfaces;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Foundation.Utilities;
using LormeNix.Foundation.Units;
using System;
using LormeNix.Geometry.Utilities;
using LormeNix.Geometry.Objects;
using System.Windows.Forms;

namespace LormeNix.BuildingCode.NorthAmerica
{
    /// <summary>
    /// Derived classes must implement GetTCBearingLimit; the mapping and interpolation helpers are
    /// static and need no instance.
    /// </summary>
    [Serializable]
    public abstract class TopChordReacLimit : ITopChordReacLimit
    {
        #region Interface Methods

        public abstract ITopChordReacLimitQueryResult GetTCBearingLimit(ITopChordReacLimitQueryData queryData);
        #endregion

        #region Method to get interface object
        /// <summary>
        /// Each case returns a shared Instance rather than a new object. Unlisted codes fall back
        /// to the ASCE710 instance. The UBC, SEAOC and CBC group and TPIC_2014 reach the same
        /// TPIC2014 instance through separate labels.
        /// </summary>
        public static ITopChordReacLimit GetDefaultTopChordReactionLimits(LormeNix.Engineering.BuildingCode.BuildingCodeType buildingCodeType)
        {
            switch(buildingCodeType)
            {
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.ASCE7_98:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.ASCE7_2002:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.ASCE7_05:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.SBC_2001:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.SBC_2007:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.ASCE7_10:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.SBC_2010:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.SBC_2013:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.NBCC2005:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.NBCC2010:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.NBCC2015:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.MBC_2014_RES:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.MBC_2014_COM:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.MBC_2015_RES:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.MBC_2015_COM:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.IBC2006:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.IBC2009:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.IRC2012:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.IRC2015:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.IBC2012:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.IBC2015:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.AWC_SDPWS_2015:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.ASCE7_16:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.IBC2012_FBC2017:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.DADE_2017:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.IBC2018:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.CONNSBC_2018:
                    return TopChordBearingReactionLimitsASCE710.Instance;
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.ASCE7_22:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.NDS_2005:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.NDS_2015:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.NCSEA_2022:
                    return TopChordBearingReactionLimitsASCE722.Instance;
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.UBC_1997:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.SEAOC_1999:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.SEAOC_2008:
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.CBC_2016:
                    return TopChordBearingReactionLimitsTPIC2014.Instance;
                case LormeNix.Engineering.BuildingCode.BuildingCodeType.TPIC_2014:
                    return TopChordBearingReactionLimitsTPIC2014.Instance;
                default:
                    return TopChordBearingReactionLimitsASCE710.Instance;
            }
        }
        #endregion

        #region Method to interpolate the values based on the Gap
        // this local function computes the Linear Interpolation value for the gap and given design data. 
        // Ex: bearWidth = 2 inch, gap 2 inch. query value = 2.36818 (web directly framed on the truss)
        //              gap = 5 inch, query value = 2.85937
        //              So, between 0 and 5, for a gap of 2 inch
        //              Lerp: minValue = 2.36818, maxValue = 2.85937, minGap = 0, maxGap = 5, value = 2
        public static float ApplyLinearInterpolation(float minGapValue, float maxGapValue, float minGap, float maxGap, float gap )
        {
            // Gaps outside [minGap, maxGap] are clamped to the nearer end value rather than
            // extrapolated.
            if (gap < minGap)
            {
                return minGapValue;
            }
            else if (gap > maxGap)
            {
                return maxGapValue;
            }
            else if (Math.Abs(maxGap - minGap) < 0.01f)
            {
                // A range under 0.01 wide would make the division below unstable, so the end value
                // is returned directly. The same 0.01, in the caller's units, snaps gaps close to
                // either end.
                return maxGapValue;
            }
            else if(Math.Abs(gap - minGap) < 0.01f)
            {
                return minGapValue;
            }
            else if(Math.Abs(gap - maxGap) < 0.01f)
            {
                return maxGapValue;
            }

            // Worked example: values 2.36818 and 2.85937 over gaps 0 to 5 with gap 2. The
            // proportion is 0.4 and the difference is 0.49119, giving about 2.56466.
            float interpolationProportion = (gap - minGap) / (maxGap - minGap);
            float difference = maxGapValue - minGapValue;
            return (minGapValue + (interpolationProportion * difference));
        }

        /// <summary>
        /// Buckets an acute angle into three keys. An angle near 90 within Tolerance.Angle maps to
        /// ANGLE_90. From the lowered 45 threshold up to just below 90 is ANGLE_45, and from 0 up
        /// to that threshold is ANGLE_0. So 60 degrees gives ANGLE_45 and 30 degrees gives ANGLE_0.
        /// Negative angles, and angles beyond 90 by more than the tolerance, also give ANGLE_90.
        /// </summary>
        public static WallAngle GetWallAngleEnum (float bearingWallAngleAcuteAngleToTruss)
        {
            float ninety = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(90.0f, AngleMeasurementUnit.Degree);
            // The 45-degree boundary is lowered by Tolerance.Angle so that an angle computed
            // slightly under 45 still maps to ANGLE_45.
            float fortyFivePlusTolerance = UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(45f, AngleMeasurementUnit.Degree) - Tolerance.Angle; 

            if (Tolerance.IsNearEqual(bearingWallAngleAcuteAngleToTruss, ninety, Tolerance.Angle))
            {
                return WallAngle.ANGLE_90;
            }
            else if (bearingWallAngleAcuteAngleToTruss >= fortyFivePlusTolerance && bearingWallAngleAcuteAngleToTruss < ninety - Tolerance.Angle)
            {
                return WallAngle.ANGLE_45;
            }
            else if (bearingWallAngleAcuteAngleToTruss >= 0 && bearingWallAngleAcuteAngleToTruss < fortyFivePlusTolerance)
            {
                return WallAngle.ANGLE_0;
            }
            else // default to left large value
            {
                return WallAngle.ANGLE_90;
            }
        }

        public static TopChordSize GetTopChordSizeEnum(float topChordSize)
        {
            // Both cutoffs are lowered by half of Tolerance.SixteenthInch so a chord measured just
            // under 3.5 or 2.5 inches still falls in the larger class. At or above the 3.5 cutoff
            // is FourByTwo, between the cutoffs is ThreeByTwo, and below the 2.5 cutoff is
            // Unknown.
            float sixSteennthInchTolerance = Tolerance.SixteenthInch / 2;
            if (topChordSize >=
                (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(3.5f, LengthMeasurementUnit.Inch) - sixSteennthInchTolerance))
            {
                return TopChordSize.FourByTwo;
            }
            else if (topChordSize >=
                (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(2.5f, LengthMeasurementUnit.Inch) - sixSteennthInchTolerance)
                && topChordSize <
                (UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(3.5f, LengthMeasurementUnit.Inch) - sixSteennthInchTolerance))
            {
                return TopChordSize.ThreeByTwo;
            }
            else
            {
                return TopChordSize.Unknown;
            }
        }

        public static float MapWallAngleEnumToValue(WallAngle wallAngle)
        {
            // Returns each bucket's nominal angle in internal units. Unknown values become 90
            // degrees, matching the default branch of GetWallAngleEnum.
            switch (wallAngle)
            {
                case WallAngle.ANGLE_0:
                    return 0.0f;
                case WallAngle.ANGLE_45:
                    return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(45.00f, AngleMeasurementUnit.Degree);
                case WallAngle.ANGLE_90:
                    return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(90.0f, AngleMeasurementUnit.Degree);
                default:
                    return UnitsAPI.ConvertToInternal<AngleMeasurementUnit, float>(90.0f, AngleMeasurementUnit.Degree);
            }
        }

        public static int MapNoOfTCDiagEnumToValue(NoOfDiagonalWebs numberOfWebs)
        {
            // MoreThanOne is represented by 2, the smallest count it covers. Any other value,
            // unknown ones included, gives 0.
            switch (numberOfWebs)
            {
                case NoOfDiagonalWebs.One:
                    return 1;
                case NoOfDiagonalWebs.MoreThanOne:
                    return 2;
                default:
                    return 0;
            }
        }

       /// <summary>
       /// Comparisons are exact, case-sensitive and tried in order, and sMaterialType must be
       /// non-null. The first test also accepts names longer than 15 characters that start with
       /// "I_" and have '6' at index 14. In 'I_TRIMFIT_BLK16_2INCHCONTCP', for example, index 14 is
       /// the 6 of BLK16. Because this test runs first, such a name maps to TRIMFIT_I_Block_16
       /// before any later exact name is compared. "I_ROMARO_BLK16" (14 characters) and
       /// "I_JOIST_BLK16_5" (15) are too short for it. Unrecognised names fall back to
       /// MITEKTRIMMABLE_TYPE, the same result as "ADVANTECH_TRIMABLE".
       /// </summary>
       public static TrimEndTypeDup MapTrimEndMaterialTypeStringToEnum(string sMaterialType)
        {
            // sMaterial type will be 'I_TRIMFIT_BLK16_2INCHCONTCP' here. Look for type
            // for this only get first character and 15th character of the stringu
            if (sMaterialType.Equals("I_TRIMFIT_BLK16") ||
               (sMaterialType.Length > 15 && sMaterialType[0] == 'I' && sMaterialType[1] == '_' && sMaterialType[14] == '6'))
            {
                return TrimEndTypeDup.TRIMFIT_I_Block_16;
            }
            // Lormenix trimmable material
            else if (sMaterialType.Equals("ADVANTECH_TRIMABLE"))
            {
                return TrimEndTypeDup.MITEKTRIMMABLE_TYPE;
            }
            // 3/4 OSB Trimmable materials
            else if (sMaterialType.Equals("OSB_TRIMABLE"))
            {
                return TrimEndTypeDup.KENTTRIMMABLE_TYPE;
            }
            else if (sMaterialType.Equals("I_ROMARO_BLK16"))
            {
                return TrimEndTypeDup.ROMARO_ROMBLOCK_16;
            }
            else if (sMaterialType.Equals("I_JOIST_BLK16_5"))
            {
                return TrimEndTypeDup.I_JOIST_16_5;
            }
            else if (sMaterialType.Equals("I_JOIST_BLK18"))
            {
                return TrimEndTypeDup.I_JOIST_18;
            }
            else if (sMaterialType.Equals("I_JOIST_BLK30"))
            {
                return TrimEndTypeDup.I_Joist_30;
            }
            else if (sMaterialType.Equals("000244"))
            {
                return TrimEndTypeDup.SOLID_2X12;
            }
            else if (sMaterialType.Equals("000236"))
            {
                return TrimEndTypeDup.SOLID_2X10;
            }
            else if (sMaterialType.Equals("000228"))
            {
                return TrimEndTypeDup.SOLID_2X8;
            }
            else if (sMaterialType.Equals("000220"))
            {
                return TrimEndTypeDup.SOLID_2X6;
            }
            else if (sMaterialType.Equals("000244VW"))
            {
                return TrimEndTypeDup.SOLID_2X12_WITH_VERTICAL_WEB;
            }
            else if (sMaterialType.Equals("000236VW"))
            {
                return TrimEndTypeDup.SOLID_2X10_WITH_VERTICAL_WEB;
            }
            else
                return TrimEndTypeDup.MITEKTRIMMABLE_TYPE;
        }
        #endregion
        //This function is added to Map the Gap values
        public static float MapGapEnumToValue(TopChordGap topChordGap)
        {
            // Returns each named gap in internal length units. Any other value maps to 999.9
            // inches, larger than every named gap.
            switch (topChordGap)
            {
                case TopChordGap.ZeroInch:
                    return 0.0f;
                case TopChordGap.HalfInch:
                    return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(0.5f, LengthMeasurementUnit.Inch);
                case TopChordGap.OneAndAHalf:
                    return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(1.5f, LengthMeasurementUnit.Inch);
                case TopChordGap.TwoAndAHalf:
                    return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(2.5f, LengthMeasurementUnit.Inch);
                case TopChordGap.ThreeAndAHalf:
                    return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(3.5f, LengthMeasurementUnit.Inch);
                default:
                    return UnitsAPI.ConvertToInternal<LengthMeasurementUnit, float>(999.9f, LengthMeasurementUnit.Inch);
            }
        }
    }
}
