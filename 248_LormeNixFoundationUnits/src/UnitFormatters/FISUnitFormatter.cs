/*
 * Converts lengths in feet to and from a feet–inches–fraction text form. The form comes from a
 * composite format string whose arguments 0, 1 and 2 receive the feet, the whole inches and the
 * fractional remainder. Both directions first call the inherited GetFormatStringInfo, which
 * returns the parsed argument and literal components together with a regex for reading input.
 * TryParse sums the matched groups back into feet. Format splits a value into parts, handling
 * rounding carries from fraction to inch to foot. It then marks zero optional parts and the
 * literals after them as skipped, and renders only the components that remain. ApplyHint and
 * ExtractHint write and read a precision digit count in the format string.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;

namespace LormeNix.Foundation.Units.UnitFormatters
{
	public class FISUnitFormatter : UnitFormatterBase<FISFormatStringInfo>
	{
		/// <summary>
		/// Receives the sign flag, whole feet, inches 0–11 and sixteenths 0–15 after carries;
		/// Format always passes false for includeDash.
		/// </summary>
		public delegate string BuildFISDelegate(bool negativeValue, double feet, int inches, int sixteenths, bool includeDash);

		/////////////////////////////////////////////////////////
		/////  STATIC FIELDS
		/////////////////////////////////////////////////////////

		private static readonly Regex _precisionRegex = new Regex("(?:({\\d:[^C|c|F|f|G|g|E|e|X|x|P|p|N|n|R|r]*)(?:([C|c|F|f|G|g|E|e|X|x|P|p|N|n|R|r])(\\d+))+(.*}))+",
			RegexOptions.CultureInvariant | RegexOptions.Compiled);
		/// <summary>
		/// Captures "{n:0." as group 1, the run of zeros as group 2 and the exponent part up to the
		/// closing brace as group 3, so ApplyHint can resize only the zero run.
		/// </summary>
		private static readonly Regex _exponentialRegex = new Regex(@"(?:({\d:0.)(0+)([E|e][+|-]?0+}))+",
			RegexOptions.CultureInvariant | RegexOptions.Compiled);
		/// <summary>
		/// Static, so one assignment changes the output of every instance of this formatter for the
		/// FIS-like formats accepted by IsFISVariant.
		/// </summary>
		private static BuildFISDelegate _buildFIS = null;


		/////////////////////////////////////////////////////////
		/////  STATIC PROPERTIES
		/////////////////////////////////////////////////////////

		/// <summary>
		/// Defining this delegate, in a higher-level application, will override
		/// this class's FIS culture standard functionality.
		/// </summary>
		[Obsolete("Do not continue using this pattern.  This is really only used for backwards compatibility reasons.")]
		public static BuildFISDelegate BuildFIS
		{
			get { return _buildFIS; }
			set { _buildFIS = value; }
		}

		/////////////////////////////////////////////////////////
		/////  CONSTRUCTORS
		/////////////////////////////////////////////////////////

		public FISUnitFormatter() { }

		/////////////////////////////////////////////////////////
		/////  INSTANCE METHODS
		/////////////////////////////////////////////////////////

		public override bool TryParse(string valueString, MeasurementType measurementType, string formatString, out object value, out Enum measurementUnit)
		{
			// Only lengths are handled; any other measurement type fails without touching the
			// format string.
			if (measurementType != MeasurementType.Length)
			{
				value = null;
				measurementUnit = null;
				return false;
			}

			value = null;
			// The unit is set before matching, so a false return caused by a bad match or a bad
			// number still reports Foot.
			measurementUnit = LengthMeasurementUnit.Foot;

			Regex regex;
			// The returned regex comes from the format string's components, with group names such
			// as "g0", "g1" and "g2" matching the argument numbers.
			FISFormatStringInfo formatInfo = GetFormatStringInfo(formatString, out regex);
			Match match = regex.Match(valueString);

			if (!match.Success)
			{
				return false;
			}

			double result = 0;

			// An optional leading '+' or '-' applies to the whole total, not only to the feet.
			int sign = 1;
			Group group = match.Groups["sign"];
			if (group != null && group.Success)
			{
				sign = group.Value == "-" ? -1 : 1;
			}

			FISUnitFormatArgument footArg = formatInfo.FootArgument;
			if (footArg != null && !footArg.Skip)
			{
				group = match.Groups[footArg.GroupName];
				if (group != null && group.Success)
				{
					double feet;
					// Decimals are read as Format writes them (invariant) first, then in the current culture.
					if (!double.TryParse(group.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out feet) && !double.TryParse(group.Value, out feet))
					{
						return false;
					}

					result += feet;
				}
			}

			FISUnitFormatArgument inchArg = formatInfo.InchArgument;
			if (inchArg != null && !inchArg.Skip)
			{
				group = match.Groups[inchArg.GroupName];
				if (group != null && group.Success)
				{
					double inches;
					if (!double.TryParse(group.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out inches) && !double.TryParse(group.Value, out inches))
					{
						return false;
					}

					// Inches are turned into feet here, so the result is always in feet whatever
					// parts are present.
					result += inches / 12;
				}
			}

			FISUnitFormatArgument remArg = formatInfo.RemainderArgument;
			if (remArg != null && !remArg.Skip)
			{
				group = match.Groups[remArg.GroupName];
				if (group != null && group.Success)
				{
					double remainder;
					// A written fraction wins over the configured denominator; a zero denominator
					// or a malformed fraction such as "1/2/3" fails the parse.
					if (group.Value.Contains("/"))
					{
						int numerator, denominator;
						string[] tokens = group.Value.Split('/');
						if (tokens.Length != 2 || !int.TryParse(tokens[0], out numerator) || !int.TryParse(tokens[1], out denominator) || denominator == 0)
						{
							return false;
						}

						// An explicit fraction such as "3/8" is used as written.
						remainder = (double)numerator / denominator;
					}
					else
					{
						if (!double.TryParse(group.Value, out remainder))
						{
							return false;
						}

						int? tokenVal;
						// A bare number is a count of fractional units, divided by the 'B' value
						// or 16; for example "8" with no 'B' gives 0.5 inch.
						remainder /= remArg.TryGetComponent('B', out tokenVal) && tokenVal.HasValue ? tokenVal.Value : 16;
					}

					// Worked example with the default denominator: "5-3-8" gives 5 + 3/12 +
					// (8/16)/12 = 5.291666… feet.
					result += remainder / 12;
				}
			}

			value = sign * result;
			return true;
		}

		public sealed override string Format(string format, object arg, IFormatProvider formatProvider)
		{
			double feet;

			UnitMeasurement tunable = arg as UnitMeasurement;
			if (tunable != null)
			{
				// Only foot values are accepted, because the split into feet, inches and fractions
				// assumes the stored value is in feet.
				if (!tunable.Units.Equals(LengthMeasurementUnit.Foot))
				{
					throw new InvalidOperationException("The FISUnitFormatter can only format feet.");
				}
				feet = Convert.ToDouble(tunable.Value);
			}
			else
			{
				feet = Convert.ToDouble(arg);
			}

			// A plain number carries no hint, so the inch precision then comes only from the
			// format string.
			return Format(format, feet, tunable != null ? tunable.Hint : null);
		}

		public override string ApplyHint(string formatString, IUnitFormatHint formatHint)
		{
			if (formatString == null)
				throw new ArgumentNullException("formatString");
			if (formatHint == null)
				throw new ArgumentNullException("formatHint");

			if (formatHint.Precision != null)
			{
				// Exponential formats change the count of mantissa zeros instead of a digit count.
				// For example, precision 2 turns "{0:0.000E+0}" into "{0:0.00E+0}", and a
				// precision of 0 or less still keeps one zero.
				Match match = _exponentialRegex.Match(formatString);

				if (match.Success)
				{
					int num = (formatHint.Precision.Value > 0) ? formatHint.Precision.Value : 1;
					formatString = _exponentialRegex.Replace(formatString, "${1}" + new string('0', num) + "${3}");
				}
				else
				{
					// Replaces the digits after the standard format letter, for example "{0:F2}"
					// with precision 4 becomes "{0:F4}"; a string with no such letter and digits
					// is left as it is.
					formatString = _precisionRegex.Replace(formatString, "${1}${2}" + formatHint.Precision.Value.ToString() + "${4}");
				}
			}

			return formatString;
		}

		public override void ExtractHint(string formatString, IUnitFormatHint formatHint)
		{
			if (formatString == null)
				throw new ArgumentNullException("formatString");
			if (formatHint == null)
				throw new ArgumentNullException("formatHint");
			Match match = _precisionRegex.Match(formatString);

			if (match.Success)
			{
				int precision;
				// Group 3 is the digit run after the format letter, so "{1:F3}" yields a precision
				// of 3.
				Group group = match.Groups[3];
				if (group != null && group.Success && int.TryParse(group.Value, out precision))
				{
					formatHint.Precision = precision;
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

			// The display format is cleared on every call, because this formatter has no separate
			// unit-symbol setting to read back.
			formatHint.UnitDisplayFormat = null;
		}

		protected virtual string Format(string format, double remainder, IUnitFormatHint hint)
		{
			// The sign is taken off here and added back as a literal prefix, so every later step
			// works on a non-negative value.
			string sign = (Math.Sign(remainder) < 0 ? "-" : string.Empty);
			remainder = Math.Abs(remainder);

			// Parse the format string for the individual format string arguments.
			Regex regex;
			FISFormatStringInfo formatInfo = GetFormatStringInfo(format, out regex);

			int feet = 0;
			int inches = 0;
			int sixteenths = 0;

			// Example: 5.999 ft gives feet 5, 11.988 in, inches 11, round(0.988 × 16) = 16. That
			// carries to inches 12 and then to feet 6 with 0 in and 0/16.
			if (_buildFIS != null && IsFISVariant(formatInfo))
			{
				feet = (int)Math.Floor(remainder);
				remainder = (remainder - feet) * 12;
				inches = (int)Math.Floor(remainder);
				sixteenths = (int)Math.Round((remainder - inches) * 16, MidpointRounding.AwayFromZero);
				if (sixteenths == 16)
				{
					sixteenths = 0;
					inches++;
				}
				if (inches == 12)
				{
					inches = 0;
					feet++;
				}

				return _buildFIS(sign != string.Empty, feet, inches, sixteenths, false);
			}

			FISUnitFormatArgument footArg = formatInfo.FootArgument;
			FISUnitFormatArgument inchArg = formatInfo.InchArgument;
			FISUnitFormatArgument remArg = formatInfo.RemainderArgument;

			int? tokenVal;
			double fractionDiv = 16;
			bool resetFractionDenom = false;

			// With no foot argument the feet stay 0 and the whole value flows into inches below.
			if (footArg != null)
			{
				feet = (int)Math.Floor(remainder);
				remainder -= feet;
			}
			// From here on, remainder holds inches: the part left under one foot, or the full
			// length when there is no foot argument.
			remainder *= 12;

			bool footOmitted;
			if (inchArg != null)
			{
				// When no float component exists, FirstOrDefault yields the default struct, which
				// ContainsComponent then does not find, so the integer inch path is taken.
				FormatComponent tok = inchArg.FirstOrDefault(c => c.IsFloat);
				if (inchArg.ContainsComponent(tok))
				{
					if (remainder < 0.0000001 && inchArg.IsOptional)
					{
						// We can skip the inch argument if the remainder is less than our
						// tolerance, and the argument is optional.
						inchArg.Skip = true;
					}
					else if (inchArg.TryGetComponent('B', out tokenVal))
					{
						// Self-adjusting fractions.
						float fractionDenom = tokenVal ?? 16;

						// Example with 'B' 8 and 3.3 in: inches 3, round(0.3 × 8) = 2, so
						// remainder becomes 3.25 and prints as a decimal inch value.
						inches = (int)Math.Floor(remainder);
						sixteenths = (int)Math.Round((remainder - inches) * fractionDenom, MidpointRounding.AwayFromZero);
						remainder = inches + sixteenths / fractionDenom;

						if (tok == 'F')
						{
							// Use the standard fractional output.
							inchArg.RemoveComponent(tok);
						}
						else
						{
							// Use some fractional output 'x.xx'.
							inchArg.SetComponent(tok, null);
						}
					}
					else if (hint != null && hint.Precision != null)
					{
						// Provide the hint's requested precision.
						inchArg.SetComponent(tok, hint.Precision);
					}

					ResolveLiteralAfterFootArgument(formatInfo, footArg);
					ResolveLiteralAfterInchArgument(formatInfo, inchArg, null);

					// This path passes feet and the decimal inches as the only two arguments, so a
					// remainder argument in the format gets no value of its own.
					return String.Format(CultureInfo.InvariantCulture, sign + formatInfo.ToString(), feet, remainder).TrimEnd();
				}

				// The inch parameter is in Integer format.
				if (!formatInfo.ContainsArgument(2))
				{
					// With no remainder argument the inches are rounded, so 3.6 in prints as 4
					// rather than 3 plus a lost fraction.
					inches = (int)Math.Round(remainder, MidpointRounding.AwayFromZero);
					remainder = 0; // We did the round... so the fraction stuff should equal 0.
				}
				else
				{
					// Flooring leaves the fraction of an inch in remainder for the third argument.
					inches = (int)Math.Floor(remainder);
					remainder -= inches;
				}
			}

			if (remArg != null)
			{
				if (remArg.TryGetComponent('/', out tokenVal))
				{
					// There is a denominator specified.
					remainder *= (tokenVal ?? 16);
					// The count is rounded to the whole number of 1/denominator steps, using 16
					// when the '/' component has no value.
					sixteenths = (int)Math.Round(remainder, MidpointRounding.AwayFromZero);

					if (!tokenVal.HasValue)
					{
						resetFractionDenom = true;
						tokenVal = 16;
						// With no fixed denominator the fraction is reduced by halving. For
						// example, 6/16 becomes 3/8, and 16/16 becomes 1/1, which the carry below
						// turns into a whole inch.
						while (sixteenths != 0 && sixteenths % 2 == 0)
						{
							sixteenths /= 2;
							tokenVal = tokenVal / 2;
						}
					}

					// fractionDiv must follow the reduced denominator, or the carry test below
					// would compare against 16 and miss a reduced full inch.
					fractionDiv = (double)tokenVal;
					remArg.SetComponent('/', tokenVal);
				}
				else
				{
					// There is no denominator specified.
					fractionDiv = remArg.TryGetComponent('B', out tokenVal) && tokenVal.HasValue ? tokenVal.Value : 16;
					remainder *= fractionDiv;
					// The tiny offset makes values that sit just below a half step after
					// floating-point error round the same way as the exact half.
					sixteenths = (int)Math.Round(remainder + 0.00000001, MidpointRounding.AwayFromZero);
				}
			}

			// A fraction that rounded up to a full inch carries over. The '/' component goes back
			// to 16 when it had been reduced, so the output reads 0 over 16 instead of 0 over 1.
			if (inchArg != null && sixteenths == fractionDiv)
			{
				sixteenths = 0;
				if (resetFractionDenom)
				{
					remArg.SetComponent('/', 16);
				}
				inches++;
			}

			if (footArg != null)
			{
				// The foot carry happens only when a foot argument exists; without one, inches may
				// go past 11.
				if (inches == 12)
				{
					inches = 0;
					feet++;
				}

				// Foot is optional and 0...
				if (feet == 0 && footArg.IsOptional)
				{
					footArg.Skip = true;
				}
			}

			// Computed only after the foot skip decision, because skipping a zero optional foot
			// changes how the inch and fraction parts are trimmed.
			footOmitted = (footArg == null || footArg.Skip);
			if (inchArg != null)
			{
				if (footOmitted || !footArg.IsOptional)
				{
					// Dash or space is the first thing:
					//     Yes, Skip the value, b/c we can skip the whole argument.
					//     No, keep the value.
					if (inches == 0 && inchArg.IsOptional)
					{
						inchArg.Skip = true;
					}
					else if (footOmitted && inchArg.TryGetComponent('D', out tokenVal) && tokenVal.HasValue)
					{
						// Skip any leading zeros.
						inchArg.SetComponent('D', null);
					}
				}
			}

			if (remArg != null)
			{
				// When the fraction is the first thing shown, its 'D' padding is dropped, and with
				// a zero numerator the '/' component is removed as well.
				if (footOmitted && (inchArg == null || inchArg.Skip))
				{
					// Dash or space is the first thing:
					//     Yes, Skip the whole inch argument.
					//     No, keep them both.
					{
						// Skip any leading zeros.
						if (remArg.TryGetComponent('D', out tokenVal) && tokenVal.HasValue)
						{
							remArg.SetComponent('D', null);
						}

						if (sixteenths == 0)
						{
							remArg.RemoveComponent('/');
						}
					}
				}
				else if (sixteenths == 0 && remArg.IsOptional)
				{
					remArg.Skip = true;
				}

				// If the whole inch thing is not optional (as in, the inches
				// can't be skipped when 0; for example, Z- didn't work out)...
				// but the remainder is... skip over the remainder no matter what.
				//
				// For example:  5' - 0-. (The first dash is skipped, b/c the
				// inch argument has the Z attribute associated with it.)
				if (!remArg.Skip && inchArg != null && inchArg.Skip && inchArg.ContainsComponent('Z'))
				{
					inchArg.Skip = false;
				}
			}

			// Nullify any literal following the first format argument.
			ResolveLiteralAfterFootArgument(formatInfo, footArg);

			// Nullify any literal following the second format argument.
			ResolveLiteralAfterInchArgument(formatInfo, inchArg, remArg);

			// Nullify any literal following the third format argument.
			ResolveLiteralAfterRemainderArgument(formatInfo, inchArg, remArg);

			// Format the output.
			return String.Format(CultureInfo.InvariantCulture, sign + formatInfo.ToString(), feet, inches, sixteenths).TrimEnd();
		}

		/// <summary>
		/// Hides the literal right after argument 0 when the foot is skipped, so no separator is
		/// left dangling.
		/// </summary>
		private void ResolveLiteralAfterFootArgument(FormatStringInfo<FISUnitFormatArgument> formatInfo, FormatStringArgument footArgument)
		{
			if (footArgument != null && footArgument.Skip)
			{
				FormatStringLiteral literal;
				if (formatInfo.TryGetLiteralFollowingArgument(0, out literal))
				{
					literal.Skip = true;
				}
			}
		}

		/// <summary>
		/// The literal after argument 1 is hidden when either the inch or the fraction part is
		/// skipped, because it only separates those two.
		/// </summary>
		private void ResolveLiteralAfterInchArgument(FormatStringInfo<FISUnitFormatArgument> formatInfo, FormatStringArgument inchArgument, FormatStringArgument remainderArgument)
		{
			if ((inchArgument != null && inchArgument.Skip) || (remainderArgument != null && remainderArgument.Skip))
			{
				FormatStringLiteral literal;
				if (formatInfo.TryGetLiteralFollowingArgument(1, out literal))
				{
					literal.Skip = true;
				}
			}
		}

		/// <summary>
		/// The literal after argument 2 is shown again whenever inches are shown. It is hidden when
		/// inches are absent or skipped and the fraction is skipped. In every other case it keeps
		/// its current state.
		/// </summary>
		private void ResolveLiteralAfterRemainderArgument(FormatStringInfo<FISUnitFormatArgument> formatInfo, FormatStringArgument inchArgument, FormatStringArgument remainderArgument)
		{
			bool skipLiteral;
			if (inchArgument != null && !inchArgument.Skip)
			{
				skipLiteral = false;
			}
			else if (remainderArgument != null && remainderArgument.Skip)
			{
				skipLiteral = true;
			}
			else
			{
				return;
			}

			FormatStringLiteral literal;
			if (formatInfo.TryGetLiteralFollowingArgument(2, out literal))
			{
				literal.Skip = skipLiteral;
			}
		}

		/// <summary>
		/// Accepts only formats with arguments 0 and 1, a remainder argument whose 'B' and '/'
		/// values are absent, null or 16, and either no literals or exactly two "-" literals, for
		/// example "{0}-{1}-{2}".
		/// </summary>
		private bool IsFISVariant(FISFormatStringInfo formatInfo)
		{
			if (formatInfo.ContainsArgument(0) && formatInfo.ContainsArgument(1))
			{
				FISUnitFormatArgument arg = formatInfo.RemainderArgument;
				if (arg != null)
				{
					foreach (char tok in new[] { 'B', '/' })
					{
						int? val;
						if (arg.TryGetComponent(tok, out val) && val.HasValue && val.Value != 16)
						{
							return false;
						}
					}

					// Literals are compared by their rendered text, so a spaced separator such as
					// " - " does not qualify.
					string[] literals = formatInfo.FormatLiterals.Select(literal => literal.ToString()).ToArray();
					if (literals.Length == 0 || (literals.Length == 2 && literals.Count(s => s == "-") == 2))
					{
						return true;
					}
				}
			}

			return false;
		}
	}
}
