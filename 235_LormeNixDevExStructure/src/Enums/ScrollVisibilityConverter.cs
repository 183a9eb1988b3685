namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraGrid.Views.Base;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraGrid.Views.Base.ScrollVisibility values to and from their LormeNix equivalent.
	/// </summary>
	internal static class ScrollVisibilityConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraGrid.Views.Base.ScrollVisibility to a LormeNixDevExScrollVisibility.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExScrollVisibility.Never if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExScrollVisibility ConvertFromDevExpress(this ScrollVisibility toConvert)
		{
			LormeNixDevExScrollVisibility converted;

			// Matching is by member name. Always, Auto and Never map one to one.
			switch (toConvert)
			{
				case ScrollVisibility.Always:
					converted = LormeNixDevExScrollVisibility.Always;
					break;
				case ScrollVisibility.Auto:
					converted = LormeNixDevExScrollVisibility.Auto;
					break;
				case ScrollVisibility.Never:
					converted = LormeNixDevExScrollVisibility.Never;
					break;
				// An unknown value becomes Never, so the scroll bar is hidden rather than shown
				// automatically.
				default:
					converted = LormeNixDevExScrollVisibility.Never;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExScrollVisibility to a DevExpress.XtraGrid.Views.Base.ScrollVisibility.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or ScrollVisibility.Never if the method fails to convert the provided value.</returns>
		internal static ScrollVisibility ConvertFromLormeNix(this LormeNixDevExScrollVisibility toConvert)
		{
			ScrollVisibility converted;

			// This is the mirror of ConvertFromDevExpress. The three named members round-trip
			// unchanged.
			switch (toConvert)
			{
				case LormeNixDevExScrollVisibility.Always:
					converted = ScrollVisibility.Always;
					break;
				case LormeNixDevExScrollVisibility.Auto:
					converted = ScrollVisibility.Auto;
					break;
				case LormeNixDevExScrollVisibility.Never:
					converted = ScrollVisibility.Never;
					break;
				// An unmatched value becomes Never here as well, so both directions hide the
				// scroll bar on fallback.
				default:
					converted = ScrollVisibility.Never;
					break;
			}

			return converted;
		}
	}
}
