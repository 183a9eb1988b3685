// Stand-in for WPF's Colors and ColorConverter of PresentationCore (Mono has no WPF): the members
// that the report engine's setting values read (part 289, CriSettingsHelper.EvalSettingValue), so
// that reading a custom report item's runtime settings runs under Mono. A colour is read from its
// "#RRGGBB" or "#AARRGGBB" text; a named colour other than Transparent is not known here.
using System.Globalization;

namespace System.Windows.Media
{
	public static class Colors
	{
		public static Color Transparent => Color.FromArgb(0, 255, 255, 255);
	}

	public class ColorConverter
	{
		public static object ConvertFromString(string value)
		{
			string text = value?.Trim() ?? throw new ArgumentNullException(nameof(value));
			if (string.Equals(text, nameof(Colors.Transparent), StringComparison.OrdinalIgnoreCase))
			{
				return Colors.Transparent;
			}
			if (text.StartsWith("#", StringComparison.Ordinal) && (text.Length == 7 || text.Length == 9)
				&& uint.TryParse(text.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint argb))
			{
				byte alpha = text.Length == 7 ? (byte)255 : (byte)(argb >> 24);
				return Color.FromArgb(alpha, (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
			}
			throw new FormatException("Token is not valid: " + value);
		}
	}
}
