namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraEditors;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraEditors.FindMode values to and from their LormeNix equivalent.
	/// </summary>
	internal static class FindModeConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraEditors.FindMode to a LormeNixDevExFindMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExFindMode.Default if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExFindMode ConvertFromDevExpress(this FindMode toConvert)
		{
			LormeNixDevExFindMode converted;

			// Matching is by member name. A member that is not listed here becomes Default, so a
			// new DevExpress member is lost without any error.
			switch (toConvert)
			{
				case FindMode.Always:
					converted = LormeNixDevExFindMode.Always;
					break;
				case FindMode.Default:
					converted = LormeNixDevExFindMode.Default;
					break;
				case FindMode.FindClick:
					converted = LormeNixDevExFindMode.FindClick;
					break;
				// Default is both a real member and the fallback, so after conversion an unknown
				// value looks the same as Default.
				default:
					converted = LormeNixDevExFindMode.Default;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExFindMode to a DevExpress.XtraEditors.FindMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or FindMode.Default if the method fails to convert the provided value.</returns>
		internal static FindMode ConvertFromLormeNix(this LormeNixDevExFindMode toConvert)
		{
			FindMode converted;

			// This is the mirror of ConvertFromDevExpress, so the three named members round-trip
			// unchanged.
			switch (toConvert)
			{
				case LormeNixDevExFindMode.Always:
					converted = FindMode.Always;
					break;
				case LormeNixDevExFindMode.Default:
					converted = FindMode.Default;
					break;
				case LormeNixDevExFindMode.FindClick:
					converted = FindMode.FindClick;
					break;
				default:
					converted = FindMode.Default;
					break;
			}

			return converted;
		}
	}
}
