/*
 * Converts numbers between unit sets and turns them into display text. Each unit set id selects a
 * row of baseSet, and each UnitTypes value selects a column, so a set id plus a quantity kind
 * gives a unit symbol string. Going between the internal and output sets (ids 0 and 1) runs
 * through the current unit scheme of UnitsAPI, using the measurement type and size key from
 * GetMeasurementTypeFromUnitType. Other pairs of sets look up both symbols in baseSet and resolve
 * them against the input strings that UnitsAPI accepts. On the table path, symbols that cannot be
 * resolved or that mismatch give back the number unchanged.
 */
using System;
using System.Linq;
using System.Text;
using LormeNix.Foundation.Units;
using System.Dynamic;

namespace LormeNix.Utilities.Units
{
    public static class MiUnits
    {
		/// <summary>
		/// Set ids come in pairs, with the internal set at an even id and the output set at the
		/// next odd id. The ids also serve as row indices into baseSet, so their order must match
		/// the rows.
		/// </summary>
		public const int IDU_IMPERIAL_INTERNAL = 0;
		public const int IDU_IMPERIAL_OUTPUT = 1;
        public const int IDU_METRIC1_INTERNAL = 2;
        public const int IDU_METRIC1_OUTPUT = 3;
        public const int IDU_METRIC2_INTERNAL = 4;
        public const int IDU_METRIC2_OUTPUT = 5;
        public const int IDU_METRIC3_INTERNAL = 6;
        public const int IDU_METRIC3_OUTPUT = 7;
        public const int IDU_METRIC4_INTERNAL = 8;
        public const int IDU_METRIC4_OUTPUT = 9;
        public const int IDU_IMPERIAL2_INTERNAL = 10;
        public const int IDU_IMPERIAL2_OUTPUT = 11;
        public const int IDU_METRIC5_INTERNAL = 12;
        public const int IDU_METRIC5_OUTPUT = 13;
        /// <summary>
        /// This is the number of set ids and of rows in baseSet. UConvertBaseToBase uses it as the
        /// exclusive upper bound when checking set ids.
        /// </summary>
        public const int IDU_MAXSET = 14;

        /// <summary>
        /// The unit set kinds by their internal set id (part 189 tests the internal set against Metric).
        /// </summary>
        public static class UnitSet
        {
            /// <summary>
            /// Only the first metric set is named here; ids 4, 6, 8 and 12 have no name in this
            /// class.
            /// </summary>
            public const int Imperial = IDU_IMPERIAL_INTERNAL;
            public const int Metric = IDU_METRIC1_INTERNAL;
        }

        /// <summary>
        /// This is fixed at 0, so every "internal to output" test in this class means exactly set 0
        /// to set 1.
        /// </summary>
        public static int UGetInternalUnitSet()
        {
            return IDU_IMPERIAL_INTERNAL;
        }

        /// <summary>
        /// This is fixed at 1; together with set 0 it forms the only pair that is routed through
        /// the unit scheme.
        /// </summary>
        public static int UGetOutputUnitSet()
        {
            return IDU_IMPERIAL_OUTPUT;
        }

        /// <summary>
        /// Searches every MeasurementType in enum order and each of its unit symbols, comparing the
        /// text against the symbol's accepted input strings without regard to case. The first hit
        /// wins, so a string accepted by two types resolves to the earlier type. If nothing
        /// matches, it returns null with the type set to Length, so callers must test for null
        /// before trusting the type.
        /// </summary>
        public static Enum GetMeasurementUnit(out MeasurementType measurementType, string unit)
        {
            foreach (var mType in Enum.GetValues(typeof(MeasurementType)).Cast<MeasurementType>())
            {
                foreach (var iUnit in UnitsAPI.Instance.GetUnitSymbols(mType))
                {
                    if (iUnit.ValidInputStrings.Contains(unit, StringComparer.InvariantCultureIgnoreCase))
                    {
                        measurementType = mType;
                        return iUnit.MeasurementUnit;
                    }
                }
            }

            measurementType = MeasurementType.Length;
            return null;
        }

