/*
 * Maps the Win32 active window of the calling thread back to the matching WPF Window of the
 * current application, for use by derived dialog services.
 */
using LormeNix.Foundation.Core.Logging;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace LormeNix.Common.UI.Services
{
    public abstract class DialogService
    {
        #region Methods.

        [DllImport("user32.dll")]
        static extern IntPtr GetActiveWindow();

        protected Window FindActiveWindow()
        {
            IntPtr activeWindowHandle = GetActiveWindow();
            if (activeWindowHandle == IntPtr.Zero)
                return null;
            // Yields null when the active handle belongs to none of this application's windows.
            return Application.Current.Windows.OfType<Window>().
                SingleOrDefault(window => new WindowInteropHelper(window).Handle == activeWindowHandle);
        }

        #endregion
    }
}
