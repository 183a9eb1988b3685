// Stand-in for WPF's System.Windows.Controls.Orientation (Mono has no WPF): the layout direction that
// the Transfer Center's form properties (part 298) carry, so that plug-in forms are built in tests.
namespace System.Windows.Controls
{
	public enum Orientation
	{
		Horizontal,
		Vertical,
	}
}
