using System;
using System.Globalization;
using System.Text;

using Strings = Daldaren.LocalizedStrings.Strings;

namespace Daldaren.Shared
{
    public partial class Units
    {
        /// <summary>
        /// The index order of the length converter's units; the same order as LengthUnits.
        /// </summary>
        private enum LengthType
        {
            Inch,
            Feet,
            FIS,
            SxthInch,
            Mi,
            Mm,
            Cm,
            M,
            Km,
            FIF,
            FID,
            IF
        }

        /// <summary>
        /// The index order of the angle converter's units; the same order as AngleUnits.
        /// </summary>
        private enum AngleType
        {
            Degrees,
            Radians,
            Grad,
            Rise12,
            Rise10
        }

        /// <summary>
        /// Converts the values of one quantity category between its units (indexed by the
        /// category's unit enum), formats them for output and reads them back from text.
        /// </summary>
        private abstract class UnitConverter
        {
            public abstract Category GetSupportedCategory();

            public abstract float ConvertUnit(float val, int indexFrom, int indexTo);

            /// <summary>
            /// The label of each unit, in the order of the category's unit enum.
            /// </summary>
            protected abstract Strings.ID[] UnitLabelIDs { get; }

            /// <summary>
            /// The number alone, with the unit's precision; trailing zeroes removed when asked.
            /// </summary>
            protected virtual string FormatMagnitudeForOutput(float val, BaseUnits unitInfo, ref FormatOptions displayOptions)
            {
                string text = val.ToString("F" + Math.Max(0, unitInfo.Precision), CultureInfo.CurrentCulture);
                if ((displayOptions & FormatOptions.Trimmed) == FormatOptions.Trimmed)
                {
                    string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                    if (text.Contains(separator))
                        text = text.TrimEnd('0').TrimEnd(separator.ToCharArray());
                }
                return text;
            }

            /// <summary>
            /// A value given in the unit of unitInfo, as text: the number, and with DisplayLabel
            /// the unit's label (a label holding "{0}" is a format for the number).
            /// </summary>
            public virtual string FormatOutputString(float val, BaseUnits unitInfo, Units.Type type, FormatOptions displayOptions)
            {
                string magnitude = FormatMagnitudeForOutput(val, unitInfo, ref displayOptions);
                if ((displayOptions & FormatOptions.DisplayLabel) != FormatOptions.DisplayLabel)
                    return magnitude;

                string label = Strings.Text(unitInfo.LabelID);
                if (label.Contains("{0}"))
                    return string.Format(label, magnitude);
                return magnitude + " " + label;
            }

            public float DisplayStringToInternal(Units units, Units.Type type, string val, out bool success)
            {
                return DisplayStringToInternal(units, type, val, false, out success);
            }

            /// <summary>
            /// Reads a number, with an optional unit label after it, and converts it from that unit
            /// (else the display unit of the type) to the internal unit. Text that is no number
            /// gives 0 and success false.
            /// </summary>
            public virtual float DisplayStringToInternal(Units units, Units.Type type, string val, bool interpretSingleValue, out bool success)
            {
                success = false;
                if (val == null)
                    return 0f;

                string text = val.Trim();
                int unitIndex = units.GetDisplayUnitIndex(type);
                Strings.ID[] labels = UnitLabelIDs;
                int longest = 0;
                for (int i = 0; i < labels.Length; i++)
                {
                    string label = Strings.Text(labels[i]).Replace("{0}", string.Empty).Trim();
                    if (label.Length > longest && text.Length > label.Length && text.EndsWith(label, StringComparison.OrdinalIgnoreCase))
                    {
                        longest = label.Length;
                        unitIndex = i;
                    }
                }
                if (longest > 0)
                    text = text.Substring(0, text.Length - longest).Trim();

                float number;
                if (!float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                    return 0f;

                success = true;
                return ConvertUnit(number, unitIndex, units.GetInternalUnitIndex(type));
            }

            /// <summary>
            /// Writes the squares and cubes of unit labels (m2, in3) and the exponents of numbers
            /// in scientific notation (E+5) as superscripts.
            /// </summary>
            protected static string ApplySupersctipt(string text)
            {
                if (string.IsNullOrEmpty(text))
                    return text;

                const string superscripts = "\u2070\u00B9\u00B2\u00B3\u2074\u2075\u2076\u2077\u2078\u2079";
                StringBuilder result = new StringBuilder(text.Length);
                int i = 0;
                while (i < text.Length)
                {
                    char c = text[i];
                    if ((c == '2' || c == '3') && i > 0 && char.IsLetter(text[i - 1]) && text[i - 1] != 'E'
                        && (i + 1 == text.Length || !char.IsDigit(text[i + 1])))
                    {
                        result.Append(superscripts[c - '0']);
                        i++;
                    }
                    else if (c == 'E' && i + 1 < text.Length && (text[i + 1] == '+' || text[i + 1] == '-') && i > 0 && char.IsDigit(text[i - 1]))
                    {
                        result.Append("\u00D710");
                        i++;
                        if (text[i] == '-')
                            result.Append('\u207B');
                        i++;
                        while (i < text.Length && char.IsDigit(text[i]))
                        {
                            result.Append(superscripts[text[i] - '0']);
                            i++;
                        }
                    }
                    else
                    {
                        result.Append(c);
                        i++;
                    }
                }
                return result.ToString();
            }
        }
    }
}
