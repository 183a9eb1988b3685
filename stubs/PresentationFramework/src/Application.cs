// Stand-in for WPF's System.Windows.Application (Mono has no WPF): the process's application object,
// which the suite's resource lookup (part 246) asks for its dispatcher when a key is missing. Its
// constructor sets Current, as WPF's does; no WPF application runs under Mono, so Current stays null.
using System.Windows.Threading;

namespace System.Windows
{
	public class Application : DispatcherObject
	{
		public Application()
		{
			if (Current == null)
				Current = this;
		}

		public static Application Current { get; private set; }

		/// <summary>When the application ends; the start-up's database check keeps it open while it shows a message (part 261).</summary>
		public ShutdownMode ShutdownMode { get; set; }

		/// <summary>When Windows logs off or shuts down; the delivery service (part 097) holds it off while a job runs. No session ends under Mono, so nothing raises it.</summary>
		public event SessionEndingCancelEventHandler SessionEnding;
	}
}
