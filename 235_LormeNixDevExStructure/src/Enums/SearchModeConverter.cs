namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraEditors.Controls;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraEditors.Controls.SearchMode values to and from their LormeNix equivalent.
	/// </summary>
	internal static class SearchModeConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraEditors.Controls.SearchMode to a LormeNixDevExSearchMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExSearchMode.AutoComplete if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExSearchMode ConvertFromDevExpress(this SearchMode toConvert)
		{
			LormeNixDevExSearchMode converted;

			// Matching is by member name. AutoComplete, AutoFilter and OnlyInPopup map one to one.
			switch (toConvert)
			{
				case SearchMode.AutoComplete:
					converted = LormeNixDevExSearchMode.AutoComplete;
					break;
				case SearchMode.AutoFilter:
					converted = LormeNixDevExSearchMode.AutoFilter;
					break;
				case SearchMode.OnlyInPopup:
					converted = LormeNixDevExSearchMode.OnlyInPopup;
					break;
				// AutoComplete is both a real member and the fallback, so an unknown mode cannot
				// be told apart from AutoComplete.
				default:
					converted = LormeNixDevExSearchMode.AutoComplete;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExSearchMode to a DevExpress.XtraEditors.Controls.SearchMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or SearchMode.AutoComplete if the method fails to convert the provided value.</returns>
		internal static SearchMode ConvertFromLormeNix(this LormeNixDevExSearchMode toConvert)
		{
			SearchMode converted;

			// This mirrors ConvertFromDevExpress. A new member must be added to both switches.
			switch (toConvert)
			{
				case LormeNixDevExSearchMode.AutoComplete:
					converted = SearchMode.AutoComplete;
					break;
				case LormeNixDevExSearchMode.AutoFilter:
					converted = SearchMode.AutoFilter;
					break;
				case LormeNixDevExSearchMode.OnlyInPopup:
					converted = SearchMode.OnlyInPopup;
					break;
				// An unmatched value becomes AutoComplete, the same fallback as in the other
				// direction.
				default:
					converted = SearchMode.AutoComplete;
					break;
			}

			return converted;
		}
	}
}
