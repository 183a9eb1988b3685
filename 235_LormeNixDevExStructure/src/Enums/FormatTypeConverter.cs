namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.Utils;

	/// <summary>
	/// Provides methods for converting supported DevExpress.Utils.FormatType values to and from their LormeNix equivalent.
	/// </summary>
	internal static class FormatTypeConverter
	{
		/// <summary>
		/// Converts a DevExpress.Utils.FormatType to a LormeNixDevExFormatType.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExFormatType.None if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExFormatType ConvertFromDevExpress(this FormatType toConvert)
		{
			LormeNixDevExFormatType converted;

			// Matching is by member name. Every listed member maps one to one, and anything else
			// becomes None.
			switch (toConvert)
			{
				case FormatType.Custom:
					converted = LormeNixDevExFormatType.Custom;
					break;
				case FormatType.DateTime:
					converted = LormeNixDevExFormatType.DateTime;
					break;
				case FormatType.None:
					converted = LormeNixDevExFormatType.None;
					break;
				case FormatType.Numeric:
					converted = LormeNixDevExFormatType.Numeric;
					break;
				// None is both a real member and the fallback, so an unmatched value cannot be
				// told apart from an explicit None.
				default:
					converted = LormeNixDevExFormatType.None;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExFormatType to a DevExpress.Utils.FormatType.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or FormatType.None if the method fails to convert the provided value.</returns>
		internal static FormatType ConvertFromLormeNix(this LormeNixDevExFormatType toConvert)
		{
			FormatType converted;

			// This mirrors ConvertFromDevExpress case for case. A new member must be added to both
			// switches to survive a round trip.
			switch (toConvert)
			{
				case LormeNixDevExFormatType.Custom:
					converted = FormatType.Custom;
					break;
				case LormeNixDevExFormatType.DateTime:
					converted = FormatType.DateTime;
					break;
				case LormeNixDevExFormatType.None:
					converted = FormatType.None;
					break;
				case LormeNixDevExFormatType.Numeric:
					converted = FormatType.Numeric;
					break;
				default:
					converted = FormatType.None;
					break;
			}

			return converted;
		}
	}
}
