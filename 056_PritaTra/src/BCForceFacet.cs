/*
 * Converts force values between newtons and display units, and turns unit format codes into
 * quantity categories. A caller passes a newton value and a UnitsType to
 * BCForceFacet.GetStringForce, or a Facets value to BCUnitAdapter.GetString, which routes Force
 * there. The force facet looks up a ConversionType in BCUnitConversion.ConversionTypeByForceUnit
 * and multiplies by the matching UnitFactor. Each Instance method builds a fresh object, so no
 * state is shared between calls and the dictionaries are rebuilt every time. GetValue returns 0
 * for every input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PritaTra
{
   /// <summary>
   /// Formats a force held in newtons for one of four force units and keeps no state between calls.
   /// </summary>
   public class BCForceFacet
   {
      /// <summary>
      /// Resource ids for unit labels; GetStringForce sets one per unit and uses a nonzero id only
      /// as the condition for fixed-point formatting.
      /// </summary>
      const int IDS_LBS = 11501;
      const int IDS_KG = 11502;
      const int IDS_N = 11503;
      const int IDS_KN = 11504;

      /// <summary>
      /// Returns a new object on every call rather than a shared one.
      /// </summary>
      public static BCForceFacet Instance()
      {
         BCForceFacet forceFacet = new BCForceFacet();
         return forceFacet;
      }

      /// <summary>
      /// bFrom true divides by the unit's factor (unit value to newtons), and false multiplies
      /// (newtons to unit value). A UnitsType with no entry in ConversionTypeByForceUnit falls back
      /// to TD_METERS, whose factor is 1.0, so the value comes back unchanged.
      /// </summary>
      public double ConvertType(bool bFrom, double dValue, BCFacetAdapter.UnitsType nInputType)
      {
         BCUnitConversion pUnitConversion = BCUnitConversion.Instance();
         BCUnitConversion.ConversionType nOutType = pUnitConversion.GetConversionTypeByForceUnit(nInputType);
         double dOutValue = bFrom ? pUnitConversion.ConvertFrom(dValue, nOutType) : pUnitConversion.ConvertTo(dValue, nOutType);
         return dOutValue;
      }

      /// <summary>
      /// Example: 1000 N as kkNFmt is multiplied by 0.001 to give 1; as kLBSFmt it gives 1000 ×
      /// 0.22480918560365 = 224.80918560365.
      /// </summary>
      public string GetStringForce(double dNewtons, int nPrecision, BCFacetAdapter.UnitsType nType, bool bSuffix)
      {
         double dValue = 0;
         int nResId = 0;

         switch (nType)
         {
            case BCFacetAdapter.UnitsType.kLBSFmt:
            // The suffix variant converts through kLBSFmt because ConversionTypeByForceUnit has no
            // kLBSWSuffixFmt entry; passing it directly would leave the value in newtons.
            case BCFacetAdapter.UnitsType.kLBSWSuffixFmt:
               {
                  nResId = IDS_LBS;
                  dValue = ConvertType(false, dNewtons, BCFacetAdapter.UnitsType.kLBSFmt);
               }
               break;

            case BCFacetAdapter.UnitsType.kKgFmt:
               {
                  dValue = ConvertType(false, dNewtons, BCFacetAdapter.UnitsType.kKgFmt);
                  nResId = IDS_KG;
               }
               break;
            case BCFacetAdapter.UnitsType.kNFmt:
               {
                  // Newtons are the base unit, so no conversion is needed.
                  dValue = dNewtons;
                  nResId = IDS_N;
               }
               break;

            case BCFacetAdapter.UnitsType.kkNFmt:
               {
                  dValue = ConvertType(false, dNewtons, BCFacetAdapter.UnitsType.kkNFmt); ;
                  nResId = IDS_KN;
               }
               break;

            // Any other type, including moment or area formats, leaves dValue at 0, so the result
            // is "0".
            default:
               nResId = 0;
               break;
         }

         // Without the suffix branch the value uses default double formatting for the current
         // culture with no fixed precision, so 224.80918560365 prints in full.
         var bsOut = $"{dValue}";
         // With bSuffix and a known unit the text becomes fixed-point with nPrecision decimals:
         // 224.80918560365 with precision 2 gives "224.81".
         if (bSuffix && nResId > 0)
         {
            bsOut = nResId == 0
                     ? ""
                     : dValue.ToString(string.Concat("F", nPrecision));
         }


         return bsOut;
      }
   }

   /// <summary>
   /// Maps unit format codes to facets and dispatches formatting by facet; the string constants are
   /// unit labels.
   /// </summary>
   public class BCUnitAdapter
   {
      /// <summary>
      /// Labels for point, line and area loads in metric and imperial; OCS_UNIT_METRIC has no
      /// imperial counterpart here.
      /// </summary>
      public const string POINTLOAD_UNIT_METRIC = "kN";
      public const string POINTLOAD_UNIT_IMP = "lbs";
      public const string LINEARLOAD_UNIT_METRIC = "kN/m";
      public const string LINEARLOAD_UNIT_IMP = "lb/ft";
      public const string AREALOAD_UNIT_METRIC = "kPa";
      public const string AREALOAD_UNIT_IMP = "lb/ft²";
      public const string OCS_UNIT_METRIC = "mm";

      public static BCUnitAdapter Instance()
      {
         var unitAdapter = new BCUnitAdapter();
         return unitAdapter;
      }

      /// <summary>
      /// Every listed UnitsType returns one facet. kUseDefaultFmt and any unlisted code, such as
      /// kPSIWSuffixFmt, kKgCmWSuffixFmt, kMetersToFourth or kNoType, throws System.Exception, so
      /// callers must handle or avoid those codes.
      /// </summary>
      public BCFacetAdapter.Facets GetFacetsFromUnitType(BCFacetAdapter.UnitsType unitType)
      {
         switch (unitType)
         {
            //length units
            case BCFacetAdapter.UnitsType.kBCCalcFmt:
            case BCFacetAdapter.UnitsType.kBCCalcInchesFmt:
            case BCFacetAdapter.UnitsType.kMetersFmt:
            case BCFacetAdapter.UnitsType.kCmFmt:
            case BCFacetAdapter.UnitsType.kMmFmt:
            case BCFacetAdapter.UnitsType.kMetersWSuffixFmt:
            case BCFacetAdapter.UnitsType.kCmWSuffixFmt:
            case BCFacetAdapter.UnitsType.kMmWSuffixFmt:
            case BCFacetAdapter.UnitsType.kImpFtFmt:
            case BCFacetAdapter.UnitsType.kImpFtWInchesFmt:
            case BCFacetAdapter.UnitsType.kInchesFmt:
            case BCFacetAdapter.UnitsType.kInchesWSuffixFmt:
            case BCFacetAdapter.UnitsType.kArchiFmt:
               return BCFacetAdapter.Facets.Length;

            //force
            case BCFacetAdapter.UnitsType.kLBSFmt:
            case BCFacetAdapter.UnitsType.kkNFmt:
            case BCFacetAdapter.UnitsType.kKgFmt:
            case BCFacetAdapter.UnitsType.kNFmt:
            case BCFacetAdapter.UnitsType.kLBSWSuffixFmt:
               return BCFacetAdapter.Facets.Force;

            //moments
            case BCFacetAdapter.UnitsType.kFtLbsFmt:
            case BCFacetAdapter.UnitsType.kkNmFmt:
            case BCFacetAdapter.UnitsType.kKgmFmt:
            case BCFacetAdapter.UnitsType.kFtLbsWSuffixFmt:
            case BCFacetAdapter.UnitsType.kNmFmt:
            case BCFacetAdapter.UnitsType.kNmmFmt:
               return BCFacetAdapter.Facets.ForceMoment;

            //line load
            case BCFacetAdapter.UnitsType.kPLFFmt:
            case BCFacetAdapter.UnitsType.kkNpermFmt:
            case BCFacetAdapter.UnitsType.kKgpMFmt:
            case BCFacetAdapter.UnitsType.kPLFWSuffixFmt:
            case BCFacetAdapter.UnitsType.kNpermFmt:
            case BCFacetAdapter.UnitsType.kNpmmFmt:
               return BCFacetAdapter.Facets.ForcePerLinear;

            //area load
            case BCFacetAdapter.UnitsType.kPSFFmt:
            case BCFacetAdapter.UnitsType.kkPaFmt:
            case BCFacetAdapter.UnitsType.kKgpM2Fmt:
            case BCFacetAdapter.UnitsType.kPSFWSuffixFmt:
            case BCFacetAdapter.UnitsType.kPascalsFmt:
            case BCFacetAdapter.UnitsType.kkNpM2Fmt:
            case BCFacetAdapter.UnitsType.kNpM2Fmt:
            case BCFacetAdapter.UnitsType.kNpmm2Fmt:
               return BCFacetAdapter.Facets.ForcePerSquare;

            //angle
            case BCFacetAdapter.UnitsType.kDegrees:
            case BCFacetAdapter.UnitsType.kRiseOver10:
            case BCFacetAdapter.UnitsType.kRiseOver12:
               return BCFacetAdapter.Facets.Angle;

            //duration
            case BCFacetAdapter.UnitsType.kDurationFmt:
            case BCFacetAdapter.UnitsType.kDurationFactorFmt:
               return BCFacetAdapter.Facets.Duration;

            //L/d
            case BCFacetAdapter.UnitsType.kLOverFmt:
            case BCFacetAdapter.UnitsType.kLOverFactorFmt:
               return BCFacetAdapter.Facets.LOver;

            //boolean
            case BCFacetAdapter.UnitsType.kBoolean:
               return BCFacetAdapter.Facets.Boolean;

            //string edit
            case BCFacetAdapter.UnitsType.kString:
               return BCFacetAdapter.Facets.String;

            //integer edit
            case BCFacetAdapter.UnitsType.kInt:
               return BCFacetAdapter.Facets.Int;

            //numeric edit
            case BCFacetAdapter.UnitsType.kNumeric:
               return BCFacetAdapter.Facets.Numeric;

            //mutiple selection
            case BCFacetAdapter.UnitsType.kMutipleSelection:
               return BCFacetAdapter.Facets.MutipleSelection;

            case BCFacetAdapter.UnitsType.kMilePerHour:
               return BCFacetAdapter.Facets.Speed;

            case BCFacetAdapter.UnitsType.kUseDefaultFmt:
            default:
               throw new System.Exception("The Unit type is not map.");
         }
      }

      /// <summary>
      /// Only the Force facet produces formatted text. The other numeric facets return an empty
      /// string, while Boolean, String, Int, Numeric and MutipleSelection fall to the default and
      /// return sValue unchanged.
      /// </summary>
      public string GetString(BCFacetAdapter.Facets pFacet, string sValue, int nPrecision, BCFacetAdapter.UnitsType nType, bool bSuffix, bool bTrimTrailingZeros)
      {

         switch (pFacet)
         {
            case BCFacetAdapter.Facets.Angle:
               return string.Empty;

            case BCFacetAdapter.Facets.Duration:
               return string.Empty;

            case BCFacetAdapter.Facets.Force:
               // Double.Parse uses the current culture and throws on null or non-numeric text.
               // sValue must therefore already be a number in newtons, for example "1000" with
               // kkNFmt.
               return BCForceFacet.Instance().GetStringForce(Double.Parse(sValue), nPrecision, nType, bSuffix);

            case BCFacetAdapter.Facets.ForceMoment:
               return string.Empty;

            case BCFacetAdapter.Facets.ForcePerLinear:
               return string.Empty;

            case BCFacetAdapter.Facets.ForcePerSquare:
               return string.Empty;

            case BCFacetAdapter.Facets.Length:
               return string.Empty;

            case BCFacetAdapter.Facets.LOver:
               return string.Empty;

            case BCFacetAdapter.Facets.Speed:
               return string.Empty;

            default:
               return sValue;
         }
      }

      /// <summary>
      /// Returns 0 for null or empty input and for every facet, so no parsed value ever comes back.
      /// </summary>
      public double GetValue(BCFacetAdapter.Facets pFacet, string pInput, BCFacetAdapter.UnitsType nType, bool isMetric)
      {
         if (string.IsNullOrEmpty(pInput))
         {
            return 0;
         }

         switch (pFacet)
         {
            case BCFacetAdapter.Facets.Angle:
               return 0;

            case BCFacetAdapter.Facets.Duration:
               return 0;

            case BCFacetAdapter.Facets.Force:
               return 0;

            case BCFacetAdapter.Facets.ForceMoment:
               return 0;

            case BCFacetAdapter.Facets.ForcePerLinear:
               return 0;

            case BCFacetAdapter.Facets.ForcePerSquare:
               return 0;

            case BCFacetAdapter.Facets.Length:
               return 0;

            case BCFacetAdapter.Facets.LOver:
               return 0;

            case BCFacetAdapter.Facets.Speed:
               return 0;

            default:
               return 0;
         }
      }

      /// <summary>
      /// Picks meters with 3 decimals for metric and feet with 0 for imperial. Both map to the
      /// Length facet, for which GetString returns an empty string, so the result is empty.
      /// </summary>
      public string GetLength(double length, bool isMetric)
      {
         BCFacetAdapter.UnitsType unitType = isMetric ? BCFacetAdapter.UnitsType.kMetersFmt : BCFacetAdapter.UnitsType.kImpFtFmt;
         return GetString(GetFacetsFromUnitType(unitType), length.ToString(), isMetric ? 3 : 0, unitType, true, isMetric);
      }
   }
   
   /// <summary>
   /// Holds unit factors relative to SI base units (meter, newton, N·m, N/m, pascal) and converts
   /// by multiplying or dividing by them.
   /// </summary>
   public class BCUnitConversion
   {
      const double TD_INCHES2METERS = 0.0254;
      const double TD_METERS2INCHES = 39.37007874015748;
      const double TD_METERS2FEET = 3.2808398950131235;
      const double TD_METERS2YARDS = 1.093613298338;
      const double TD_METERSFOURTH_TO_INCHESFOURTH = 2.40250961e+06;
      const double TD_PSF2KPA = 0.04788;
      const double TD_PSI2KPA = 6.89472;
      const double TD_METERSTOPOINTS = 40.0;
      const double TD_POINTSTOMETERS = 0.02500000037252903;
      const double KG_PER_LB = 0.4536;
      const double N_PER_LB = 4.448;
      const double N_PER_KN = 1000.0;
      const double MM_PER_M = 1000.0;
      const double TD_LBSTONEWTONS = 0.22480918560365;
      const double TD_FTLBSTONEWTONMETERS = 0.73756294489386;
      const double TD_PLFTONEWTONSPERMETER = 0.068521839771993;
      const double TD_PSFTOPASCALS = 0.020885456762503;
      const double TD_LBSTOKG = 2.204625;
      const double TD_FTLBSTOKGMETERS = 7.2330216535433;
      const double TD_PLFTOKGSPERMETER = 0.6719697;
      const double TD_PSFTOKGPERMETERSQUARED = 0.20481636456;
      const double TD_KGPERCM2TOPASCAL = 98066.5;
      const double TD_KG_CMTONM = 10.197162129779;

      /// <summary>
      /// Each call builds a new object with its own copies of UnitFactor and
      /// ConversionTypeByForceUnit, so changes to one instance's public dictionaries do not reach
      /// others.
      /// </summary>
      public static BCUnitConversion Instance()
      {
         BCUnitConversion unitConversion = new BCUnitConversion(); 
         return unitConversion;
      }

      /// <summary>
      /// Scans the pairs in order and returns the first match. An unmapped UnitsType yields
      /// default(ConversionType), which is TD_METERS with factor 1.0, rather than throwing.
      /// </summary>
      public ConversionType GetConversionTypeByForceUnit(BCFacetAdapter.UnitsType unitType)
      {
         var result = ConversionTypeByForceUnit
            .Where(x => x.Key == unitType)
            .Select(x => x.Value)
            .FirstOrDefault();

         return result;
      }

      public double ConvertTo(double metersIn, ConversionType unitsOut)
      {
         // Converts from the base unit to the target: 10 N to TD_KILOGRAMS is 10 × 0.10197 ≈ 1.02
         // kg. A ConversionType value outside the enum's members throws KeyNotFoundException.
         return UnitFactor[unitsOut] * metersIn;
      }

      public double ConvertFrom(double lengthIn, ConversionType unitsIn)
      {
         // Inverse of ConvertTo: 224.8 with TD_POUNDS gives 224.8 / 0.22480918560365 ≈ 1000 N.
         // Every factor in UnitFactor is nonzero, so the division is defined for each key.
         return lengthIn / UnitFactor[unitsIn];
      }

      public double ConvertToUnit(double value, float unitValue, int precision = 3)
      {
         // Divides in decimal and rounds with Math.Round's default to-even rule; 1.0 with TD_FEET
         // (0.3048f) gives 3.281. The casts throw OverflowException for NaN, infinity or values
         // outside decimal range. A unitValue of 0 throws DivideByZeroException, and precision
         // must lie between 0 and 28.
         decimal decimalValue = Math.Round((decimal)value / (decimal)unitValue, precision);
         return (double)decimalValue;
      }

      /// <summary>
      /// Expects a percentage such as 85. Returns "N/A" for infinity, for NaN (the comparison is
      /// false), and for zero, negatives and anything up to 0.1.
      /// </summary>
      public string GetPercentAllowable(double percentAllowable)
      {
         string dcrString = "N/A";
         if (double.IsInfinity(percentAllowable) == false && percentAllowable > 0.1)
         {
            // Divides by 100 because the P format multiplies by 100, so 85 becomes 0.85 and prints
            // as 85.0% with one decimal; symbol placement follows the current culture.
            dcrString = Math.Round(percentAllowable / 100, 3).ToString("P1");
         }

         return dcrString;
      }

      /// <summary>
      /// Members take implicit values 0 to 31 in declaration order. TD_METERS at 0 is therefore the
      /// default(ConversionType) that GetConversionTypeByForceUnit returns on a miss, and inserting
      /// a member shifts every later value.
      /// </summary>
      public enum ConversionType
      {
         TD_METERS = 0,
         TD_INCHES,
         TD_FEET,
         TD_YARDS,
         TD_CENTIMETERS,
         TD_MILLIMETERS,
         TD_NEWTONS,
         TD_KILONEWTONS,
         TD_KILOGRAMS,
         TD_POUNDS,
         TD_N_M,
         TD_KN_M,
         TD_KG_M,
         TD_KG_CM,
         TD_FT_LB,
         TD_N_MM,
         TD_NPERM,
         TD_KNPERM,
         TD_KGPERM,
         TD_PLF,
         TD_NPERMM,
         TD_PASCAL,
         TD_KILOPASCAL,
         TD_KG_M2,
         TD_PSF,
         TD_IN_LB,
         TD_N_MM2,
         TD_MPA,
         TD_KG_CM2,
         TD_PSI,
         TD_M_TO_FOURTH,
         TD_IN_TO_FOURTH
      }

      /// <summary>
      /// Linear factors are powers of the length factor. For example, TD_IN_TO_FOURTH is 39.37^4 ≈
      /// 2.4025e6, and TD_N_MM2 is 0.001² = 1e-6 N/mm² per N/m², so 1 N/mm² is 1e6 Pa.
      /// </summary>
      public Dictionary<ConversionType, double> UnitFactor  = new Dictionary<ConversionType, double>()
         {
            {ConversionType.TD_METERS,       1.0},
            {ConversionType.TD_INCHES,       39.37007874015748},
            {ConversionType.TD_FEET,         3.2808398950131235},
            {ConversionType.TD_YARDS,        1.093613298338},
            {ConversionType.TD_CENTIMETERS,  100.0},
            {ConversionType.TD_MILLIMETERS,  1000.0},

            {ConversionType.TD_NEWTONS,      1.0},
            {ConversionType.TD_KILONEWTONS,  0.001},
            {ConversionType.TD_KILOGRAMS,    0.10197162129779441},
            {ConversionType.TD_POUNDS,       0.22480918560365},

            {ConversionType.TD_N_M,          1.0},
            {ConversionType.TD_KN_M,         0.001},
            {ConversionType.TD_KG_M,         0.10197162129779383},
            {ConversionType.TD_KG_CM,        10.197162129779},
            {ConversionType.TD_FT_LB,        0.73756294489386},

            {ConversionType.TD_N_MM,         1000.0},

            {ConversionType.TD_NPERM,        1.0},
            {ConversionType.TD_KNPERM,       0.001},
            {ConversionType.TD_KGPERM,       0.10197162129779512},
            {ConversionType.TD_PLF,          0.068521839771993},
            {ConversionType.TD_NPERMM,       0.001},

            {ConversionType.TD_PASCAL,       1.0},
            {ConversionType.TD_KILOPASCAL,   0.001},
            {ConversionType.TD_KG_M2,        0.10197162129779284},
            {ConversionType.TD_PSF,          0.020885456762503},

            {ConversionType.TD_IN_LB,        8.85075533872632},
            {ConversionType.TD_N_MM2,        1.0E-6},
            {ConversionType.TD_MPA,          1000000.0},
            {ConversionType.TD_KG_CM2,       1.0197162129779282E-5},
            {ConversionType.TD_PSI,          1.450378941840486E-4},
            {ConversionType.TD_M_TO_FOURTH,  1.0},
            {ConversionType.TD_IN_TO_FOURTH, 2.40250961E+6},
         };

      /// <summary>
      /// Despite the name, this also covers moment, line-load and area-load codes. kkPaFmt and
      /// kkNpM2Fmt share TD_KILOPASCAL, and kNpM2Fmt and kPascalsFmt share TD_PASCAL. Codes without
      /// an entry, such as kNmmFmt and the WSuffix variants of lbs, ft-lbs, plf and psf, resolve to
      /// TD_METERS and convert with factor 1.0.
      /// </summary>
      public Dictionary<BCFacetAdapter.UnitsType, ConversionType> ConversionTypeByForceUnit = new Dictionary<BCFacetAdapter.UnitsType, ConversionType>()
         {
            { BCFacetAdapter.UnitsType.kLBSFmt,          ConversionType.TD_POUNDS },
            { BCFacetAdapter.UnitsType.kNFmt,            ConversionType.TD_NEWTONS },
            { BCFacetAdapter.UnitsType.kkNFmt,           ConversionType.TD_KILONEWTONS },
            { BCFacetAdapter.UnitsType.kKgFmt,           ConversionType.TD_KILOGRAMS },

            { BCFacetAdapter.UnitsType.kFtLbsFmt,        ConversionType.TD_FT_LB },
            { BCFacetAdapter.UnitsType.kkNmFmt,          ConversionType.TD_KN_M },
            { BCFacetAdapter.UnitsType.kKgmFmt,          ConversionType.TD_KG_M },
            { BCFacetAdapter.UnitsType.kKgCmWSuffixFmt,  ConversionType.TD_KG_CM },
            { BCFacetAdapter.UnitsType.kNmFmt,           ConversionType.TD_N_M },

            { BCFacetAdapter.UnitsType.kPLFFmt,          ConversionType.TD_PLF },
            { BCFacetAdapter.UnitsType.kkNpermFmt,       ConversionType.TD_KNPERM },
            { BCFacetAdapter.UnitsType.kKgpMFmt,         ConversionType.TD_KGPERM },
            { BCFacetAdapter.UnitsType.kNpermFmt,        ConversionType.TD_NPERM },
            { BCFacetAdapter.UnitsType.kNpmmFmt,         ConversionType.TD_NPERMM },

            { BCFacetAdapter.UnitsType.kPSFFmt,          ConversionType.TD_PSF },
            { BCFacetAdapter.UnitsType.kPSIWSuffixFmt,   ConversionType.TD_PSI },
            { BCFacetAdapter.UnitsType.kkPaFmt,          ConversionType.TD_KILOPASCAL },
            { BCFacetAdapter.UnitsType.kKgpM2Fmt,        ConversionType.TD_KG_M2 },
            { BCFacetAdapter.UnitsType.kKgpCm2WSuffixFmt,ConversionType.TD_KG_CM2 },
            { BCFacetAdapter.UnitsType.kkNpM2Fmt,        ConversionType.TD_KILOPASCAL },
            { BCFacetAdapter.UnitsType.kNpM2Fmt,         ConversionType.TD_PASCAL },
            { BCFacetAdapter.UnitsType.kPascalsFmt,      ConversionType.TD_PASCAL },
            { BCFacetAdapter.UnitsType.kNpmm2Fmt,        ConversionType.TD_N_MM2 }
         };
   }
}
