using System;
using System.Windows.Forms;

namespace Daldaren.Shared.DisplayProperties
{
    /// <summary>
    /// The program's main window, which the program sets at its start; dialogs and reports take it
    /// as their owner.
    /// </summary>
    public static class WindowWrapper
    {
        public static IntPtr MainframeHandle { get; set; }

        /// <summary>
        /// The main window as an owner for dialogs, or null before the program has set it.
        /// </summary>
        public static IWin32Window ParentWindow
        {
            get { return MainframeHandle == IntPtr.Zero ? null : Control.FromHandle(MainframeHandle); }
        }

        /// <summary>
        /// Brings the window forward with the focus (before a dialog opens over it); null does
        /// nothing.
        /// </summary>
        public static void ShowAndSetFocus(IWin32Window window)
        {
            Control control = window == null ? null : window as Control ?? Control.FromHandle(window.Handle);
            if (control == null)
                return;
            control.Show();
            control.Focus();
        }
    }
}