        /// <summary>
        /// Maps a quantity kind to a MeasurementType plus the size key that
        /// CurrentUnitScheme.GetExternalUnit takes. Several kinds share a type but differ in key:
        /// for example, IDU_STRESS gives Pressure with "Medium", while IDU_MODULUS gives Pressure
        /// with "ExtraLarge".
        /// </summary>
        public static MeasurementType GetMeasurementTypeFromUnitType(out string extUnits, UnitTypes wType)
        {
            switch (wType)
            {
                case UnitTypes.IDU_DISTANCE:
                case UnitTypes.IDU_DEFLECTION:
                case UnitTypes.IDU_PLATE_MEASURE:
                case UnitTypes.IDU_SMALL_DISTANCE:
                    extUnits = "Tiny";
                    return MeasurementType.Length;
                case UnitTypes.IDU_ALTITUDE:
                case UnitTypes.IDU_SELECTLENGTH:
                case UnitTypes.IDU_RANDOMLENGTH:
                    extUnits = "Medium";
                    return MeasurementType.Length;
                case UnitTypes.IDU_BIGDISTANCE:
                    extUnits = "DistanceLarge";
                    return MeasurementType.Length;
				case UnitTypes.IDU_AREA:
		        case UnitTypes.IDU_PLATE_AREA:
                    extUnits = "Tiny";
                    return MeasurementType.Area;
                case UnitTypes.IDU_VOLUME:
                case UnitTypes.IDU_STOCKVOLUME:
                    extUnits = "Medium";
                    return MeasurementType.Volume;
                case UnitTypes.IDU_SPEED:
                    extUnits = "Medium";
                    return MeasurementType.Speed;
                case UnitTypes.IDU_FORCE:
                case UnitTypes.IDU_REACTION:
                case UnitTypes.IDU_CONCLOAD:
                    extUnits = "Medium";
                    return MeasurementType.Force;
                case UnitTypes.IDU_PRESSURE:
                case UnitTypes.IDU_REGULARLOAD:
                    extUnits = "Default";
                    return MeasurementType.Pressure;
                case UnitTypes.IDU_STRESS:
                case UnitTypes.IDU_PLATE_GRIP:
                    extUnits = "Medium";
                    return MeasurementType.Pressure;
                case UnitTypes.IDU_MODULUS:
                    extUnits = "ExtraLarge";
                    return MeasurementType.Pressure;
                case UnitTypes.IDU_SPECIALLOAD:
                case UnitTypes.IDU_PLATE_SHEAR:
                    extUnits = "Large";
                    return MeasurementType.LineLoad;
                case UnitTypes.IDU_MOMENT:
                    extUnits = "Medium";
                    return MeasurementType.Moment;
                case UnitTypes.IDU_ANGLE:
                case UnitTypes.IDU_SAWANGLE:
                    extUnits = "AngleRegular";
                    return MeasurementType.Angle;
                case UnitTypes.IDU_PRICE:
                    extUnits = "Default";
                    return MeasurementType.Currency;
                case UnitTypes.IDU_PRICEPERLENGTH:
                    extUnits = "ExtraLarge";
                    return MeasurementType.PricePerLength;
                case UnitTypes.IDU_PRICEPERAREA:
                case UnitTypes.IDU_PLATE_PRICEPERAREA:
                    extUnits = "ExtraLarge";
                    return MeasurementType.PricePerArea;
                case UnitTypes.IDU_PRICEPERVOLUME:
                    extUnits = "ExtraLarge";
                    return MeasurementType.PricePerVolume;
                case UnitTypes.IDU_PRICEPERWEIGHT:
                    extUnits = "Large";
                    return MeasurementType.PricePerWeight;
                case UnitTypes.IDU_DENSITY:
                    extUnits = "Tiny";
                    return MeasurementType.Density;
                case UnitTypes.IDU_MOMENT_OF_INERTIA:
                    extUnits = "Tiny";
                    return MeasurementType.MomentOfInertia;
                // Reached by IDU_NONE, IDU_BOOL, IDU_INT, IDU_FLOAT, IDU_PERCENTAGE,
                // IDU_TEMPERATURE and IDU_MAX, which are all treated as Length with "Tiny".
                default:
                    extUnits = "Tiny";
                    return MeasurementType.Length;
            }
        }

