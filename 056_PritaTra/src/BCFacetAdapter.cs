/*
 * Defines the shared vocabulary for unit handling. Facets names the kind of quantity a value
 * measures, UnitsType names a concrete display format, and the constants give factors to SI units.
 * BCUnitAdapter maps each UnitsType to a Facet, and BCUnitConversion keys its tables by UnitsType,
 * so both enums act as lookup keys.
 */
using System;

namespace PritaTra
{
   public class BCFacetAdapter
   {
      public enum Facets
      {
         Angle = 0,
         Duration = 1,
         Force = 2,
         ForceMoment = 3,
         ForcePerLinear = 4,
         ForcePerSquare = 5,
         Length = 6,
         LOver = 7,
         Boolean = 8,
         String = 9,
         Int = 10,
         Numeric = 11,
         MutipleSelection = 12,
         Speed = 13,
      }

      /// <summary>
      /// Values are explicit and not in declaration order. For example, kkNpM2Fmt is 42 but sits
      /// between 21 and 22, and kNmFmt is 37 among the low 20s. Stored integers therefore depend on
      /// each assigned number rather than on position, and a new member needs a number not yet
      /// used.
      /// </summary>
      public enum UnitsType
      {
         kUseDefaultFmt = 0,
         kBCCalcFmt = 1,
         kBCCalcInchesFmt = 2,
         kMetersFmt = 3,
         kCmFmt = 4,
         kMmFmt = 5,
         kMetersWSuffixFmt = 6,
         kCmWSuffixFmt = 7,
         kMmWSuffixFmt = 8,
         kImpFtFmt = 9,
         kImpFtWInchesFmt = 10,
         kInchesFmt = 11,
         kInchesWSuffixFmt = 12,
         kArchiFmt = 13,
         kLBSFmt = 14,
         kFtLbsFmt = 15,
         kPLFFmt = 16,
         kPSFFmt = 17,
         kkNFmt = 18,
         kkNmFmt = 19,
         kkNpermFmt = 20,
         kkPaFmt = 21,
         kkNpM2Fmt = 42,
         kKgFmt = 22,
         kKgmFmt = 23,
         kKgpMFmt = 24,
         kKgpM2Fmt = 25,
         kNFmt = 26,
         kNmFmt = 37,
         kNpermFmt = 38,
         kPascalsFmt = 39,
         kNpM2Fmt = 43,
         kNmmFmt = 44,
         kNpmmFmt = 45,
         kNpmm2Fmt = 46,
         kDegrees = 27,
         kRiseOver10 = 28,
         kRiseOver12 = 29,
         kDurationFmt = 30,
         kDurationFactorFmt = 31,
         kLOverFmt = 32,
         kLOverFactorFmt = 40,
         kLBSWSuffixFmt = 33,
         kFtLbsWSuffixFmt = 34,
         kPLFWSuffixFmt = 35,
         kPSFWSuffixFmt = 36,
         kPSIWSuffixFmt = 47,
         kKgpCm2WSuffixFmt = 48,
         kKgCmWSuffixFmt = 49,
         kMetersToFourth = 50,
         kInchesToFourth = 51,
         kBoolean = 52,
         kString = 53,
         kInt = 54,
         kNumeric = 55,
         kMutipleSelection = 56,
         kMilePerHour = 61,
         kNoType = 999,
      }

      /// <summary>
      /// Meters per inch and per foot, so multiplying inches by TD_INCHES gives meters: 12 in ×
      /// 0.0254 = 0.3048 m, which equals TD_FEET.
      /// </summary>
      public const Single TD_INCHES = 0.0254f;
      public const Single TD_FEET = 0.3048f;

      public const Single TD_PSF = 47.88027f; //lbs/ft^2 to N/m^2
      public const Single TD_PLF = 14.593862f; //lbs/ft to N/m

      public const Single TD_POUNDS = 4.448217f;   //pounds to Newtons;
      public const Single TD_FORCEPOUNDS = 1.35582f; //force in lbs to NewtonsMeters

      /// <summary>
      /// Meters per centimeter and per millimeter, stored as Single like the factors above.
      /// </summary>
      public const Single TD_CENTIMETERS = 0.01f;
      public const Single TD_MILLIMETERS = 0.001f;

      /// <summary>
      /// Converting radians -> degrees
      /// </summary>
      public const Double TD_DEGREE = 180 / Math.PI;
      public const Double PRECISION = .0001;   // value to determine significance
      public const Double N_PER_LB = 4.448;    // converting Newtons to Pounds
      public const Double UNABLE_TO_INTERPRET = -99999.999; // number to pass back as error
   }
}
