// Stand-in for WPF's brushes and colour of PresentationCore (Mono has no WPF): Brush, SolidColorBrush
// and Color with the members that the truss library screen (part 032) sets on its drawing control,
// so that the screen's constructor runs under Mono. A brush only keeps its colour; nothing is painted.
namespace System.Windows.Media
{
	public abstract class Brush
	{
	}

	public sealed class SolidColorBrush : Brush
	{
		public Color Color { get; set; }
	}

	public struct Color
	{
		public byte A { get; set; }

		public byte R { get; set; }

		public byte G { get; set; }

		public byte B { get; set; }

		public static Color FromArgb(byte a, byte r, byte g, byte b)
		{
			return new Color { A = a, R = r, G = g, B = b };
		}
	}
}