        /// <summary>
        /// Resolves both symbol strings, then converts with the converter for the source type. It
        /// returns the number untouched if the strings are identical, if either one does not
        /// resolve, or if they resolve to different measurement types, such as a length against a
        /// force. The identity test is case-sensitive while the lookup is not, so "MM" to "mm"
        /// still goes through the converter.
        /// </summary>
        public static float UConvertUnitsToUnits(float number, string unitsFrom, string unitsTo)
        {
            MeasurementType measurementTypeFrom;
            MeasurementType measurementTypeTo;
            var unitFrom = GetMeasurementUnit(out measurementTypeFrom, unitsFrom);
            var unitTo = GetMeasurementUnit(out measurementTypeTo, unitsTo);
            if (unitsFrom == unitsTo || measurementTypeFrom != measurementTypeTo || unitFrom == null || unitTo == null)
                return number;

            return UnitsAPI.Instance.GetConverter<float>(measurementTypeFrom).Convert(number, unitFrom, unitTo);
        }

		/// <summary>
		/// A display unit is chosen here only for set 0 to set 1. Every other pair goes to
		/// UConvertBaseString with IDU_DISTANCE and yields a plain number with two decimals.
		/// </summary>
		public static string UGetDistanceString(float fDist, int wBaseFrom, int wBaseTo)
		{
			if (wBaseFrom == UGetInternalUnitSet() && wBaseTo == UGetOutputUnitSet())
			{
				// Only the row for the output set decides the format here: "FIS" is shown as
				// dashed feet-inch text built from feet, and "mm" as whole millimetres with zero
				// precision.
				var baseUnit = baseSet[wBaseTo, (int)UnitTypes.IDU_DISTANCE];
				const string f1 = "dashedFIS";
				const string iuValue = "mmValue";
				const string precision0Value = "Precision0Value";
				const string dahsedFIS = "DashedFIS";

				IExternalUnit displayUnit;
				// With the table as it stands, baseSet[1,1] is "FIS", so this branch is the one
				// taken. The "mm" branch and the scheme branch apply only if that cell holds
				// something else.
				if (baseUnit == "FIS")
				{
					displayUnit = new ExternalUnit<LengthMeasurementUnit>(f1, LengthMeasurementUnit.Foot,
						UnitsAPI.Instance.GetUnitFormat(dahsedFIS));
				}
				else if (baseUnit == "mm")
				{
					displayUnit = new ExternalUnit<LengthMeasurementUnit>(iuValue, LengthMeasurementUnit.Millimeter,
						UnitsAPI.Instance.GetUnitFormat(precision0Value));
				}
				else
				{
					// Falls back to the scheme's external unit for distance, which is Length with
					// the "Tiny" key.
					displayUnit = GetExternalUnit(UnitTypes.IDU_DISTANCE);
				}

				return UnitsAPI.ConvertToExternal(fDist, displayUnit);
			}

			return UConvertBaseString(fDist, UnitTypes.IDU_DISTANCE, wBaseFrom, wBaseTo);
		}

	    /// <summary>
	    /// Behaves like the overload without precision, except that precision reaches the fallback
	    /// path. For set 0 to set 1 the precision is ignored, and the unit's own format decides the
	    /// digits.
	    /// </summary>
	    public static string UGetDistanceString(float fDist, int wBaseFrom, int wBaseTo, int precision)
	    {
		    if (wBaseFrom == UGetInternalUnitSet() && wBaseTo == UGetOutputUnitSet())
		    {
			    var baseUnit = baseSet[wBaseTo, (int) UnitTypes.IDU_DISTANCE];
			    const string f1 = "dashedFIS";
			    const string iuValue = "mmValue";
			    const string precision0Value = "Precision0Value";
			    const string dahsedFIS = "DashedFIS";

			    IExternalUnit displayUnit;
			    if (baseUnit == "FIS")
			    {
				    displayUnit = new ExternalUnit<LengthMeasurementUnit>(f1, LengthMeasurementUnit.Foot,
					    UnitsAPI.Instance.GetUnitFormat(dahsedFIS));
			    }
			    else if (baseUnit == "mm")
			    {
				    displayUnit = new ExternalUnit<LengthMeasurementUnit>(iuValue, LengthMeasurementUnit.Millimeter,
					    UnitsAPI.Instance.GetUnitFormat(precision0Value));
			    }
			    else
			    {
				    displayUnit = GetExternalUnit(UnitTypes.IDU_DISTANCE);
			    }

			    return UnitsAPI.ConvertToExternal(fDist, displayUnit);
		    }

		    return UConvertBaseString(fDist, UnitTypes.IDU_DISTANCE, wBaseFrom, wBaseTo, precision);
	    }

