// Stand-in for System.Windows.Visibility of WPF's PresentationCore (Mono has no WPF), with the
// framework's values.
namespace System.Windows
{
	public enum Visibility : byte
	{
		Visible = 0,
		Hidden = 1,
		Collapsed = 2
	}
}
