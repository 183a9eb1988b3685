// Stand-in for System.Windows.Interop.WindowInteropHelper of WPF's PresentationFramework (Mono has
// no WPF): the type alone, so that the main program's file and help commands, one of which gives a
// WPF dialog its Windows Forms owner, are routed under Mono. No window is shown under Mono.
namespace System.Windows.Interop
{
	public class WindowInteropHelper
	{
		public WindowInteropHelper(Window window)
		{
		}

		public IntPtr Owner { get; set; }
	}
}
