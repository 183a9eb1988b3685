// Stand-in for WPF's System.Windows.HorizontalAlignment (Mono has no WPF): the alignment that the
// Transfer Center's button properties (part 298) carry, so that the engineering plug-in forms
// (part 187) are built in tests.
namespace System.Windows
{
	public enum HorizontalAlignment
	{
		Left,
		Center,
		Right,
		Stretch,
	}
}
