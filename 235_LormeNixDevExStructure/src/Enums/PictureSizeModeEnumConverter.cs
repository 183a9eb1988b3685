namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraEditors.Controls;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraEditors.Controls.PictureSizeMode values to and from their LormeNix equivalent.
	/// </summary>
	internal static class PictureSizeModeEnumConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraEditors.Controls.PictureSizeMode to a LormeNixDevExPictureSizeMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExPictureSizeMode.Clip if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExPictureSizeMode ConvertFromDevExpress(this PictureSizeMode toConvert)
		{
			LormeNixDevExPictureSizeMode converted;

			// Matching is by member name. Six sizing modes map one to one.
			switch (toConvert)
			{
				case PictureSizeMode.Clip:
					converted = LormeNixDevExPictureSizeMode.Clip;
					break;
				case PictureSizeMode.Squeeze:
					converted = LormeNixDevExPictureSizeMode.Squeeze;
					break;
				case PictureSizeMode.Stretch:
					converted = LormeNixDevExPictureSizeMode.Stretch;
					break;
				case PictureSizeMode.StretchHorizontal:
					converted = LormeNixDevExPictureSizeMode.StretchHorizontal;
					break;
				case PictureSizeMode.StretchVertical:
					converted = LormeNixDevExPictureSizeMode.StretchVertical;
					break;
				case PictureSizeMode.Zoom:
					converted = LormeNixDevExPictureSizeMode.Zoom;
					break;
				// The fallback is Clip, so an unknown mode draws the picture at its own size and
				// crops it rather than scaling it.
				default:
					converted = LormeNixDevExPictureSizeMode.Clip;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExPictureSizeMode to a DevExpress.XtraEditors.Controls.PictureSizeMode.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or PictureSizeMode.Clip if the method fails to convert the provided value.</returns>
		internal static PictureSizeMode ConvertFromLormeNix(this LormeNixDevExPictureSizeMode toConvert)
		{
			PictureSizeMode converted;

			// This mirrors ConvertFromDevExpress. The six named modes round-trip unchanged, and a
			// new mode must be added to both switches.
			switch (toConvert)
			{
				case LormeNixDevExPictureSizeMode.Clip:
					converted = PictureSizeMode.Clip;
					break;
				case LormeNixDevExPictureSizeMode.Squeeze:
					converted = PictureSizeMode.Squeeze;
					break;
				case LormeNixDevExPictureSizeMode.Stretch:
					converted = PictureSizeMode.Stretch;
					break;
				case LormeNixDevExPictureSizeMode.StretchHorizontal:
					converted = PictureSizeMode.StretchHorizontal;
					break;
				case LormeNixDevExPictureSizeMode.StretchVertical:
					converted = PictureSizeMode.StretchVertical;
					break;
				case LormeNixDevExPictureSizeMode.Zoom:
					converted = PictureSizeMode.Zoom;
					break;
				// An unmatched value becomes Clip, the same fallback as in the other direction.
				default:
					converted = PictureSizeMode.Clip;
					break;
			}

			return converted;
		}
	}
}
