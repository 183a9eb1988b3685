namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraGrid.Columns;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraGrid.Columns.FilterPopupMode values to and from their LormeNix equivalent.
	/// </summary>
	internal static class FilterPopupModeConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraGrid.Columns.FilterPopupMode to a LormeNixDevExFilterPopupMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExFilterPopupMode.CheckedList if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExFilterPopupMode ConvertFromDevExpress(this FilterPopupMode toConvert)
		{
			LormeNixDevExFilterPopupMode converted;

			// Matching is by member name, not by number, so the two enums may be numbered
			// differently. A member added to either enum needs a case here and in
			// ConvertFromLormeNix, or it falls through to the default.
			switch (toConvert)
			{
				case FilterPopupMode.CheckedList:
					converted = LormeNixDevExFilterPopupMode.CheckedList;
					break;
				case FilterPopupMode.Date:
					converted = LormeNixDevExFilterPopupMode.Date;
					break;
				case FilterPopupMode.DateAlt:
					converted = LormeNixDevExFilterPopupMode.DateAlt;
					break;
				case FilterPopupMode.DateSmart:
					converted = LormeNixDevExFilterPopupMode.DateSmart;
					break;
				case FilterPopupMode.Default:
					converted = LormeNixDevExFilterPopupMode.Default;
					break;
				case FilterPopupMode.List:
					converted = LormeNixDevExFilterPopupMode.List;
					break;
				case FilterPopupMode.Excel:
					converted = LormeNixDevExFilterPopupMode.Excel;
					break;
				// Any unnamed value, such as an out-of-range integer cast to the enum, becomes
				// CheckedList. CheckedList is also a real member, so the caller cannot tell a
				// fallback from a genuine CheckedList.
				default:
					converted = LormeNixDevExFilterPopupMode.CheckedList;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExFilterPopupMode to a DevExpress.XtraGrid.Columns.FilterPopupMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or FilterPopupMode.CheckedList if the method fails to convert the provided value.</returns>
		internal static FilterPopupMode ConvertFromLormeNix(this LormeNixDevExFilterPopupMode toConvert)
		{
			FilterPopupMode converted;

			// This mirrors ConvertFromDevExpress case for case, so each of the seven named members
			// comes back unchanged after a round trip.
			switch (toConvert)
			{
				case LormeNixDevExFilterPopupMode.CheckedList:
					converted = FilterPopupMode.CheckedList;
					break;
				case LormeNixDevExFilterPopupMode.Date:
					converted = FilterPopupMode.Date;
					break;
				case LormeNixDevExFilterPopupMode.DateAlt:
					converted = FilterPopupMode.DateAlt;
					break;
				case LormeNixDevExFilterPopupMode.DateSmart:
					converted = FilterPopupMode.DateSmart;
					break;
				case LormeNixDevExFilterPopupMode.Default:
					converted = FilterPopupMode.Default;
					break;
				case LormeNixDevExFilterPopupMode.List:
					converted = FilterPopupMode.List;
					break;
				case LormeNixDevExFilterPopupMode.Excel:
					converted = FilterPopupMode.Excel;
					break;
				// An unmatched value becomes CheckedList, which is the same fallback used in the
				// other direction.
				default:
					converted = FilterPopupMode.CheckedList;
					break;
			}

			return converted;
		}
	}
}
