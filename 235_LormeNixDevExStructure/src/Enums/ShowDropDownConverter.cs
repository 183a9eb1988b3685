namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraEditors.Controls;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraEditors.Controls.ShowDropDown values to and from their LormeNix equivalent.
	/// </summary>
	internal static class ShowDropDownConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraEditors.Controls.ShowDropDown to a LormeNixDevExShowDropDown.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExShowDropDown.DoubleClick if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExShowDropDown ConvertFromDevExpress(this ShowDropDown toConvert)
		{
			LormeNixDevExShowDropDown converted;

			// Matching is by member name. DoubleClick, Never and SingleClick map one to one.
			switch (toConvert)
			{
				case ShowDropDown.DoubleClick:
					converted = LormeNixDevExShowDropDown.DoubleClick;
					break;
				case ShowDropDown.Never:
					converted = LormeNixDevExShowDropDown.Never;
					break;
				case ShowDropDown.SingleClick:
					converted = LormeNixDevExShowDropDown.SingleClick;
					break;
				// The fallback is DoubleClick, not Never, so an unknown value still lets the
				// drop-down open.
				default:
					converted = LormeNixDevExShowDropDown.DoubleClick;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExShowDropDown to a DevExpress.XtraEditors.Controls.ShowDropDown.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or ShowDropDown.DoubleClick if the method fails to convert the provided value.</returns>
		internal static ShowDropDown ConvertFromLormeNix(this LormeNixDevExShowDropDown toConvert)
		{
			ShowDropDown converted;

			// This mirrors ConvertFromDevExpress. The three named members round-trip unchanged.
			switch (toConvert)
			{
				case LormeNixDevExShowDropDown.DoubleClick:
					converted = ShowDropDown.DoubleClick;
					break;
				case LormeNixDevExShowDropDown.Never:
					converted = ShowDropDown.Never;
					break;
				case LormeNixDevExShowDropDown.SingleClick:
					converted = ShowDropDown.SingleClick;
					break;
				// An unmatched value becomes DoubleClick, the same fallback as in the other
				// direction.
				default:
					converted = ShowDropDown.DoubleClick;
					break;
			}

			return converted;
		}
	}
}
