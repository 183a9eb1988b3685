using System.Reflection;
using System.Windows;
using LormeNix.Foundation.UI.Interfaces;

namespace LormeNix.Foundation.UI
{
	public sealed class WindowHelper
	{
	    /// <summary>
	    /// Finds a window using the shellId.
	    /// </summary>
	    /// <param name="shellId">The owner Id of the modal/child window.</param>
	    /// <returns>Window object.</returns>
		public static Window GetOwnerWindowByShellId(System.Guid shellId)
		{
            if (!shellId.Equals(System.Guid.Empty))
            {
                foreach (Window win in Application.Current.Windows)
                {
                    if (win is IShellView shellView && shellView.ShellId == shellId)
                    {
                        return win;
                    }
                }
            }
			
			return GetActiveWindow();
		}

		/// <summary>
		/// Scans Application.Windows from last to first and returns the first active window, or
		/// MainWindow if none is active.
		/// </summary>
		public static Window GetActiveWindow()
		{
			int index = Application.Current.Windows.Count;
			while (--index > -1)
			{
				if (Application.Current.Windows[index].IsActive)
				{
					return Application.Current.Windows[index];
				}
			}

			return Application.Current.MainWindow;
		}

		/// <summary>
		/// Gets the currently opened modal window.
		/// </summary>
		/// <returns>null, or a modal window.</returns>
		public static Window GetModalWindow()
		{
			int index = Application.Current.Windows.Count;
			while (--index > -1)
			{
				if (IsModal(Application.Current.Windows[index]))
				{
					return Application.Current.Windows[index];
				}
			}

			return null;
		}

		private static bool IsModal(Window win)
		{
			// Reads a private WPF field through reflection, because Window exposes no public modal
			// flag.
			return (bool)typeof(Window).GetField("_showingAsDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(win);
		}
	}
}
