namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.Utils;

	/// <summary>
	/// Provides methods for converting supported DevExpress.Utils.HorzAlignment values to and from their LormeNix equivalent.
	/// </summary>
	internal static class HorzAlignmentConverter
	{
		/// <summary>
		/// Converts a DevExpress.Utils.HorzAlignment to a LormeNixDevExHorzAlignment.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExHorzAlignment.Center if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExHorzAlignment ConvertFromDevExpress(this HorzAlignment toConvert)
		{
			LormeNixDevExHorzAlignment converted;

			// Matching is by member name. Center, Default, Far and Near map one to one.
			switch (toConvert)
			{
				case HorzAlignment.Center:
					converted = LormeNixDevExHorzAlignment.Center;
					break;
				case HorzAlignment.Default:
					converted = LormeNixDevExHorzAlignment.Default;
					break;
				case HorzAlignment.Far:
					converted = LormeNixDevExHorzAlignment.Far;
					break;
				case HorzAlignment.Near:
					converted = LormeNixDevExHorzAlignment.Near;
					break;
				// The fallback is Center, not Default, so an unknown value is centred rather than
				// left to the control's own default.
				default:
					converted = LormeNixDevExHorzAlignment.Center;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExHorzAlignment to a DevExpress.Utils.HorzAlignment.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or HorzAlignment.Center if the method fails to convert the provided value.</returns>
		internal static HorzAlignment ConvertFromLormeNix(this LormeNixDevExHorzAlignment toConvert)
		{
			HorzAlignment converted;

			// This mirrors ConvertFromDevExpress. Each of the four named members round-trips
			// unchanged.
			switch (toConvert)
			{
				case LormeNixDevExHorzAlignment.Center:
					converted = HorzAlignment.Center;
					break;
				case LormeNixDevExHorzAlignment.Default:
					converted = HorzAlignment.Default;
					break;
				case LormeNixDevExHorzAlignment.Far:
					converted = HorzAlignment.Far;
					break;
				case LormeNixDevExHorzAlignment.Near:
					converted = HorzAlignment.Near;
					break;
				// An unmatched value becomes Center, the same fallback as in the other direction,
				// not Default.
				default:
					converted = HorzAlignment.Center;
					break;
			}

			return converted;
		}
	}
}