		/// <summary>
		/// For set 0 to set 1, the text comes from the scheme's external unit, formatted by
		/// UnitsAPI. Any other pair converts through UConvertBaseToBase and prints in fixed-point
		/// with two decimals under the current culture. For example, 3.14159 becomes "3.14", or
		/// "3,14" in a culture that uses a comma separator.
		/// </summary>
		public static string UConvertBaseString(float number, UnitTypes wType, int wBaseFrom, int wBaseTo)
		{
			if (wBaseFrom == UGetInternalUnitSet() && wBaseTo == UGetOutputUnitSet())
			{
				var externalUnit = GetExternalUnit(wType);
				return UnitsAPI.ConvertToExternal(number, externalUnit);
			}

			var convertedNumber = UConvertBaseToBase(number, wType, wBaseFrom, wBaseTo);
			return string.Format("{0:F2}", convertedNumber);
		}

	    /// <summary>
	    /// The fast path is the same as in the two-decimal overload; precision shapes only the text
	    /// of the fallback path.
	    /// </summary>
	    public static string UConvertBaseString(float number, UnitTypes wType, int wBaseFrom, int wBaseTo, int precision)
	    {
		    if (wBaseFrom == UGetInternalUnitSet() && wBaseTo == UGetOutputUnitSet())
		    {
			    var externalUnit = GetExternalUnit(wType);
			    return UnitsAPI.ConvertToExternal(number, externalUnit);
		    }

		    var convertedNumber = UConvertBaseToBase(number, wType, wBaseFrom, wBaseTo);
		    // Builds the composite format from the precision: a precision of 3 gives "{0:F3}", so
		    // 2.5 prints as "2.500", and a precision of 0 rounds to a whole number.
		    return string.Format($"{{0:F{precision}}}", convertedNumber);
	    }

	    /// <summary>
	    /// Checks three routes in order. Set 0 to set 1, and set 1 to set 0, go through the unit
	    /// scheme and never read baseSet. Any other pair of distinct, in-range set ids, with a kind
	    /// strictly between IDU_NONE and IDU_MAX, converts between the two baseSet symbols.
	    /// Everything else, including equal set ids, returns the number as is.
	    /// </summary>
	    public static float UConvertBaseToBase(float number, UnitTypes wType, int wBaseFrom, int wBaseTo)
		{
			if (wBaseFrom == UGetInternalUnitSet() && wBaseTo == UGetOutputUnitSet())
			{
				string extUnits;
				var measurementType = GetMeasurementTypeFromUnitType(out extUnits, wType);

				return UConvertBaseToBase(number, measurementType, extUnits, true);
			}
			else if (wBaseFrom == UGetOutputUnitSet() && wBaseTo == UGetInternalUnitSet())
			{
				string extUnits;
				var measurementType = GetMeasurementTypeFromUnitType(out extUnits, wType);

				return UConvertBaseToBase(number, measurementType, extUnits, false);
			}
			else if (wBaseFrom >= 0 && wBaseFrom < IDU_MAXSET && wBaseTo >= 0 && wBaseTo < IDU_MAXSET && wBaseFrom != wBaseTo && wType > UnitTypes.IDU_NONE && wType < UnitTypes.IDU_MAX)
			{
				// Example: wBaseFrom 2, wBaseTo 3 and IDU_MODULUS (11) read "MPa" and "GPa" from
				// rows 2 and 3. Where both cells match, as with IDU_DISTANCE giving "mm" in both
				// rows, UConvertUnitsToUnits returns the number unchanged. The empty cells for
				// IDU_BOOL, IDU_INT and IDU_FLOAT compare equal in the same way.
				var unitFrom = baseSet[wBaseFrom, (int)wType];
				var unitTo = baseSet[wBaseTo, (int)wType];

				return UConvertUnitsToUnits(number, unitFrom, unitTo);
			}

			return number;
		}

		/// <summary>
		/// The measurementType and extUnits pair is meant to come from
		/// GetMeasurementTypeFromUnitType. The scheme's unit for that pair is the target when
		/// internalToExternal is true and the source when it is false, so both directions use the
		/// same external unit.
		/// </summary>
		public static float UConvertBaseToBase(float number, MeasurementType measurementType, string extUnits, bool internalToExternal)
		{
			var externalUnit = UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit(measurementType, extUnits);
			
			if (internalToExternal)
			{
				return UnitsAPI.ConvertToExternal(number, externalUnit.MeasurementUnit);
			}
			else
			{
				return UnitsAPI.ConvertToInternal(number, externalUnit.MeasurementUnit);
			}
		}

