namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraGrid.Views.Grid;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode values to and from their LormeNix equivalent.
	/// </summary>
	internal static class GridMultiSelectModeConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode to a LormeNixDevExGridMultiSelectMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExGridMultiSelectMode.CellSelect if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExGridMultiSelectMode ConvertFromDevExpress(this GridMultiSelectMode toConvert)
		{
			LormeNixDevExGridMultiSelectMode converted;

			// Matching is by member name. Only the three listed modes are carried over, and
			// anything else becomes CellSelect.
			switch (toConvert)
			{
				case GridMultiSelectMode.CellSelect:
					converted = LormeNixDevExGridMultiSelectMode.CellSelect;
					break;
				case GridMultiSelectMode.CheckBoxRowSelect:
					converted = LormeNixDevExGridMultiSelectMode.CheckBoxRowSelect;
					break;
				case GridMultiSelectMode.RowSelect:
					converted = LormeNixDevExGridMultiSelectMode.RowSelect;
					break;
				// CellSelect is the fallback and also a real mode, so an unknown value quietly
				// turns into cell selection rather than row selection.
				default:
					converted = LormeNixDevExGridMultiSelectMode.CellSelect;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExGridMultiSelectMode to a DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or GridMultiSelectMode.CellSelect if the method fails to convert the provided value.</returns>
		internal static GridMultiSelectMode ConvertFromLormeNix(this LormeNixDevExGridMultiSelectMode toConvert)
		{
			GridMultiSelectMode converted;

			// This is the mirror of ConvertFromDevExpress. The three named modes round-trip
			// unchanged.
			switch (toConvert)
			{
				case LormeNixDevExGridMultiSelectMode.CellSelect:
					converted = GridMultiSelectMode.CellSelect;
					break;
				case LormeNixDevExGridMultiSelectMode.CheckBoxRowSelect:
					converted = GridMultiSelectMode.CheckBoxRowSelect;
					break;
				case LormeNixDevExGridMultiSelectMode.RowSelect:
					converted = GridMultiSelectMode.RowSelect;
					break;
				// An unmatched value becomes CellSelect, which is the same fallback used in the
				// other direction.
				default:
					converted = GridMultiSelectMode.CellSelect;
					break;
			}

			return converted;
		}
	}
}
