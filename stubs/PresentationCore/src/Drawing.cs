// Stand-in for System.Windows.Media.Drawing of WPF's PresentationCore (Mono has no WPF): the type
// alone, so that a custom report item's entry, whose gallery image is one (part 093), loads when
// the delivery service (part 097) loads the custom report items. No drawing is made under Mono.
namespace System.Windows.Media
{
	public abstract class Drawing
	{
	}
}
