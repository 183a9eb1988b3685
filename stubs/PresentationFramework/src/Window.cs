// Stand-in for System.Windows.Window of WPF's PresentationFramework (Mono has no WPF): the type
// alone, so that interfaces whose methods take an owner window (the report engine's context
// manager, part 289) load and their other members run. No window is shown under Mono.
namespace System.Windows
{
	public class Window
	{
	}
}
