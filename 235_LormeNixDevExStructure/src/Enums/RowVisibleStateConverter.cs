namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraGrid.Views.Grid;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraGrid.Views.Grid.RowVisibleState values to and from their LormeNix equivalent.
	/// </summary>
	internal static class RowVisibleStateConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraGrid.Views.Grid.RowVisibleState to a LormeNixDevExRowVisibleState.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExRowVisibleState.Visible if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExRowVisibleState ConvertFromDevExpress(this RowVisibleState toConvert)
		{
			LormeNixDevExRowVisibleState converted;

			// Matching is by member name. Hidden, Visible and Partially map one to one.
			switch (toConvert)
			{
				case RowVisibleState.Hidden:
					converted = LormeNixDevExRowVisibleState.Hidden;
					break;
				case RowVisibleState.Visible:
					converted = LormeNixDevExRowVisibleState.Visible;
					break;
				case RowVisibleState.Partially:
					converted = LormeNixDevExRowVisibleState.Partially;
					break;
				// An unknown state is reported as Visible, not Hidden, so a caller checking
				// visibility will treat it as fully shown.
				default:
					converted = LormeNixDevExRowVisibleState.Visible;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExRowVisibleState to a DevExpress.XtraGrid.Views.Grid.RowVisibleState.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or RowVisibleState.Visible if the method fails to convert the provided value.</returns>
		internal static RowVisibleState ConvertFromLormeNix(this LormeNixDevExRowVisibleState toConvert)
		{
			RowVisibleState converted;

			// This is the mirror of ConvertFromDevExpress. The three named states round-trip
			// unchanged.
			switch (toConvert)
			{
				case LormeNixDevExRowVisibleState.Hidden:
					converted = RowVisibleState.Hidden;
					break;
				case LormeNixDevExRowVisibleState.Visible:
					converted = RowVisibleState.Visible;
					break;
				case LormeNixDevExRowVisibleState.Partially:
					converted = RowVisibleState.Partially;
					break;
				// An unmatched value becomes Visible, the same fallback as in the other direction.
				default:
					converted = RowVisibleState.Visible;
					break;
			}

			return converted;
		}
	}
}
