using System;
using System.Runtime.InteropServices;

namespace LormeNix.Reporting.Controls
{
    /// <summary>
    /// The Windows API calls (gdi32, user32) with which the file viewer clips its hosted browser
    /// window to the visible part of its scroll viewer.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);

        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        public static extern int GetWindowRgn(IntPtr hWnd, IntPtr hRgn);

        [DllImport("user32.dll")]
        public static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, [MarshalAs(UnmanagedType.Bool)] bool bRedraw);
    }
}
