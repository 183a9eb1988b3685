namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraGrid.Views.Base;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum values to and from their LormeNix equivalent.
	/// </summary>
	internal static class ShowButtonModeEnumConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum to a LormeNixDevExShowButtonModeEnum.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExShowButtonModeEnum.Default if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExShowButtonModeEnum ConvertFromDevExpress(this ShowButtonModeEnum toConvert)
		{
			LormeNixDevExShowButtonModeEnum converted;

			// Matching is by member name. All five listed modes map one to one.
			switch (toConvert)
			{
				case ShowButtonModeEnum.Default:
					converted = LormeNixDevExShowButtonModeEnum.Default;
					break;
				case ShowButtonModeEnum.ShowAlways:
					converted = LormeNixDevExShowButtonModeEnum.ShowAlways;
					break;
				case ShowButtonModeEnum.ShowForFocusedCell:
					converted = LormeNixDevExShowButtonModeEnum.ShowForFocusedCell;
					break;
				case ShowButtonModeEnum.ShowForFocusedRow:
					converted = LormeNixDevExShowButtonModeEnum.ShowForFocusedRow;
					break;
				case ShowButtonModeEnum.ShowOnlyInEditor:
					converted = LormeNixDevExShowButtonModeEnum.ShowOnlyInEditor;
					break;
				// Default is both a real member and the fallback, so an unknown button mode gives
				// the same result as an explicit Default.
				default:
					converted = LormeNixDevExShowButtonModeEnum.Default;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExShowButtonModeEnum to a DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or ShowButtonModeEnum.Default if the method fails to convert the provided value.</returns>
		internal static ShowButtonModeEnum ConvertFromLormeNix(this LormeNixDevExShowButtonModeEnum toConvert)
		{
			ShowButtonModeEnum converted;

			// This is the mirror of ConvertFromDevExpress. The five named modes round-trip
			// unchanged, while any other value collapses to Default in either direction.
			switch (toConvert)
			{
				case LormeNixDevExShowButtonModeEnum.Default:
					converted = ShowButtonModeEnum.Default;
					break;
				case LormeNixDevExShowButtonModeEnum.ShowAlways:
					converted = ShowButtonModeEnum.ShowAlways;
					break;
				case LormeNixDevExShowButtonModeEnum.ShowForFocusedCell:
					converted = ShowButtonModeEnum.ShowForFocusedCell;
					break;
				case LormeNixDevExShowButtonModeEnum.ShowForFocusedRow:
					converted = ShowButtonModeEnum.ShowForFocusedRow;
					break;
				case LormeNixDevExShowButtonModeEnum.ShowOnlyInEditor:
					converted = ShowButtonModeEnum.ShowOnlyInEditor;
					break;
				// An unmatched value becomes Default, the same fallback as in the other direction.
				default:
					converted = ShowButtonModeEnum.Default;
					break;
			}

			return converted;
		}
	}
}
