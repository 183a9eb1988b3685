// Stand-in for System.Windows.Media.Imaging.BitmapSource of WPF's PresentationCore (Mono has no
// WPF): the type alone, so that a class holding a static field of it (the reporting resource helper
// of part 114) loads and its other members run. No bitmap is made under Mono.
namespace System.Windows.Media.Imaging
{
	public abstract class BitmapSource : ImageSource
	{
	}
}
