using System;
using System.Globalization;

using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Shared
{
    public partial class Units
    {
        /// <summary>
        /// Lengths: the plain units convert through LengthConversions (units per metre); the
        /// feet-and-inches forms (FIS, FIF, FID) hold feet and IF holds inches, shown as
        /// feet-inches-sixteenths ("10-03-08"), feet-inches-fraction (10' 3 1/2"),
        /// feet-inches-decimal (10' 3.5") and inches-fraction (123 1/2").
        /// </summary>
        private partial class LengthConverter
        {
            public override Category GetSupportedCategory()
            {
                return Category.Length;
            }

            private static float UnitsPerMetre(int index)
            {
                switch ((LengthUnits)index)
                {
                    case LengthUnits.FIS:
                    case LengthUnits.FIF:
                    case LengthUnits.FID:
                        return LengthConversions[(int)LengthUnits.Feet];
                    case LengthUnits.IF:
                        return LengthConversions[(int)LengthUnits.Inches];
                    case LengthUnits.TenThousanthInch:
                        return LengthConversions[(int)LengthUnits.Inches] * 10000f;
                    case LengthUnits.Points:
                        return LengthConversions[(int)LengthUnits.Inches] * 72f;
                    case LengthUnits.Thousandths:
                        return LengthConversions[(int)LengthUnits.Inches] * 1000f;
                    case LengthUnits.Eigths:
                        return LengthConversions[(int)LengthUnits.Inches] * 8f;
                    case LengthUnits.ThirtySecondInch:
                        return LengthConversions[(int)LengthUnits.Inches] * 32f;
                    case LengthUnits.InchHundredths:
                        return LengthConversions[(int)LengthUnits.Inches] * 100f;
                    case LengthUnits.HalfInch:
                        return LengthConversions[(int)LengthUnits.Inches] * 2f;
                    case LengthUnits.pixel:
                        return LengthConversions[(int)LengthUnits.Inches] * 96f;
                    default:
                        return LengthConversions[index];
                }
            }

            public override float ConvertUnit(float val, int indexFrom, int indexTo)
            {
                return val / UnitsPerMetre(indexFrom) * UnitsPerMetre(indexTo);
            }

            protected override Strings.ID[] UnitLabelIDs
            {
                get
                {
                    // Same order as LengthUnits.
                    return new Strings.ID[] {
                        Strings.ID.UnitLabels_Distance_Inches,
                        Strings.ID.UnitLabels_Distance_ft,
                        Strings.ID.UnitLabels_Distance_FIS,
                        Strings.ID.UnitLabels_Distance_Inches,
                        Strings.ID.UnitLabels_Distance_Mile,
                        Strings.ID.UnitLabels_Distance_MM,
                        Strings.ID.UnitLabels_Distance_CM,
                        Strings.ID.UnitLabels_Distance_M,
                        Strings.ID.UnitLabels_Distance_KM,
                        Strings.ID.UnitLabels_Distance_FIS,
                        Strings.ID.UnitLabels_Distance_FIS,
                        Strings.ID.UnitLabels_Distance_Inches,
                    };
                }
            }

            private static bool IsFeetAndInches(int index)
            {
                LengthUnits unit = (LengthUnits)index;
                return unit == LengthUnits.FIS || unit == LengthUnits.FIF || unit == LengthUnits.FID || unit == LengthUnits.IF;
            }

            /// <summary>
            /// A value in the unit of index as text, in that unit's form; the feet-and-inches forms
            /// round to a sixteenth of an inch (FID to two decimals of an inch).
            /// </summary>
            private static string FormatIn(float val, int index, int precision)
            {
                LengthUnits unit = (LengthUnits)index;
                if (!IsFeetAndInches(index))
                    return val.ToString("F" + Math.Max(0, precision), CultureInfo.CurrentCulture);

                string sign = val < 0 ? "-" : string.Empty;
                float inches = Math.Abs(unit == LengthUnits.IF ? val : val * 12f);
                if (unit == LengthUnits.FID)
                {
                    int wholeFeet = (int)(inches / 12f);
                    float rest = (float)Math.Round(inches - wholeFeet * 12f, 2);
                    if (rest >= 12f)
                    {
                        wholeFeet++;
                        rest -= 12f;
                    }
                    return string.Format(CultureInfo.CurrentCulture, "{0}{1}' {2:0.##}\"", sign, wholeFeet, rest);
                }

                int sixteenths = (int)Math.Round(inches * 16f);
                int feet = unit == LengthUnits.IF ? 0 : sixteenths / 192;
                int inch = (sixteenths - feet * 192) / 16;
                int sxth = sixteenths % 16;
                if (unit == LengthUnits.FIS)
                    return string.Format("{0}{1}-{2:00}-{3:00}", sign, feet, inch, sxth);

                string fraction = string.Empty;
                if (sxth != 0)
                {
                    int numerator = sxth;
                    int denominator = 16;
                    while (numerator % 2 == 0)
                    {
                        numerator /= 2;
                        denominator /= 2;
                    }
                    fraction = " " + numerator + "/" + denominator;
                }
                if (unit == LengthUnits.IF)
                    return sign + inch + fraction + "\"";
                if (inch == 0 && sxth == 0)
                    return sign + feet + "'";
                return sign + feet + "' " + inch + fraction + "\"";
            }

            public override string FormatOutputString(float val, BaseUnits unitInfo, Units.Type type, FormatOptions displayOptions)
            {
                if (IsFeetAndInches(unitInfo.UnitIndex))
                    return FormatIn(val, unitInfo.UnitIndex, unitInfo.Precision);
                return base.FormatOutputString(val, unitInfo, type, displayOptions);
            }

            /// <summary>
            /// A length in unitsFrom as text in unitsTo; Fractional shows feet and inches as
            /// feet-inches-fraction.
            /// </summary>
            public string Format(float val, LengthUnits unitsFrom, LengthUnits unitsTo, Display display)
            {
                float converted = ConvertUnit(val, (int)unitsFrom, (int)unitsTo);
                if (display == Display.Fractional && (unitsTo == LengthUnits.Feet || unitsTo == LengthUnits.FID))
                    return FormatIn(converted, (int)LengthUnits.FIF, 0);
                if (display == Display.Fractional && unitsTo == LengthUnits.Inches)
                    return FormatIn(converted, (int)LengthUnits.IF, 0);
                if (display == Display.Decimal && IsFeetAndInches((int)unitsTo))
                    return converted.ToString("0.###", CultureInfo.CurrentCulture);
                return FormatIn(converted, (int)unitsTo, 3);
            }

            /// <summary>
            /// A length in feet as feet-inches-fraction text.
            /// </summary>
            public string FormatIFValue(float val)
            {
                return FormatIn(val, (int)LengthUnits.FIF, 0);
            }

            /// <summary>
            /// Reads a length: a feet-and-inches text (10' 3 1/2", 10-03-08, 3 1/2") as feet,
            /// else a number with an optional unit label.
            /// </summary>
            public override float DisplayStringToInternal(Units units, Units.Type type, string val, bool interpretSingleValue, out bool success)
            {
                success = false;
                if (string.IsNullOrEmpty(val))
                    return 0f;

                string text = val.Trim();
                bool negative = text.StartsWith("-");
                bool positiveIndicated = text.StartsWith("+");
                if (negative || positiveIndicated)
                    text = text.Substring(1).Trim();

                int displayIndex = units.GetDisplayUnitIndex(type);
                bool feetAndInchesText = text.IndexOf('\'') >= 0 || text.IndexOf('"') >= 0 || text.IndexOf('/') >= 0
                    || (IsFeetAndInches(displayIndex) && (text.IndexOf('-') > 0 || text.IndexOf(' ') > 0));
                if (!feetAndInchesText)
                {
                    float plain = base.DisplayStringToInternal(units, type, text, interpretSingleValue, out success);
                    return negative ? -plain : plain;
                }

                int spaceCnt = text.Split(' ').Length - 1;
                int hyphenCnt = text.Split('-').Length - 1;
                int plusCnt = text.Split('+').Length - 1;
                string label = Strings.Text(Strings.ID.UnitLabels_Distance_FIS);
                string decimalFeet = ProcessFormattedDistance(units, type, text, spaceCnt, hyphenCnt, plusCnt, ref label, negative, positiveIndicated, true);

                float feet;
                if (string.IsNullOrEmpty(decimalFeet)
                    || !float.TryParse(decimalFeet, NumberStyles.Float, CultureInfo.CurrentCulture, out feet))
                    return 0f;

                success = true;
                if (negative && feet > 0)
                    feet = -feet;
                return ConvertUnit(feet, (int)LengthUnits.Feet, units.GetInternalUnitIndex(type));
            }
        }
    }
}