	    /// <summary>
	    /// Shared by the display paths, this resolves a kind to the current scheme's external unit
	    /// using the type and size key from GetMeasurementTypeFromUnitType.
	    /// </summary>
	    private static IExternalUnit GetExternalUnit(UnitTypes wType)
	    {
		    string extUnits;
		    var measurementType = GetMeasurementTypeFromUnitType(out extUnits, wType);

		    return UnitsAPI.Instance.CurrentUnitScheme.GetExternalUnit(measurementType, extUnits);
	    }

		/// <summary>
		/// Rows follow the set ids, from row 0 for imperial internal and row 1 for imperial output
		/// through to row 13. Columns follow UnitTypes as ints, so each row needs exactly IDU_MAX
		/// (40) entries. The entries are symbol strings that GetMeasurementUnit resolves, and
		/// column 0 is empty for IDU_NONE. The field is public and not readonly, so any change to a
		/// cell affects every conversion and display path that reads it.
		/// </summary>
		public static string[,] baseSet = new string[,]
		{
			{"","in","in","miles/hour","lb","lb","lb","lb/ft2","lb/ft2","plf","lb/in2","lb/in2","lb inch","radians","in","in2","in3","in","in","in3","in","radians","$","$/in","$/in2","$/in3","in2","in","","","","%","$/lb","K","$/in2","lb/in2","plf","lb/in3","in","in4"},
			{"", "FIS","sxth","miles/hour","lb","lb","lb","lb/ft2","lb/ft2","plf","lb/in2","lb/in2","lb inch","pitch","ft","in2","in3","ft","FIS","bft","mill","degrees","$","$/ft","$/ft2","$/ft3","in2","in","","","","%","$/lb","F","$/in2","lb/in2","plf","lb/ft3","in","in4"},
			{"","mm","mm","m/s","kN","kN","kN","kPa","kPa","kN/m","MPa","MPa","kN m","radians","mm","mm2","mm3","mm","mm","mm3","mm","degrees","$","$/mm","$/mm2","$/mm3","mm2","mm","", "", "","%","$/kg","K","$/mm2","MPa","N/mm","N/mm3","mm","mm4"},	
			{"","mm","mm","m/s","kN","kN","kN","kPa","kPa","kN/m","MPa","GPa","kN m","degrees","m","mm2","m3","m","m","m3","km","degrees","$","$/m","$/m2","$/m3","mm2","mm","", "", "","%","$/kg","C","$/m2","MPa","N/mm","N/mm3","mm","mm4"},
			{"","cm","cm","m/s","kg","kg","kg","Kg/cm2","Kg/cm2","kg/cm","Kg/cm2","Kg/cm2","kg cm","radians","cm","cm2","cm3","cm","cm","cm3","cm","degrees","$","$/cm","$/cm2","$/cm3","cm2","cm","", "", "","%","$/kg","K","$/cm2","Kg/cm2","kg/cm","N/mm3","cm","mm4"},
			{"","cm","cm","m/s","kg","kg","kg","Kg/m2","Kg/m2","kg/m","Kg/cm2","Kg/m2","kg m","pitchriseover10","m","cm2","cm3","m","m","m3","km","degrees","$","$/cm","$/cm2","$/cm3","mm2","mm","", "", "","%","$/kg","C","$/cm2","Kg/cm2","kg/cm","N/mm3","cm","mm4"},
			{"","m","m","m/s","kN","kN","kN","kPa","kPa","kN/m","kPa","kPa","kN m","radians","m","m2","m3","m","m","m3","m","degrees","$","$/m","$/m2","$/m3","m2","m","", "", "", "%","$/kg","K","$/m2","kPa","kN/m","kN/m3","m","mm4"},
			{"","m","m","m/s","kN","kN","kN","kPa","kPa","kN/m","MPa","GPa","kN m","degrees","m","m2","m3","m","m","m3","km","degrees","$","$/m","$/m2","$/m3","mm2","mm","", "", "","%","$/kg","C","$/m2","MPa","kN/m","N/mm3","m","mm4"},
			{"","mm","mm","m/s","N","N","N","MPa","MPa","kN/m","MPa","MPa","N mm","radians","mm","mm2","mm3","mm","mm","mm3","km","degrees","$","$/mm","$/mm2","$/mm3","mm2","mm","", "", "","%","$/kg","K","$/mm2","MPa","kN/m","N/mm3","m","mm4"},
			{"","m","mm","m/s","kN","kN","kN","kN/m2","kN/m2","kN/m","MPa","MPa","kN m","degrees","m","m2","m3","m","m","m3","km","degrees","$","$/cm","$/cm2","$/cm3","cm2","mm","", "", "","%","$/kg","C","$/m2","N/cm2","N/cm","kg/m3","mm","mm4"},
			{"","ft","ft","feet/second","lb","lb","lb","lb/ft2","lb/ft2","plf","lb/ft2","lb/ft2","lb ft","radians","ft","ft2","ft3","ft","ft","ft3","ft","radians","$","$/ft","$/ft2","$/ft3","ft2","ft","", "", "","%","$/lb","k","$/ft2","lb/ft2","plf","lb/ft3","ft","mm4"},
			{"","ft","sxth","miles/hour","lb","lb","lb","lb/ft2","lb/ft2","plf","lb/in2","lb/in2","lb inch", "pitch","ft","ft2","ft3","ft","FIS","bft","mill","degrees","$","$/ft","$/ft2","$/ft3","in2","in","", "", "","%","$/lb","F","$/in2","lb/in2","plf","lb/ft3","in","mm4"},
			{"","mm","cm","m/s","kg","kg","kg","Kg/m2","Kg/m2","kg/m","Kg/cm2","Kg/m2","kg m","radians","cm","cm2","cm3","cm","cm","cm3","cm","degrees","$","$/cm","$/cm2","$/cm3","mm2","mm","", "", "","%","$/kg","K","$/cm2","Kg/cm2","kg/m","kg/m3","cm","mm4"},
			{"","mm","mm","m/s","N","N","N","N/m2","N/m2","N/m","N/mm2","N/m2","N m","pitchriseover10","m","mm2","m3","m","m","m3","km","degrees","$","$/m","$/m2","$/m3","mm2","mm","", "", "","%","$/kg","C","$/mm2","N/mm2","N/m","N/m3","m","mm4"},
		};
    }

