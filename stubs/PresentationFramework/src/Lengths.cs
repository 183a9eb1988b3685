// Stand-in for WPF's GridLength, CornerRadius, Thickness and DataGridLength (Mono has no WPF): the
// lengths that the reporting controls' arithmetic binding converters (part 022) give for a computed
// number, so that the converters run under Mono; Thickness, so that the technical support dialog's
// view model (part 143), which the main program's file commands name, loads.
namespace System.Windows
{
	public struct GridLength
	{
		/// <summary>A length of the pixels given.</summary>
		public GridLength(double pixels)
		{
			Value = pixels;
		}

		public double Value { get; }
	}

	public struct CornerRadius
	{
		/// <summary>The same radius at every corner.</summary>
		public CornerRadius(double uniformRadius)
		{
			TopLeft = TopRight = BottomRight = BottomLeft = uniformRadius;
		}

		public double TopLeft { get; }

		public double TopRight { get; }

		public double BottomRight { get; }

		public double BottomLeft { get; }
	}

	public struct Thickness
	{
		public Thickness(double left, double top, double right, double bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public double Left { get; }

		public double Top { get; }

		public double Right { get; }

		public double Bottom { get; }
	}
}

namespace System.Windows.Controls
{
	public struct DataGridLength
	{
		/// <summary>A length of the pixels given.</summary>
		public DataGridLength(double pixels)
		{
			Value = pixels;
		}

		public double Value { get; }
	}
}
