namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraGrid.Columns;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraGrid.Columns.FixedStyle values to and from their LormeNix equivalent.
	/// </summary>
	internal static class FixedStyleConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraGrid.Columns.FixedStyle to a LormeNixDevExFixedStyle.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExFixedStyle.None if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExFixedStyle ConvertFromDevExpress(this FixedStyle toConvert)
		{
			LormeNixDevExFixedStyle converted;

			// Matching is by member name. None, Left and Right map one to one.
			switch (toConvert)
			{
				case FixedStyle.None:
					converted = LormeNixDevExFixedStyle.None;
					break;
				case FixedStyle.Left:
					converted = LormeNixDevExFixedStyle.Left;
					break;
				case FixedStyle.Right:
					converted = LormeNixDevExFixedStyle.Right;
					break;
				// An unknown value becomes None, so the column is left unpinned.
				default:
					converted = LormeNixDevExFixedStyle.None;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExFixedStyle to a DevExpress.XtraGrid.Columns.FixedStyle.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or FixedStyle.None if the method fails to convert the provided value.</returns>
		internal static FixedStyle ConvertFromLormeNix(this LormeNixDevExFixedStyle toConvert)
		{
			FixedStyle converted;

			// This mirrors ConvertFromDevExpress. The three named members round-trip unchanged.
			switch (toConvert)
			{
				case LormeNixDevExFixedStyle.None:
					converted = FixedStyle.None;
					break;
				case LormeNixDevExFixedStyle.Left:
					converted = FixedStyle.Left;
					break;
				case LormeNixDevExFixedStyle.Right:
					converted = FixedStyle.Right;
					break;
				// An unmatched value becomes None, the same fallback as in the other direction.
				default:
					converted = FixedStyle.None;
					break;
			}

			return converted;
		}
	}
}
