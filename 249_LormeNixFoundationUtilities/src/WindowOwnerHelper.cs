using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Interop;

namespace LormeNix.Foundation.Utilities
{
	/// <summary>Finds the window that a dialog of this process should be owned by.</summary>
	public static class WindowOwnerHelper
	{
		/// <summary>
		/// The handle of the application's active window, else of its main window, else of the
		/// process's main window; IntPtr.Zero when there is none.
		/// </summary>
		public static IntPtr GetCurrentWindowHandle()
		{
			Application application = Application.Current;
			Window window = application == null ? null : application.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? application.MainWindow;
			return window != null ? new WindowInteropHelper(window).Handle : Process.GetCurrentProcess().MainWindowHandle;
		}
	}
}
