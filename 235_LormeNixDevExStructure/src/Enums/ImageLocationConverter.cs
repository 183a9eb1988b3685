namespace LormeNix.DevEx.Structure.Enums
{
	using DevExpress.XtraEditors;

	/// <summary>
	/// Provides methods for converting supported DevExpress.XtraEditors.ImageLocation values to and from their LormeNix equivalent.
	/// </summary>
	internal static class ImageLocationConverter
	{
		/// <summary>
		/// Converts a DevExpress.XtraEditors.ImageLocation to a LormeNixDevExImageLocation.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or LormeNixDevExImageLocation.Default if the method fails to convert the provided value.</returns>
		internal static LormeNixDevExImageLocation ConvertFromDevExpress(this ImageLocation toConvert)
		{
			LormeNixDevExImageLocation converted;

			// Matching is by member name. The nine grid positions and Default each map one to one.
			// A position added to either enum needs a case in both methods, or it silently becomes
			// Default.
			switch (toConvert)
			{
				case ImageLocation.BottomCenter:
					converted = LormeNixDevExImageLocation.BottomCenter;
					break;
				case ImageLocation.BottomLeft:
					converted = LormeNixDevExImageLocation.BottomLeft;
					break;
				case ImageLocation.BottomRight:
					converted = LormeNixDevExImageLocation.BottomRight;
					break;
				case ImageLocation.Default:
					converted = LormeNixDevExImageLocation.Default;
					break;
				case ImageLocation.MiddleCenter:
					converted = LormeNixDevExImageLocation.MiddleCenter;
					break;
				case ImageLocation.MiddleLeft:
					converted = LormeNixDevExImageLocation.MiddleLeft;
					break;
				case ImageLocation.MiddleRight:
					converted = LormeNixDevExImageLocation.MiddleRight;
					break;
				case ImageLocation.TopCenter:
					converted = LormeNixDevExImageLocation.TopCenter;
					break;
				case ImageLocation.TopLeft:
					converted = LormeNixDevExImageLocation.TopLeft;
					break;
				case ImageLocation.TopRight:
					converted = LormeNixDevExImageLocation.TopRight;
					break;
				// Default is both a real member and the fallback, so an unknown location is
				// indistinguishable from an explicit Default after conversion.
				default:
					converted = LormeNixDevExImageLocation.Default;
					break;
			}

			return converted;
		}

		/// <summary>
		/// Converts a LormeNixDevExImageLocation to a DevExpress.XtraEditors.ImageLocation.
		/// </summary>
		/// <param name="toConvert">The value to convert.</param>
		/// <returns>The converted value, or ImageLocation.Default if the method fails to convert the provided value.</returns>
		internal static ImageLocation ConvertFromLormeNix(this LormeNixDevExImageLocation toConvert)
		{
			ImageLocation converted;

			// This is the mirror of ConvertFromDevExpress, covering the same ten members, so each
			// of them round-trips unchanged.
			switch (toConvert)
			{
				case LormeNixDevExImageLocation.BottomCenter:
					converted = ImageLocation.BottomCenter;
					break;
				case LormeNixDevExImageLocation.BottomLeft:
					converted = ImageLocation.BottomLeft;
					break;
				case LormeNixDevExImageLocation.BottomRight:
					converted = ImageLocation.BottomRight;
					break;
				case LormeNixDevExImageLocation.Default:
					converted = ImageLocation.Default;
					break;
				case LormeNixDevExImageLocation.MiddleCenter:
					converted = ImageLocation.MiddleCenter;
					break;
				case LormeNixDevExImageLocation.MiddleLeft:
					converted = ImageLocation.MiddleLeft;
					break;
				case LormeNixDevExImageLocation.MiddleRight:
					converted = ImageLocation.MiddleRight;
					break;
				case LormeNixDevExImageLocation.TopCenter:
					converted = ImageLocation.TopCenter;
					break;
				case LormeNixDevExImageLocation.TopLeft:
					converted = ImageLocation.TopLeft;
					break;
				case LormeNixDevExImageLocation.TopRight:
					converted = ImageLocation.TopRight;
					break;
				// An unmatched value becomes Default, the same fallback as in the other direction.
				default:
					converted = ImageLocation.Default;
					break;
			}

			return converted;
		}
	}
}
