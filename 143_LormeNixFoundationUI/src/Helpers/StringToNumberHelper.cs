/*
 * Culture-aware helpers for number text: one parses and rounds to a scale, the other trims the
 * digits of a decimal string to a precision.
 */
using System;
using System.Globalization;

namespace LormeNix.Foundation.UI.Helpers
{
	public class StringToNumberHelper
	{
		/// <summary>
		/// Parses with the current culture and rounds with Math.Round's default to-even rule, so
		/// 2.345 at scale 2 gives 2.34. Any exception, including null input or a negative scale,
		/// returns false with valueParsed left at 0.
		/// </summary>
		public static bool StringToNumber(string value, int scale, out decimal valueParsed)
		{
			bool result = true;
			valueParsed = default(decimal);
			try
			{
				valueParsed = decimal.Parse(value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowExponent);
				valueParsed = Math.Round(valueParsed, scale);
			}
			catch
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// With "." as decimal and "," as group separator, "12,345.67" at precision 5 has 7 digits,
		/// drops the 2 leading ones and gives "345.67". At precision 2 every integer digit would
		/// go, so it gives "0.67". Text that does not split into two non-empty parts at the
		/// separator, or that has fewer digits than the precision, is returned with only its group
		/// separators removed.
		/// </summary>
		public static string AdjustPrecisionForANumberInStringFormat(string number, int currentSetupPrecision)
		{
			char c = Convert.ToChar(System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyDecimalSeparator);
			string currencyGroupSeparator = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.CurrencyGroupSeparator;
			string text = number.Replace(currencyGroupSeparator, "");
			string[] array = text.Split(new char[1] { c }, StringSplitOptions.RemoveEmptyEntries);
			int length = text.Replace(Convert.ToString(c), "").Length;
			if (length >= currentSetupPrecision && array.Length == 2)
			{
				text = ((length - currentSetupPrecision < array[0].Length) ? array[0].Substring(length - currentSetupPrecision) : "0");
				return $"{Convert.ToDecimal(text)}{c}{array[1]}";
			}
			return text;
		}
	}
}