	/// <summary>
	/// Each value doubles as a column index into baseSet, so the values must stay contiguous from
	/// 0. IDU_MAX is both the column count and the exclusive bound that UConvertBaseToBase checks.
	/// </summary>
	public enum UnitTypes
	{
		IDU_NONE = 0,
		IDU_DISTANCE = 1,
		IDU_DEFLECTION = 2,
		IDU_SPEED = 3,
		IDU_FORCE = 4,
		IDU_REACTION = 5,
		IDU_CONCLOAD = 6,
		IDU_PRESSURE = 7,
		IDU_REGULARLOAD = 8,
		IDU_SPECIALLOAD = 9,
		IDU_STRESS = 10,
		IDU_MODULUS = 11,
		IDU_MOMENT = 12,
		IDU_ANGLE = 13,
		IDU_ALTITUDE = 14,
		IDU_AREA = 15,
		IDU_VOLUME = 16,
		IDU_SELECTLENGTH = 17,
		IDU_RANDOMLENGTH = 18,
		IDU_STOCKVOLUME = 19,
		IDU_BIGDISTANCE = 20,
		IDU_SAWANGLE = 21,
		IDU_PRICE = 22,
		IDU_PRICEPERLENGTH = 23,
		IDU_PRICEPERAREA = 24,
		IDU_PRICEPERVOLUME = 25,
		IDU_PLATE_AREA = 26,
		IDU_PLATE_MEASURE = 27,
		IDU_BOOL = 28,
		IDU_INT = 29,
		IDU_FLOAT = 30,
		IDU_PERCENTAGE = 31,
		IDU_PRICEPERWEIGHT = 32,
		IDU_TEMPERATURE = 33,
		IDU_PLATE_PRICEPERAREA = 34,
		IDU_PLATE_GRIP = 35,
		IDU_PLATE_SHEAR = 36,
		IDU_DENSITY = 37,
		IDU_SMALL_DISTANCE = 38,
		IDU_MOMENT_OF_INERTIA = 39,
		IDU_MAX = 40,
	}
}
