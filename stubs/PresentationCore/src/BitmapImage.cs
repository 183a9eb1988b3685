// Stand-in for System.Windows.Media.Imaging.BitmapImage of WPF's PresentationCore (Mono has no
// WPF): the type alone, so that a class holding a field of it (the shared image of part 093, which
// keeps its thumbnail as one) loads and its other members run. No bitmap is made under Mono.
namespace System.Windows.Media.Imaging
{
	public sealed class BitmapImage : BitmapSource
	{
	}
}
