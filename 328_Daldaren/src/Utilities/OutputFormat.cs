using System;
using System.Globalization;

namespace Daldaren.Utilities
{
	/// <summary>
	/// Numbers as the production output writers print them.
	/// </summary>
	public static class OutputFormat
	{
		/// <summary>
		/// The value rounded half away from zero to the given number of decimals, then written with
		/// the numeric format (such as "N2") with a dot and no group separator, as the production
		/// formatter writes numbers: 3657.6 with "N2" and 2 gives "3657.60".
		/// </summary>
		public static string RoundAndTruncate(double value, string format, int decimals)
		{
			return Math.Round(value, decimals, MidpointRounding.AwayFromZero).ToString(format, new NumberFormatInfo { NumberGroupSeparator = "" });
		}

		/// <summary>
		/// The value rounded half away from zero to 2 decimals (the decimals the writers pass with
		/// their formats), kept as a number: 1.4999 gives 1.5.
		/// </summary>
		public static float RoundAndTruncate(float value)
		{
			return (float)Math.Round(value, 2, MidpointRounding.AwayFromZero);
		}
	}
}
