// Stand-in for System.Windows.Media.ImageSource of WPF's PresentationCore (Mono has no WPF): the
// type alone, so that the main program's file and help commands, one of which hands a WPF dialog its
// icon as one, are routed under Mono. No image is made under Mono.
namespace System.Windows.Media
{
	public abstract class ImageSource
	{
	}
}
