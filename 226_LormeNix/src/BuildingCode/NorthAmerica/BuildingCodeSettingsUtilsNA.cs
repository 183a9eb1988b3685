/*
 * Static helpers for North American building-code settings. They sort building-code enum values
 * into families and TPI generations, list the design codes each building code allows, return
 * deflection-limit tables, find bracketing indexes in lists, and keep an enum value within a
 * permitted list. UpdateSettingAccordingToWindDesignMethod is the one sequence with a required
 * order. It stores the new wind method, then calls the exposure update and clamps the enclosure
 * classification. Only then does it recompute GCpi, I0/I100/Ci and the Alfa/Zg/D0 values, because
 * each of those lookups reads the properties just written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LormeNix.Defaults;
using LormeNix.Engineering.BuildingCode;
using LormeNix.Engineering.BuildingCode.ASCE;
using LormeNix.Engineering.BuildingCode.CSAO86_5;
using LormeNix.Engineering.BuildingCode.EurocodeWindLoad;
using LormeNix.Engineering.BuildingCode.IBC;
using LormeNix.Foundation.Units;
using static LormeNix.Engineering.BuildingCode.DesignCodeUtilsIBC;
using static LormeNix.Defaults.DefaultConstants;

namespace LormeNix.BuildingCode.NorthAmerica
{
    public partial class BuildingCodeSettingsUtilsNA
    {
        /// <summary>
        /// Matches slot 8 in the arrays from GetMininumRelativeDeflectionLimit, the slot
        /// GetMinimumAbsoluteDeflectionLimit treats specially; keep the two in step if the slot
        /// order changes.
        /// </summary>
        public static readonly int HorizontalDeflectionIndex = 8;
        #region ConvertToEnumList
        /// <summary>
        /// Replaces the contents of target with the boxed source values. For a struct T that is not
        /// an enum, "as Enum" gives null entries rather than throwing.
        /// </summary>
        public static void ConvertToEnumList<T>(List<Enum> target, T[] source)
          where T : struct
        {
            // Clearing happens before the conversion here, so if source is null, Array.ConvertAll
            // throws and target is left empty.
            target.Clear();
            target.AddRange(Array.ConvertAll(source, value => value as Enum));
        }

        /// <summary>
        /// Same as the array overload, except each element is first unwrapped through its Value
        /// property.
        /// </summary>
        public static void ConvertToEnumList<T>(List<Enum> target, LoadingItem<T>[] source)
            where T : struct
        {
            // Here the conversion runs before Clear, so a null source or element throws while
            // target still holds its old contents.
            Enum[] convertedSource = Array.ConvertAll(source, value => value.Value as Enum);
            target.Clear();
            target.AddRange(convertedSource);
        }
        #endregion

        /// <summary>
        /// The order of steps matters: every lookup below takes the wind method from
        /// bcs.ASCEProperties, so the new method has to be stored first.
        /// </summary>
        public static void UpdateSettingAccordingToWindDesignMethod(BuildingCodePropertiesNA bcs, WindLoadingStandardType newWindDesignMethod)
        {
            bcs.ASCEProperties.WindLoadingStandardType = newWindDesignMethod;
            LoadingUtilsNA.UpdateWindExposureCategoryToValidValue(bcs);

            // The enclosure classifications allowed for the new method. With defaultToFirst false,
            // a current value that is not in the list is replaced by the last entry. An empty list
            // keeps the current value.
            LoadingItem<LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification>[] enclosureClassifications = LoadingIniUtilsNA.GetAvailableEnclosureClassifications(newWindDesignMethod);
            bcs.ASCEProperties.EnclosureClassification = GetValidValue(enclosureClassifications, bcs.ASCEProperties.EnclosureClassification, false);
            // These run after the enclosure has been clamped, so UpdateGCpiFactors maps an
            // enclosure that is valid for the new method.
            UpdateTornadoSettings(bcs);
            UpdateGCpiFactors(bcs);
            UpdateI0Factors(bcs);
            UpdateZgD0(bcs);

            
        }

        /// <summary>
        /// Acts only when bcs holds IBC properties whose ASCE part is ASCE722Properties. It can
        /// switch tornado loading off but never on, so any other wind method leaves the flag as it
        /// was.
        /// </summary>
        private static void UpdateTornadoSettings(BuildingCodePropertiesNA bcs)
        {
            if (bcs is BuildingCodePropertiesIBC bcs_IBC)
            {
                if (bcs_IBC.ASCEProperties is ASCE722Properties asce_properties)
                {
                    // The method is compared as a raw integer because -1 is not checked through a
                    // named enum member.
                    if ((int) bcs_IBC.ASCEProperties.WindLoadingStandardType == -1)
                    {
                        asce_properties.IsTornadoLoadingEnabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Converts the ASCE enclosure enum to the Defaults enclosure enum by matching names, then
        /// looks up both internal-pressure coefficients for the current wind method.
        /// </summary>
        public static void UpdateGCpiFactors(BuildingCodePropertiesNA bcs)
        {
            // Any enclosure value not handled in the switch below keeps this Enclosed default
            // instead of failing.
            LormeNix.Defaults.EnclosureClassification enclosureType = LormeNix.Defaults.EnclosureClassification.Enclosed;

            switch (bcs.ASCEProperties.EnclosureClassification)
            {
                case LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.Enclosed:
                    enclosureType = LormeNix.Defaults.EnclosureClassification.Enclosed;
                    break;
                case LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.Open:
                    enclosureType = LormeNix.Defaults.EnclosureClassification.Open;
                    break;
                case LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.PartiallyEnclosed:
                    enclosureType = LormeNix.Defaults.EnclosureClassification.PartiallyEnclosed;
                    break;
                case LormeNix.Engineering.BuildingCode.ASCE.EnclosureClassification.PartiallyOpen:
                    enclosureType = LormeNix.Defaults.EnclosureClassification.PartiallyOpen;
                    break;
            }
            // Both coefficients come from the same lookup. The call with the extra true argument
            // supplies the value stored as the positive one.
            bcs.LoadingOptions.WindGCpiNegative = LoadingIniUtilsNA.GetGCpiValue(bcs.ASCEProperties.WindLoadingStandardType, enclosureType);
            bcs.LoadingOptions.WindGCpiPositive = LoadingIniUtilsNA.GetGCpiValue(bcs.ASCEProperties.WindLoadingStandardType, enclosureType, true);
        }
        /// <summary>
        /// Fills the Alfa, Zg and D0 triple and its CC counterpart from the exposure category and
        /// wind method. Only Zg and ZgCC are converted from feet to metres. For example, a lookup
        /// result of 900 ft is stored as 274.32 m. Alfa and D0 are stored exactly as returned.
        /// </summary>
        public static void UpdateZgD0(BuildingCodePropertiesNA bcs)
        {            
            bcs.LoadingOptions.Alfa = LoadingIniUtilsNA.GetAlfaValue(bcs.ASCEProperties.ExposureCategoryEng, bcs.ASCEProperties.WindLoadingStandardType);
            bcs.LoadingOptions.Zg = UnitsAPI.Convert(LoadingIniUtilsNA.GetZgValue(bcs.ASCEProperties.ExposureCategoryEng, bcs.ASCEProperties.WindLoadingStandardType), LengthMeasurementUnit.Foot, LengthMeasurementUnit.Meter);
            bcs.LoadingOptions.D0 = LoadingIniUtilsNA.GetD0Value(bcs.ASCEProperties.ExposureCategoryEng, bcs.ASCEProperties.WindLoadingStandardType);

            bcs.LoadingOptions.AlfaCC = LoadingIniUtilsNA.GetAlfaCCValue(bcs.ASCEProperties.ExposureCategoryEng, bcs.ASCEProperties.WindLoadingStandardType);
            bcs.LoadingOptions.ZgCC = UnitsAPI.Convert(LoadingIniUtilsNA.GetZgCCValue(bcs.ASCEProperties.ExposureCategoryEng, bcs.ASCEProperties.WindLoadingStandardType), LengthMeasurementUnit.Foot, LengthMeasurementUnit.Meter);
            bcs.LoadingOptions.D0CC = LoadingIniUtilsNA.GetD0CCValue(bcs.ASCEProperties.ExposureCategoryEng, bcs.ASCEProperties.WindLoadingStandardType);
        }
        /// <summary>
        /// I0 and I100 depend only on the wind method and importance factor. Ci also takes the
        /// building code and occupancy category, so it must be refreshed when either of those
        /// changes, not only when the wind method does.
        /// </summary>
        public static void UpdateI0Factors(BuildingCodePropertiesNA bcs)
        {           
            bcs.LoadingOptions.I0 = LoadingIniUtilsNA.GetI0Value(bcs.ASCEProperties.WindLoadingStandardType, bcs.ASCEProperties.ImportanceFactor);
            bcs.LoadingOptions.I100 = LoadingIniUtilsNA.GetI100Value(bcs.ASCEProperties.WindLoadingStandardType, bcs.ASCEProperties.ImportanceFactor);
            bcs.LoadingOptions.Ci = LoadingIniUtilsNA.GetCiValue(bcs.BuildingCodeEng, bcs.OccupancyCategory, bcs.ASCEProperties.WindLoadingStandardType, bcs.ASCEProperties.ImportanceFactor);
        }

        /// <summary>
        /// Returns true if building code is NBC, IRC, or CNR.
        /// </summary>
        /// <param name="buildingCode">Building code</param>
        /// <returns>returns true if building code is NBC, IRC, or CNR.</returns>
        
        public static bool IsIRCBuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            // Membership is an explicit list, separate from GetBuildingCodeCategory, so the two
            // disagree in places. NBC_IRC2015 is true here but falls in FBC there, and
            // NBC_IRC1999_ON falls in IBC there but returns false here.
            return buildingCode == LormeNix.Defaults.BuildingCode.NBC_IRC1999 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NBC_IRC2005 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NBC_IRC2005121307 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_ON ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_AB ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_BC ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_SK ||
                   buildingCode == LormeNix.Defaults.BuildingCode.IRC_1000_9_11_2006 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.IRC_500_1_3_2011 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.CNR_IRC1994 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.CNR_IRC1995 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.CNR_IRC1996 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.CNR_IRC1997 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.CNR_IRC1998 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NBC_IRC2010 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.Mexico_MAT2015 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.QC2015 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.CNR_IRC1999 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.Mexico_MAT2024 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.CNR_IRC1998 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NBC_IRC2015 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.BDPZ_Building_Structures_GESTAN_1998_2005 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NZBC1983_NCS2001 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NZBC_B1 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.NZBC2011_NCS2015;
        }

        /// <summary>
        /// Delegates to GetBuildingCodeCategory, so editing that switch changes this result. For
        /// example, ASCE_722_22 maps to IBC and returns true.
        /// </summary>
        public static bool IsIBCBuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return GetBuildingCodeCategory(buildingCode) == BuildingCodeCategory.IBC;
        }

        /// <summary>
        /// Also delegates to the category switch. BUILDING_CODE_FBC2022 and the CNR_IRC199x values
        /// map to FBC and return true.
        /// </summary>
        public static bool IsFBCBuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return GetBuildingCodeCategory(buildingCode) == BuildingCodeCategory.FBC;
        }

        /// <summary>
        /// The same four values that GetBuildingCodeCategory puts under HUD. The two lists are kept
        /// equal by hand, not derived from each other.
        /// </summary>
        public static bool IsHudBuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.HUD ||
                   buildingCode == LormeNix.Defaults.BuildingCode.AS_NZS ||
                   buildingCode == LormeNix.Defaults.BuildingCode.YB_2018 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.HUD2009;
        }

        /// <summary>
        /// The same five values that GetBuildingCodeCategory maps to NBCC, again listed separately.
        /// </summary>
        public static bool IsCanadianBuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            return buildingCode == LormeNix.Defaults.BuildingCode.WIND_PRESSURE_CORR ||
                   buildingCode == LormeNix.Defaults.BuildingCode.WIND_PRESSURE_CORR_2021 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.ICC_NBCC3 ||
                   buildingCode == LormeNix.Defaults.BuildingCode.CAN_WIND_PRESSURE_CORR ||
                   buildingCode == LormeNix.Defaults.BuildingCode.CAN_WIND_PRESSURE_CORR_2021;
        }

        /// <summary>
        /// A strict subset of the IsCanadianBuildingCode list: WIND_PRESSURE_CORR_2021 and
        /// ICC_NBCC3 are Canadian here but return false.
        /// </summary>
        public static bool IsSolarBuildingCode(LormeNix.Defaults.BuildingCode buildingCode)
        {
            switch (buildingCode)
            {
                case LormeNix.Defaults.BuildingCode.WIND_PRESSURE_CORR:
                case LormeNix.Defaults.BuildingCode.CAN_WIND_PRESSURE_CORR:
                case LormeNix.Defaults.BuildingCode.CAN_WIND_PRESSURE_CORR_2021:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each "or later" check matches its own generation and then defers to the next newer one.
        /// TPI2014 therefore fails at TPI2002 and TPI2007 and succeeds at the TPI2014 level. Codes
        /// outside the chain, such as ANSI95, ICC_ESR or Eurocode, return false at every level.
        /// </summary>
        public static bool IsTPI2002OrLaterDesignCode(LormeNix.Defaults.DesignCode designCode)
        {
            return designCode == LormeNix.Defaults.DesignCode.TPI2002 || IsTPI2007OrLaterDesignCode(designCode);
        }

        public static bool IsTPI2007OrLaterDesignCode(LormeNix.Defaults.DesignCode designCode)
        {
            return designCode == LormeNix.Defaults.DesignCode.TPI2007 || IsTPI2014OrLaterDesignCode(designCode);
        }
        
        public static bool IsTPI2014OrLaterDesignCode(LormeNix.Defaults.DesignCode designCode)
        {
            return designCode == LormeNix.Defaults.DesignCode.TPI2014 || IsTPI2022OrLaterDesignCode(designCode);
        }

        /// <summary>
        /// The end of the chain. A newer TPI generation would need to be added here so that every
        /// earlier "or later" check includes it.
        /// </summary>
        public static bool IsTPI2022OrLaterDesignCode(LormeNix.Defaults.DesignCode designCode)
        {
            return designCode == LormeNix.Defaults.DesignCode.TPI2022;
        }

        /// <summary>
        /// Builds a new array on every call, so callers can change the result without affecting
        /// later calls. Building codes not listed, such as UBC_GENERAL2000, BUILDING_CODE_NBC2023
        /// and BUILDING_CODE_SBC2025, fall to the empty default.
        /// </summary>
        public static DesignCode[] GetAvailableDesignCodes(LormeNix.Defaults.BuildingCode buildingCode)
        {
            //Note that for most building codes, the user can't change the design code
            //It corresponds directly to the design code built in the year of the building code
            switch (buildingCode)
            {
                //These building codes support TPI1995, ICC_ESR and TPI2002
                case LormeNix.Defaults.BuildingCode.NBC_CNR_GENERAL:
                case LormeNix.Defaults.BuildingCode.CNR_GENERAL09:
                case LormeNix.Defaults.BuildingCode.SBC_GENERAL09:
                case LormeNix.Defaults.BuildingCode.UBC_GENERAL12:
                    return new DesignCode[]{
                        DesignCode.ANSI95,
                        DesignCode.ICC_ESR,
                        DesignCode.TPI2002,
                    };
                //These building codes support ICC_ESR and TPI2002
                case LormeNix.Defaults.BuildingCode.IBC2000:
                case LormeNix.Defaults.BuildingCode.NBC_IRC1999:
                case LormeNix.Defaults.BuildingCode.UBC_GENERAL:
                case LormeNix.Defaults.BuildingCode.UBC_GENERAL09:
                case LormeNix.Defaults.BuildingCode.IRC_1000_9_11_2006:
                case LormeNix.Defaults.BuildingCode.NBC_IRC1999_ON:
                case LormeNix.Defaults.BuildingCode.SBC_GENERAL:
                    return new DesignCode[]{
                        DesignCode.ICC_ESR,
                        DesignCode.TPI2002,
                    };
                //These building codes support only TPI2002
                case LormeNix.Defaults.BuildingCode.International_Residential2004:
                case LormeNix.Defaults.BuildingCode.IBC2006:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307:
                case LormeNix.Defaults.BuildingCode.Raleigh_Durham_RALEIGH:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1994:
                case LormeNix.Defaults.BuildingCode.IRC_500_1_3_2011:
                case LormeNix.Defaults.BuildingCode.IRC2006:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1999:
                case LormeNix.Defaults.BuildingCode.HUD:
                case LormeNix.Defaults.BuildingCode.ASCE_722_16:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2010:
                    return new DesignCode[]{
                        DesignCode.TPI2002
                        };

                //These building codes support TPI2002 and TPI2007
                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2007:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1995:
                    return new DesignCode[]{
                        DesignCode.TPI2002,
                        DesignCode.TPI2007,
                    };

                //These building codes support only TPI2007
                case LormeNix.Defaults.BuildingCode.International_Residential2009:
                case LormeNix.Defaults.BuildingCode.IBC2012:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_ON:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_AB:
                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2010:
                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2014:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1996:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1997:
                case LormeNix.Defaults.BuildingCode.ASCE_710_16:
                case LormeNix.Defaults.BuildingCode.Brazilian_2014:
                case LormeNix.Defaults.BuildingCode.Mexico_MAT2015:
                case LormeNix.Defaults.BuildingCode.Panama_2014:
                case LormeNix.Defaults.BuildingCode.QC2015:
                case LormeNix.Defaults.BuildingCode.Mexico_MAT2024:
                case LormeNix.Defaults.BuildingCode.AS_NZS:
                    return new DesignCode[]{
                        DesignCode.TPI2007,
                        };
                //These building codes support only TPI2014
                case LormeNix.Defaults.BuildingCode.IBC2015:
                case LormeNix.Defaults.BuildingCode.IBC2018:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_BC:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_SK:
                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2020:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1998:
                case LormeNix.Defaults.BuildingCode.Columbia_2016:
                case LormeNix.Defaults.BuildingCode.BUILDING_CODE_FBC2022:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2015:
                case LormeNix.Defaults.BuildingCode.Ecuador_2019:
                case LormeNix.Defaults.BuildingCode.BDPZ_Building_Structures_GESTAN_1998_2005:
                case LormeNix.Defaults.BuildingCode.NZBC_B1:
                case LormeNix.Defaults.BuildingCode.NZBC2011_NCS2015:
                    return new DesignCode[]{
                        DesignCode.TPI2014,
                        };
                //These building codes support only TPI2022
                case LormeNix.Defaults.BuildingCode.ASCE_722_22:
                case LormeNix.Defaults.BuildingCode.NZBC1983_NCS2001:
                    return new DesignCode[]{
                        DesignCode.TPI2022,
                    }; 
                //These building codes support only ICC_ESR
                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2004Supplement:
                case LormeNix.Defaults.BuildingCode.HUD2009:
                case LormeNix.Defaults.BuildingCode.YB_2018:
                    return new DesignCode[]{
                        DesignCode.ICC_ESR,
                        };
                // Each of the five NBCC-category building codes maps to a single design code, and
                // no two of them share one.
                case LormeNix.Defaults.BuildingCode.WIND_PRESSURE_CORR:
                    return new DesignCode[]
                    {
                        DesignCode.Eurocode
                    };
                case LormeNix.Defaults.BuildingCode.WIND_PRESSURE_CORR_2021:
                    return new DesignCode[]
                    {
                        DesignCode.EBC
                    };
                case LormeNix.Defaults.BuildingCode.ICC_NBCC3:
                    return new DesignCode[]
                    {
                        DesignCode.BDPZ
                    };
                case LormeNix.Defaults.BuildingCode.CAN_WIND_PRESSURE_CORR:
                    return new DesignCode[]
                    {
                        DesignCode.TPI1999
                    };
                case LormeNix.Defaults.BuildingCode.CAN_WIND_PRESSURE_CORR_2021:
                    return new DesignCode[]
                    {
                        DesignCode.CSA_O86
                    };
                //No Design Codes for these building codes 
                default:
                    // A zero-length array rather than null, so callers can iterate without a
                    // check. Passed to GetValidValue, it leaves the original value unchanged.
                    return new DesignCode[0];
            }
        }

        /// <summary>
        /// Returns nine limits in the slot order given by the trailing comments, with slot 8 equal
        /// to HorizontalDeflectionIndex. Tests are numbered from 1. Tests 1 and 4 are identical, as
        /// are tests 2 and 5, and tests 6 and 7 set slots 6 to 8 to 0. Any ithTest outside 1 to 7,
        /// including 0 or a negative number, gets all zeros.
        /// </summary>
        public static int[] GetMininumRelativeDeflectionLimit(BuildingCodePropertiesIBC bcs, int ithTest)
        {

            // Tests 1 to 7 are selected by ithTest directly.
            if (ithTest == 1)
            {
                return new int[]       //Test # 1
                {
                     180,   // DEFLATTICLIMIT               = 0
                     180,   // BRACINGVERTICALDEFLATTICLIMIT= 1
                     180,   // ENDVERTICALLIMIT             = 2
                    90,   // DEFFLOORLIMIT                = 3
                    90,   // FLOORBRACINGVERTLIMIT        = 4
                   180,   // CANTILEVERENDVERTLIMIT       = 5
                   180,   // CANTILEVERTIPVERTLIMIT       = 6
                    90,   // VASSEMBLYLIMIT               = 7
                    90    // HDEFFLATTICLIMIT             = 8
                };
            }
            else if (ithTest == 2)
            {
                return new int[]       //Test # 2
                {                 
                     120,   // DEFLATTICLIMIT               = 0
                     120,   // BRACINGVERTICALDEFLATTICLIMIT= 1
                     120,   // ENDVERTICALLIMIT             = 2
                     80,   // DEFFLOORLIMIT                = 3
                     80,   // FLOORBRACINGVERTLIMIT        = 4
                    120,   // CANTILEVERENDVERTLIMIT       = 5
                    120,   // CANTILEVERTIPVERTLIMIT       = 6
                     80,   // VASSEMBLYLIMIT               = 7
                     80    // HDEFFLATTICLIMIT             = 8
                };
            }
            else if (ithTest == 3)
            {
                return new int[]       //Test # 3
                {
                    180,   // DEFLATTICLIMIT               = 0
                    180,   // BRACINGVERTICALDEFLATTICLIMIT= 1
                    360,   // ENDVERTICALLIMIT             = 2
                    120,   // DEFFLOORLIMIT                = 3
                    120,   // FLOORBRACINGVERTLIMIT        = 4
                    120,   // CANTILEVERENDVERTLIMIT       = 5
                    360,   // CANTILEVERTIPVERTLIMIT       = 6
                    120,   // VASSEMBLYLIMIT               = 7
                    180    // HDEFFLATTICLIMIT             = 8
                };
            }
            else if (ithTest == 4)
            {
                return new int[]       //Test # 4
                {
                     180,   // DEFLATTICLIMIT               = 0
                     180,   // BRACINGVERTICALDEFLATTICLIMIT= 1
                     180,   // ENDVERTICALLIMIT             = 2
                      90,   // DEFFLOORLIMIT                = 3
                      90,   // FLOORBRACINGVERTLIMIT        = 4
                     180,   // CANTILEVERENDVERTLIMIT       = 5
                     180,   // CANTILEVERTIPVERTLIMIT       = 6
                      90,   // VASSEMBLYLIMIT               = 7
                      90    // HDEFFLATTICLIMIT             = 8
                };
            }
            else if (ithTest == 5)
            {
                return new int[]       //Test # 5
                {
                    120,   // DEFLATTICLIMIT               = 0
                    120,   // BRACINGVERTICALDEFLATTICLIMIT= 1
                    120,   // ENDVERTICALLIMIT             = 2
                     80,   // DEFFLOORLIMIT                = 3
                     80,   // FLOORBRACINGVERTLIMIT        = 4
                    120,   // CANTILEVERENDVERTLIMIT       = 5
                    120,   // CANTILEVERTIPVERTLIMIT       = 6
                     80,   // VASSEMBLYLIMIT               = 7
                     80    // HDEFFLATTICLIMIT             = 8
                };
            }
            else if (ithTest == 6)
            {
                return new int[]       //Test # 6 -- 5ths TC/All BC
                {
                     180,   // DEFLATTICLIMIT               = 0
                     180,   // BRACINGVERTICALDEFLATTICLIMIT= 1
                     180,   // ENDVERTICALLIMIT             = 2
                      90,   // DEFFLOORLIMIT                = 3
                      90,   // FLOORBRACINGVERTLIMIT        = 4
                     180,   // CANTILEVERENDVERTLIMIT       = 5
                       0,   // CANTILEVERTIPVERTLIMIT       = 6
                       0,   // VASSEMBLYLIMIT               = 7
                       0    // HDEFFLATTICLIMIT             = 8
                };
            }
            else if (ithTest == 7)
            {
                return new int[]       //Test # 7 -- 50% TC/All BC
                {
                    120,   // DEFLATTICLIMIT               = 0
                    120,   // BRACINGVERTICALDEFLATTICLIMIT= 1
                    120,   // ENDVERTICALLIMIT             = 2
                     80,   // DEFFLOORLIMIT                = 3
                     80,   // FLOORBRACINGVERTLIMIT        = 4
                    120,   // CANTILEVERENDVERTLIMIT       = 5
                      0,   // CANTILEVERTIPVERTLIMIT       = 6
                      0,   // VASSEMBLYLIMIT               = 7
                      0    // HDEFFLATTICLIMIT             = 8
                };
            }
            // The fallback for an unrecognised test number keeps the same length of nine, so
            // callers indexing up to slot 8 do not go out of range.
            return new int[9]   { 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        }

        /// <summary>
        /// A linear scan that returns the first index whose value is at least the target, so it
        /// brackets correctly only when values is ascending. With {10, 20, 30}, a target of 25
        /// gives 2, 5 gives 0 and 20 gives 1. A NaN target matches nothing and gives the last
        /// index.
        /// </summary>
        public static int GetUpperBoundIndex(float value, List<float> values)
        {
            if (values is null || values.Count == 0)
            {
                // Returns 0 for a null or empty list even though such a list has no index 0, so
                // callers must check the count before indexing.
                return 0;
            }
            int ithValue = 0;
            for (; ithValue < values.Count; ithValue++)
            {
                if (values[ithValue] >= value)
                {
                    return ithValue;
                }
            }
            // The loop only ends here with ithValue equal to Count, so the decrement clamps a
            // target above every value to the last index. With {10, 20, 30}, a target of 35 gives
            // 2.
            ithValue--;
            return ithValue;

        }

        /// <summary>
        /// The mirror of GetUpperBoundIndex: it scans from the end for the last value not above the
        /// target. With {10, 20, 30}, a target of 25 gives 1, so the pair (1, 2) brackets it. An
        /// exact hit of 20 gives 1 from both methods.
        /// </summary>
        public static int GetLowerBoundIndex(float value, List<float> values)
        {
            if (values is null || values.Count == 0)
            {
                return 0;
            }
            for (int ithValue = values.Count - 1; ithValue >= 0; ithValue--)
            {
                if (values[ithValue] <= value)
                {
                    return ithValue;
                }
            }
            // Reached when every value is above the target, or when the target is NaN. The result
            // clamps to the first index, so a target of 5 with {10, 20, 30} gives 0.
            return 0;
        }

        /// <summary>
        /// Only the horizontal slot, index 8, has a finite absolute limit of 3.0. Every other
        /// index, including ones outside 0 to 8, gets float.MaxValue, which no finite value
        /// exceeds.
        /// </summary>
        public static float GetMinimumAbsoluteDeflectionLimit(int ithDeflectionParameter)
        {
            if (ithDeflectionParameter == BuildingCodeSettingsUtilsNA.HorizontalDeflectionIndex)
            {
                return 3.0F;
            }
            return float.MaxValue;

        }

        #region Mapping Util functions from Settings objects
        /// <summary>
        /// Applies f only when t is of type CheckType. A null t or one of another type returns
        /// defaultValue without calling f, so callers can read a property that only some settings
        /// types have.
        /// </summary>
        public static RetType MappingHelperGet<RetType, CheckType>(Object t, Func<CheckType, RetType> f, RetType defaultValue)
        {
            if (t is CheckType checkValue)
            {
                return f(checkValue);
            }
            else
            {
                return defaultValue;
            }
        }
        /// <summary>
        /// The setter counterpart. When t is not of type CheckType, the value is silently dropped
        /// and nothing signals that the write did not happen.
        /// </summary>
        public static void MappingHelperSet<SetType, CheckType>(Object t, Action<CheckType, SetType> f, SetType value)
        {
            if (t is CheckType checkValue)
            {
                f(checkValue, value);
            }
        }
        #endregion
        #region Helper function that bridges Building code to design code enumeration class
        /// <summary>
        /// The families GetBuildingCodeCategory can return. None covers every building code value
        /// not listed in its switch.
        /// </summary>
        public enum BuildingCodeCategory
        {
            IBC,
            NBC,
            UBC,
            FBC,
            SBC,
            HUD,
            NBCC,
            None
        }

        /// <summary>
        /// The grouping is an explicit list and does not follow the enum names. For example, the
        /// CNR_IRC199x values, NBC_IRC2015 and two NZBC values map to FBC, while NBC_IRC1999 and
        /// the NBC_IRC2005 variants map to IBC. IsIBCBuildingCode and IsFBCBuildingCode depend
        /// directly on these lists.
        /// </summary>
        public static BuildingCodeCategory GetBuildingCodeCategory(LormeNix.Defaults.BuildingCode buildingCode)
        {
            switch (buildingCode)
            {
                case LormeNix.Defaults.BuildingCode.NBC_CNR_GENERAL:
                case LormeNix.Defaults.BuildingCode.CNR_GENERAL09:
                    return BuildingCodeCategory.NBC;


                case LormeNix.Defaults.BuildingCode.SBC_GENERAL:
                case LormeNix.Defaults.BuildingCode.SBC_GENERAL09:
                    return BuildingCodeCategory.SBC;


                case LormeNix.Defaults.BuildingCode.UBC_GENERAL:
                case LormeNix.Defaults.BuildingCode.UBC_GENERAL2000:
                case LormeNix.Defaults.BuildingCode.UBC_GENERAL09:
                case LormeNix.Defaults.BuildingCode.UBC_GENERAL12:    
                    return BuildingCodeCategory.UBC;



                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2004Supplement:
                case LormeNix.Defaults.BuildingCode.Raleigh_Durham_RALEIGH:
                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2007:
                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2010:
                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2014:
                case LormeNix.Defaults.BuildingCode.FBC_RESIDENTIAL2020:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1994:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1995:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1996:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1997:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1998:
                case LormeNix.Defaults.BuildingCode.BUILDING_CODE_FBC2022:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2015:
                case LormeNix.Defaults.BuildingCode.NZBC_B1:
                case LormeNix.Defaults.BuildingCode.NZBC2011_NCS2015:
                    return BuildingCodeCategory.FBC;


                case LormeNix.Defaults.BuildingCode.HUD:
                case LormeNix.Defaults.BuildingCode.HUD2009:
                case LormeNix.Defaults.BuildingCode.YB_2018:
                case LormeNix.Defaults.BuildingCode.AS_NZS:
                    return BuildingCodeCategory.HUD;


                case LormeNix.Defaults.BuildingCode.IBC2000:
                case LormeNix.Defaults.BuildingCode.International_Residential2004:
                case LormeNix.Defaults.BuildingCode.IBC2006:
                case LormeNix.Defaults.BuildingCode.International_Residential2009:
                case LormeNix.Defaults.BuildingCode.IBC2012:
                case LormeNix.Defaults.BuildingCode.IBC2015:
                case LormeNix.Defaults.BuildingCode.IBC2018:
                case LormeNix.Defaults.BuildingCode.NBC_IRC1999:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_ON:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_AB:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_BC:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2005121307_SK:
                case LormeNix.Defaults.BuildingCode.IRC_1000_9_11_2006:
                case LormeNix.Defaults.BuildingCode.NBC_IRC1999_ON:
                case LormeNix.Defaults.BuildingCode.IRC_500_1_3_2011:
                case LormeNix.Defaults.BuildingCode.IRC2006:
                case LormeNix.Defaults.BuildingCode.ASCE_710_16:
                case LormeNix.Defaults.BuildingCode.Columbia_2016:
                case LormeNix.Defaults.BuildingCode.BUILDING_CODE_NBC2023:
                case LormeNix.Defaults.BuildingCode.BUILDING_CODE_SBC2025:
                case LormeNix.Defaults.BuildingCode.CNR_IRC1999:
                case LormeNix.Defaults.BuildingCode.ASCE_722_16:
                case LormeNix.Defaults.BuildingCode.NBC_IRC2010:
                case LormeNix.Defaults.BuildingCode.Brazilian_2014:
                case LormeNix.Defaults.BuildingCode.Mexico_MAT2015:
                case LormeNix.Defaults.BuildingCode.Panama_2014:
                case LormeNix.Defaults.BuildingCode.QC2015:
                case LormeNix.Defaults.BuildingCode.Mexico_MAT2024:
                case LormeNix.Defaults.BuildingCode.Ecuador_2019:
                case LormeNix.Defaults.BuildingCode.BDPZ_Building_Structures_GESTAN_1998_2005:
                case LormeNix.Defaults.BuildingCode.ASCE_722_22:
                case LormeNix.Defaults.BuildingCode.NZBC1983_NCS2001:
                    return BuildingCodeCategory.IBC;
                case LormeNix.Defaults.BuildingCode.WIND_PRESSURE_CORR:
                case LormeNix.Defaults.BuildingCode.WIND_PRESSURE_CORR_2021:
                case LormeNix.Defaults.BuildingCode.ICC_NBCC3:
                case LormeNix.Defaults.BuildingCode.CAN_WIND_PRESSURE_CORR:
                case LormeNix.Defaults.BuildingCode.CAN_WIND_PRESSURE_CORR_2021:
                    return BuildingCodeCategory.NBCC;
                default:
                    return BuildingCodeCategory.None;
            }
        }
        #endregion

        #region Helper function that returns a valid value from a list of provided values
        /// <summary>
        /// T has no enum constraint, so the check happens at run time and throws ArgumentException
        /// before validValues is read. The comparison uses Equals on the boxed value. The loop
        /// stops at the first match.
        /// </summary>
        internal static T GetValidValue<T>(T[] validValues, T originalValue, bool defaultToFirst)
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }
            T retValue = originalValue;
            // An empty list leaves originalValue unchanged. A null list throws
            // NullReferenceException at Length.
            if (validValues.Length > 0)
            {
                bool isValid = false;
                for (int ithValue = 0; !isValid && ithValue < validValues.Length; ++ithValue)
                {
                    if (validValues[ithValue].Equals(originalValue))
                    {
                        isValid = true;
                    }
                }
                if (!isValid)
                {
                    // When the value is not allowed, the replacement is the first or last entry
                    // depending on defaultToFirst. For {A, B, C} with original D, true gives A and
                    // false gives C.
                    retValue = defaultToFirst ? validValues[0] : validValues[validValues.Length - 1];
                }
            }
            return retValue;
        }

        /// <summary>
        /// The same clamping as the array overload, but it compares and returns each item's Value.
        /// This overload is public, and it is the one UpdateSettingAccordingToWindDesignMethod
        /// calls with defaultToFirst false.
        /// </summary>
        public static T GetValidValue<T>(LoadingItem<T>[] validValues, T originalValue, bool defaultToFirst)
        {
            if (!typeof(T).IsEnum)
            {
                throw new ArgumentException("T must be an enumerated type");
            }
            T retValue = originalValue;
            if (validValues.Length > 0)
            {
                bool isValid = false;
                for (int ithValue = 0; !isValid && ithValue < validValues.Length; ++ithValue)
                {
                    if (validValues[ithValue].Value.Equals(originalValue))
                    {
                        isValid = true;
                    }
                }
                if (!isValid)
                {
                    retValue = defaultToFirst ? validValues[0].Value : validValues[validValues.Length - 1].Value;
                }
            }
            return retValue;
        }
        #endregion
    }
}
