/*
 * Parses and formats measurement values through composite format strings in which argument {0} is
 * the value and argument {1} is the unit symbol. Each call gets a parsed description of the format
 * string, plus a matching regex, from the base class cache. TryParse matches input text against
 * that regex, while Format adjusts the value and symbol arguments from the measurement's units and
 * hint before calling string.Format with the current culture. ApplyHint and ExtractHint work on
 * raw format strings instead, writing a hint's precision and unit display choice into a string or
 * reading them back out.
 */
namespace LormeNix.Foundation.Units.UnitFormatters
{
    using System;
    using System.Collections.Concurrent;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// The standard unit formatter.
    /// </summary>
    public sealed class StandardUnitFormatter : UnitFormatterBase<StandardUnitFormatInfo>
    {
        /// <summary>
        /// The regular expression which matches the precision specifier of the value argument in a format string.
        /// </summary>
        private static readonly Regex _precisionRegex = new Regex(@"(?:({0:[^C|c|F|f|G|g|E|e|X|x|P|p|N|n|R|r]*)(?:([C|c|F|f|G|g|E|e|X|x|P|p|N|n|R|r])(\d+))+(.*}))+", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// Matches a value argument in exponential form: group 1 is "{0:0." or "{0:0,", group 2 is
        /// the run of zeros that sets the digit count, and group 3 is the exponent part through the
        /// closing brace. For "{0:0.00E+0}" the groups are "{0:0.", "00" and "E+0}".
        /// </summary>
        private static readonly Regex _exponentialRegex = new Regex(@"(?:({0:0[.,])(0+)([E|e][+|-]?0+}))+", RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// Shared "{1}" argument, built once in the static constructor, that Format appends when a
        /// hint asks for a unit symbol but the format string has no symbol argument.
        /// </summary>
        private static StandardUnitFormatArgument _simpleSymbolArgument;

        /// <summary>
        /// Initializes the class <see cref="StandardUnitFormatter"/>.
        /// </summary>
        static StandardUnitFormatter()
        {
            _simpleSymbolArgument = new StandardUnitFormatArgument();
            _simpleSymbolArgument.Initialize("{1}");
        }

        /// <summary>
        /// Returns true when the input matches the format's regex or, for currency, when it parses
        /// as a current-culture currency amount. The value is then a decimal or a double, and the
        /// unit is the one whose input strings match the captured symbol.
        /// </summary>
        public override bool TryParse(string valueString, MeasurementType measurementType, string formatString, out object value, out Enum measurementUnit)
        {
            // Currency input is tried first as a plain culture currency string, so "$12.50" under
            // en-US parses without the format regex.
            if (measurementType == MeasurementType.Currency && decimal.TryParse(valueString, NumberStyles.Currency, null, out var outValue))
            {
                value = outValue;
                // Only text containing the culture's currency symbol is tagged as the normal
                // denomination; a bare number leaves the unit null.
                measurementUnit = valueString.Contains(CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol)
                    ? CurrencyMeasurementUnit.NormalDenomination
                    : null;

                return true;
            }

            // The regex comes from the same cached entry as the format info, so its group names
            // line up with the GroupName values of the arguments used below.
            var formatInfo = this.GetFormatStringInfo(formatString, out var regex);

            value = null;
            measurementUnit = null;

            var match = regex.Match(valueString);
            if (match.Success)
            {
                // An optional "sign" group applies to whichever number the value group captured,
                // so "-" with "3.5" gives -3.5.
                var sign = 1;
                var group = match.Groups["sign"];
                if (group != null && group.Success)
                {
                    sign = group.Value == "-" ? -1 : 1;
                }

                var argument = formatInfo.ValueArgument;
                if (argument != null)
                {
                    group = match.Groups[argument.GroupName];
                    if (group != null && group.Success)
                    {
                        // These measurement types are parsed as decimal and all others as double,
                        // and the type of the stored value follows that choice.
                        switch (measurementType)
                        {
                            case MeasurementType.Currency:
                            case MeasurementType.LineLoad:
                            case MeasurementType.MassPerArea:
                            case MeasurementType.MassPerLength:
                            case MeasurementType.PricePerLength:
                                if (!decimal.TryParse(group.Value, NumberStyles.Any, null, out var decimalValue))
                                {
                                    return false;
                                }

                                value = sign * decimalValue;
                                break;

                            default:
                                if (!double.TryParse(group.Value, NumberStyles.Any, null, out var doubleValue))
                                {
                                    return false;
                                }

                                // Rejects a non-zero length written with a leading zero and no
                                // decimal separator: "05" fails, while "0" and "0.5" pass.
                                if (measurementType == MeasurementType.Length && doubleValue != 0 && valueString.StartsWith("0") && !valueString.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator))
                                {
                                    return false;
                                }

                                value = sign * doubleValue;
                                break;
                        }
                    }
                }

                argument = formatInfo.SymbolArgument; //find measurement unit symbol if exist
                if (argument != null)
                {
                    group = match.Groups[argument.GroupName];
                    if (group != null && group.Success)
                    {
                        var inputSymbol = group.Value;
                        // The first unit whose valid input strings equal the captured symbol,
                        // ignoring case under the invariant culture, wins.
                        foreach (var unitInfo in UnitsAPI.Instance.GetUnitSymbols(measurementType))
                        {
                            if (unitInfo.ValidInputStrings.Any(item => StringComparer.InvariantCultureIgnoreCase.Compare(item, inputSymbol) == 0))
                            {
                                measurementUnit = unitInfo.MeasurementUnit;
                                break;
                            }
                        }

                        // A captured symbol that names no unit of this measurement type fails the
                        // whole parse.
                        if (measurementUnit == null)
                        {
                            return false;
                        }
                    }
                }

                // Reaching here means the regex matched; value stays null if the value group
                // captured nothing, and the unit stays null if no symbol was captured.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Formats a UnitMeasurement with its unit symbol, or any other argument as a bare value.
        /// The format must contain a {0} argument, otherwise an ArgumentException is thrown.
        /// </summary>
        public override string Format(string format, object arg, IFormatProvider formatProvider)
        {
            object value = arg;
            bool isCurrency = false;
            string unitSymbol = null;

            // The steps below reinitialize, resize or skip the arguments of this format info,
            // which is a clone from the base cache.
            var formatInfo = this.GetFormatStringInfo(format, out _);
            var valueArgument = formatInfo.ValueArgument;
            if (valueArgument == null)
            {
                throw new ArgumentException(string.Format("A format string has been submitted to the {0} without a first argument '{{0}}'.", GetType().Name), nameof(format));
            }

            var symbolArgument = formatInfo.SymbolArgument;

            // For a UnitMeasurement, the unit and hint decide precision and symbol; any other
            // argument reaches string.Format unchanged.
            if (arg is UnitMeasurement unitMeasurement)
            {
                var mesurementType = UnitsAPI.GetMeasurementType(unitMeasurement.Units);
                var hint = unitMeasurement.Hint;
                var internalValue = unitMeasurement.Value;
                value = internalValue;

                // Special case to catch code that doesn't add the pitch units hint
                if (mesurementType == MeasurementType.Angle
                    && (unitMeasurement.Units.Equals(AngleMeasurementUnit.Pitch)
                        || unitMeasurement.Units.Equals(AngleMeasurementUnit.PitchRiseOver10)))
                {
                    // Pitch angles take their precision from the first F, N, G or R component
                    // found, with a hint's precision taking priority. They are then rewritten to a
                    // "0.#" pattern, so precision 2 gives "{0:0.##}", which drops trailing zeros.
                    if (valueArgument.TryGetComponent('F', out var prec)  
                        || valueArgument.TryGetComponent('N', out prec) 
                        || valueArgument.TryGetComponent('G', out prec) 
                        || valueArgument.TryGetComponent('R', out prec))
                    {
                        if (prec != null)
                        {
                            var precisionValue = (hint != null && hint.Precision.HasValue) ? hint.Precision.Value : prec.Value;
                            valueArgument.Initialize("{0:0." + new string('#', precisionValue) + "}");
                        }
                    }

                    var floatValue = Convert.ToSingle(unitMeasurement.Value);
                    // Values above 10000 or below -10000 skip formatting and return the fixed
                    // strings "90°" and "-90°".
                    if (floatValue > 10000f)
                    {
                        return "90°";
                    }

                    if (floatValue < -10000f)
                    {
                        return "-90°";
                    }
                }
                else
                {
                    // Only the normal currency denomination counts as currency here, and it later
                    // gets its symbol from the 'C' format specifier rather than from argument {1}.
                    isCurrency = mesurementType == MeasurementType.Currency && unitMeasurement.Units.Equals(CurrencyMeasurementUnit.NormalDenomination);
                    if (hint != null)
                    {
                        if (hint.Precision.HasValue)
                        {
                            // The ToArray snapshot lets every float component be set to the hint's
                            // precision without changing the sequence being enumerated, so
                            // "{0:F2}" with precision 4 formats as F4.
                            foreach (var floatComponent in (from c in valueArgument where c.IsFloat select c).ToArray())
                            {
                                valueArgument.SetComponent(floatComponent, hint.Precision);
                            }
                        }
                    }
                }

                // A hint's display format takes priority over the symbol format written in the
                // format string.
                if (hint != null && hint.UnitDisplayFormat.HasValue)
                {
                    unitSymbol = this.GetSymbolString(unitMeasurement.Units, hint.UnitDisplayFormat.Value);
                    // When the format string has no {1} argument, the shared "{1}" is appended and
                    // the symbol gets a leading space, so it stays separated from the value.
                    if (symbolArgument == null && !string.IsNullOrWhiteSpace(unitSymbol) && !isCurrency)
                    {
                        unitSymbol = " " + unitSymbol;
                        formatInfo.AppendArgument(_simpleSymbolArgument);
                    }
                }
                else
                {
                    if (symbolArgument != null)
                    {
                        unitSymbol = UnitsAPI.Instance.GetUnitSymbol(unitMeasurement.Units).GetDisplayString(symbolArgument.SymbolFormat);
                    }
                }
            }

            string result;
            // When there is no symbol to show, or the value is currency, argument {1} is skipped
            // along with any whitespace-only literal right after {0}, so "{0:F2} {1}" yields just
            // the number.
            if (string.IsNullOrWhiteSpace(unitSymbol) || isCurrency)
            {
                if (symbolArgument != null)
                {
                    symbolArgument.Skip = true;
                    if (formatInfo.TryGetLiteralFollowingArgument(0, out var literal) && string.IsNullOrWhiteSpace(literal.ToString()))
                    {
                        literal.Skip = true;
                    }
                }

                // A currency value with a symbol and no C component has its first float component
                // swapped for C at the same precision, so "{0:F2}" becomes "{0:C2}" and the
                // current culture adds its currency symbol.
                if (isCurrency && !string.IsNullOrWhiteSpace(unitSymbol) && !valueArgument.ContainsComponent('C'))
                {
                    var precision = (from c in valueArgument where c.IsFloat select c).FirstOrDefault();
                    if (valueArgument.TryGetComponent(precision, out var pValue))
                    {
                        valueArgument.RemoveComponent(precision);
                    }

                    valueArgument.SetComponent('C', pValue);
                }

                result = string.Format(CultureInfo.CurrentCulture, formatInfo.ToString(), value);
            }
            else
            {
                // Only this branch passes the symbol as argument {1}.
                result = string.Format(CultureInfo.CurrentCulture, formatInfo.ToString(), value, unitSymbol);
            }

            return result;
        }

        /// <summary>
        /// Rewrites a format string so that it carries a hint's precision and unit display choice.
        /// Both arguments are required.
        /// </summary>
        public override string ApplyHint(string formatString, IUnitFormatHint formatHint)
        {
            if (formatString == null)
            {
                throw new ArgumentNullException(nameof(formatString));
            }

            if (formatHint == null)
            {
                throw new ArgumentNullException(nameof(formatHint));
            }

            if (formatHint.Precision.HasValue)
            {
                // Exponential formats express precision as the count of zeros after the separator,
                // so "{0:0.00E+0}" with precision 3 becomes "{0:0.000E+0}". A precision of 0 still
                // keeps one zero.
                if (_exponentialRegex.Match(formatString).Success)
                {
                    var precision = formatHint.Precision.Value > 0 ? formatHint.Precision.Value : 1;
                    formatString = _exponentialRegex.Replace(formatString, "${1}" + new string('0', precision) + "${3}");
                }
                else if (_precisionRegex.Match(formatString).Success)
                {
                    // The precision regex splits a value argument into four groups: "{0:" plus any
                    // leading non-specifier text, a specifier letter, its digits, and the rest
                    // through the last brace. Only the digits change, so "{0:F2} {1}" with
                    // precision 4 becomes "{0:F4} {1}".
                    formatString = _precisionRegex.Replace(formatString, "${1}${2}" + formatHint.Precision.Value + "${4}");
                }
                else
                {
                    // With no specifier digits to replace, an F specifier is inserted right after
                    // "{0:", or a ":F" suffix is added to "{0}", so "{0}" with precision 2 becomes
                    // "{0:F2}". A string with neither form is left unchanged.
                    var insertPosition = formatString.IndexOf("{0:");
                    if (insertPosition >= 0)
                    {
                        formatString = formatString.Insert(insertPosition + "{0:".Length, "F" + formatHint.Precision.Value);
                    }
                    else
                    {
                        insertPosition = formatString.IndexOf("{0}");
                        if (insertPosition >= 0)
                        {
                            formatString = formatString.Insert(insertPosition + "{0".Length, ":F" + formatHint.Precision.Value);
                        }
                    }
                }
            }

            if (formatHint.UnitDisplayFormat.HasValue)
            {
                var symbolArgumentIndex = formatString.IndexOf("{1");
                // DisplayFormat.Value cuts the string at the first "{1" and trims trailing
                // whitespace, so "{0:F2} {1}" becomes "{0:F2}".
                if (formatHint.UnitDisplayFormat.Value == DisplayFormat.Value)
                {
                    if (symbolArgumentIndex >= 0)
                    {
                        formatString = formatString.Substring(0, symbolArgumentIndex).TrimEnd();
                    }
                }
                else if (symbolArgumentIndex < 0)
                {
                    // Without an existing symbol argument, the abbreviation choice appends "
                    // {1:Abbreviation}" and any other choice appends " {1}". An existing symbol
                    // argument is kept as it is.
                    if (formatHint.UnitDisplayFormat.Value == DisplayFormat.ValueWithMeasurementAbbreviation)
                    {
                        formatString = formatString + " {1:" + UnitSymbolFormat.Abbreviation + "}";
                    }
                    else
                    {
                        formatString += " {1}";
                    }
                }
            }

            return formatString;
        }

        /// <summary>
        /// Reads precision and unit display format back from a format string into the hint, setting
        /// precision to null when no specifier digits are found.
        /// </summary>
        public override void ExtractHint(string formatString, IUnitFormatHint formatHint)
        {
            if (formatString == null)
            {
                throw new ArgumentNullException(nameof(formatString));
            }

            if (formatHint == null)
            {
                throw new ArgumentNullException(nameof(formatHint));
            }

            var matches = _precisionRegex.Match(formatString);
            if (matches.Success)
            {
                // Group 3 of the precision regex holds the specifier digits, for example 2 from
                // "{0:F2}".
                var group = matches.Groups[3];
                if (group != null && group.Success && int.TryParse(group.Value, out var value))
                {
                    formatHint.Precision = value;
                }
                else
                {
                    formatHint.Precision = null;
                }
            }
            else
            {
                formatHint.Precision = null;
            }

            var unitSymbolIndex = formatString.IndexOf("{1");
            // A format with no "{1" argument is read as DisplayFormat.Value.
            if (unitSymbolIndex < 0)
            {
                formatHint.UnitDisplayFormat = DisplayFormat.Value;
            }
            else
            {
                // Skips past "{1:" and checks whether the symbol format begins with the
                // abbreviation name. For "{0} {1}" the index reaches the end of the string, so the
                // plain symbol format is chosen.
                unitSymbolIndex += 3;
                if (formatString.Length > unitSymbolIndex)
                {
                    if (formatString.Substring(unitSymbolIndex).StartsWith(UnitSymbolFormat.Abbreviation.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    {
                        formatHint.UnitDisplayFormat = DisplayFormat.ValueWithMeasurementAbbreviation;
                    }
                    else
                    {
                        formatHint.UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol;
                    }
                }
                else
                {
                    formatHint.UnitDisplayFormat = DisplayFormat.ValueWithMeasurementUnitSymbol;
                }
            }
        }

        /// <summary>
        /// Maps a display format to the unit's symbol text. DisplayFormat.Value returns null, which
        /// Format treats as having no symbol.
        /// </summary>
        private string GetSymbolString(Enum measurmentUnit, DisplayFormat displayFormat)
        {
            switch (displayFormat)
            {
                case DisplayFormat.Value:
                    return null;

                case DisplayFormat.ValueWithMeasurementAbbreviation:
                    return UnitsAPI.Instance.GetUnitSymbol(measurmentUnit).GetDisplayString(UnitSymbolFormat.Abbreviation);

                case DisplayFormat.ValueWithMeasurementUnitSymbol:
                    return UnitsAPI.Instance.GetUnitSymbol(measurmentUnit).GetDisplayString(UnitSymbolFormat.Symbol);

                default:
                    throw new ArgumentException("Unhandled case.", nameof(displayFormat));
            }
        }
    }
}
