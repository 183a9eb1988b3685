// Stand-in for WPF's System.Windows.ShutdownMode (Mono has no WPF), so that the start-up's database
// check (part 261), which keeps the application open while it shows a message, loads. Numbered as WPF's.
namespace System.Windows
{
	public enum ShutdownMode
	{
		OnLastWindowClose = 0,
		OnMainWindowClose = 1,
		OnExplicitShutdown = 2,
	}
}
