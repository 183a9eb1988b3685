// Stand-in for System.Windows.Window of WPF's PresentationFramework (Mono has no WPF): the type
// alone, so that interfaces whose methods take an owner window (the report engine's context
// manager, part 289) load and their other members run; and ShowDialog, so that the main program's
// file and help commands, one of which shows a WPF dialog, are routed under Mono. No window is shown
// under Mono: a dialog closes at once, with no answer, as one the user closes.
namespace System.Windows
{
	public class Window
	{
		public bool? ShowDialog()
		{
			return false;
		}
	}
}
