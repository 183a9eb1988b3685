namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraEditors.Controls;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraEditors.Controls.TextEditStyles values to and from their LormeNix equivalent.
	/// </summary>
	internal static class TextEditStylesConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraEditors.Controls.TextEditStyles to a LormeNixDevExTextEditStyles.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExTextEditStyles.Standard if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExTextEditStyles ConvertFromDevExpress(this TextEditStyles toConvert)
		{
			LormeNixDevExTextEditStyles converted;

			// Matching is by member name. Three styles map one to one.
			switch (toConvert)
			{
				case TextEditStyles.DisableTextEditor:
					converted = LormeNixDevExTextEditStyles.DisableTextEditor;
					break;
				case TextEditStyles.HideTextEditor:
					converted = LormeNixDevExTextEditStyles.HideTextEditor;
					break;
				case TextEditStyles.Standard:
					converted = LormeNixDevExTextEditStyles.Standard;
					break;
				// An unknown style becomes Standard, so the text editor stays visible and enabled
				// rather than being disabled or hidden.
				default:
					converted = LormeNixDevExTextEditStyles.Standard;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExTextEditStyles to a DevExpress.XtraEditors.Controls.TextEditStyles.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or TextEditStyles.Standard if the method fails to convert the provided value.</returns>
		internal static TextEditStyles ConvertFromLormeNix(this LormeNixDevExTextEditStyles toConvert)
		{
			TextEditStyles converted;

			// This is the mirror of ConvertFromDevExpress. The three named styles round-trip
			// unchanged.
			switch (toConvert)
			{
				case LormeNixDevExTextEditStyles.DisableTextEditor:
					converted = TextEditStyles.DisableTextEditor;
					break;
				case LormeNixDevExTextEditStyles.HideTextEditor:
					converted = TextEditStyles.HideTextEditor;
					break;
				case LormeNixDevExTextEditStyles.Standard:
					converted = TextEditStyles.Standard;
					break;
				// An unmatched value becomes Standard, the same fallback as in the other
				// direction.
				default:
					converted = TextEditStyles.Standard;
					break;
			}

			return converted;
		}
	}
}
