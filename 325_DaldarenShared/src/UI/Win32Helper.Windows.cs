using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

// The window and keyboard calls part 020's main window and views make (written from their
// callers; no part declares them). On Windows they are the user32 calls; elsewhere (no user32)
// each does what it can through Windows Forms.
namespace Daldaren.Shared.UI
{
    public static partial class Win32Helper
    {
        /// <summary>
        /// How ShowWindow shows a window (the Windows values).
        /// </summary>
        public enum ShowWindowStyle
        {
            SW_HIDE = 0,
            SW_SHOWNORMAL = 1,
            SW_SHOWMINIMIZED = 2,
            SW_SHOWMAXIMIZED = 3,
            SW_SHOWNOACTIVATE = 4,
            SW_SHOW = 5,
            SW_MINIMIZE = 6,
            SW_SHOWMINNOACTIVE = 7,
            SW_SHOWNA = 8,
            SW_RESTORE = 9
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            public int X;
            public int Y;
        }

        private static class NativeMethods
        {
            [DllImport("user32.dll", EntryPoint = "SetFocus")]
            public static extern IntPtr SetFocus(IntPtr hWnd);

            [DllImport("user32.dll", EntryPoint = "GetKeyState")]
            public static extern short GetKeyState(int nVirtKey);

            [DllImport("user32.dll", EntryPoint = "MapVirtualKey")]
            public static extern uint MapVirtualKey(uint uCode, uint uMapType);

            [DllImport("user32.dll", EntryPoint = "IsIconic")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool IsIconic(IntPtr hWnd);

            [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool SetForegroundWindow(IntPtr hWnd);

            [DllImport("user32.dll", EntryPoint = "ShowWindow")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

            [DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
            public static extern IntPtr WindowFromPoint(POINT point);

            [DllImport("user32.dll", EntryPoint = "PostMessage")]
            [return: MarshalAs(UnmanagedType.Bool)]
            public static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        }

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// Gives the window the keyboard focus.
        /// </summary>
        public static void SetFocus(IntPtr hWnd)
        {
            if (IsWindows)
                NativeMethods.SetFocus(hWnd);
            else
                Control.FromHandle(hWnd)?.Focus();
        }

        /// <summary>
        /// The state of a key: negative (high bit set) while it is down. Off Windows only the Shift,
        /// Control and Alt keys can be asked (others read as up).
        /// </summary>
        public static short GetKeyState(int virtualKey)
        {
            if (IsWindows)
                return NativeMethods.GetKeyState(virtualKey);
            Keys modifiers = Control.ModifierKeys;
            bool down = (virtualKey == (int)Keys.ShiftKey && (modifiers & Keys.Shift) != 0)
                || (virtualKey == (int)Keys.ControlKey && (modifiers & Keys.Control) != 0)
                || (virtualKey == (int)Keys.Menu && (modifiers & Keys.Alt) != 0);
            return down ? unchecked((short)0x8000) : (short)0;
        }

        /// <summary>
        /// The character a key gives unshifted ('\0' for a key that gives none).
        /// </summary>
        public static char GetAsciiCharacter(int virtualKey)
        {
            if (IsWindows)
            {
                // MAPVK_VK_TO_CHAR: the unshifted character (letters come back upper case).
                uint value = NativeMethods.MapVirtualKey((uint)virtualKey, 2) & 0x7FFF;
                return char.ToLowerInvariant((char)value);
            }
            Keys key = (Keys)virtualKey;
            if (key >= Keys.A && key <= Keys.Z)
                return (char)('a' + (key - Keys.A));
            if (key >= Keys.D0 && key <= Keys.D9)
                return (char)('0' + (key - Keys.D0));
            if (key >= Keys.NumPad0 && key <= Keys.NumPad9)
                return (char)('0' + (key - Keys.NumPad0));
            switch (key)
            {
                case Keys.Space: return ' ';
                case Keys.OemPeriod: case Keys.Decimal: return '.';
                case Keys.Oemcomma: return ',';
                case Keys.OemMinus: case Keys.Subtract: return '-';
                case Keys.Oemplus: return '=';
                case Keys.Add: return '+';
                case Keys.Multiply: return '*';
                case Keys.Divide: case Keys.OemQuestion: return '/';
                case Keys.OemSemicolon: return ';';
                case Keys.OemQuotes: return '\'';
                case Keys.OemOpenBrackets: return '[';
                case Keys.OemCloseBrackets: return ']';
                case Keys.OemPipe: return '\\';
                case Keys.Oemtilde: return '`';
                default: return '\0';
            }
        }

        /// <summary>
        /// Whether the window is minimized.
        /// </summary>
        public static bool IsIconic(IntPtr hWnd)
        {
            if (IsWindows)
                return NativeMethods.IsIconic(hWnd);
            Form form = Control.FromHandle(hWnd) as Form;
            return form != null && form.WindowState == FormWindowState.Minimized;
        }

        /// <summary>
        /// Brings the window to the front and activates it.
        /// </summary>
        public static bool SetForegroundWindow(IntPtr hWnd)
        {
            if (IsWindows)
                return NativeMethods.SetForegroundWindow(hWnd);
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null)
                return false;
            form.Activate();
            return true;
        }

        /// <summary>
        /// Shows, hides, minimizes, maximizes or restores the window; true when it was shown before.
        /// </summary>
        public static bool ShowWindow(IntPtr hWnd, ShowWindowStyle style)
        {
            if (IsWindows)
                return NativeMethods.ShowWindow(hWnd, (int)style);
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            bool wasVisible = control.Visible;
            Form form = control as Form;
            switch (style)
            {
                case ShowWindowStyle.SW_HIDE:
                    control.Visible = false;
                    break;
                case ShowWindowStyle.SW_SHOWMINIMIZED:
                case ShowWindowStyle.SW_MINIMIZE:
                case ShowWindowStyle.SW_SHOWMINNOACTIVE:
                    if (form != null)
                        form.WindowState = FormWindowState.Minimized;
                    control.Visible = true;
                    break;
                case ShowWindowStyle.SW_SHOWMAXIMIZED:
                    if (form != null)
                        form.WindowState = FormWindowState.Maximized;
                    control.Visible = true;
                    break;
                case ShowWindowStyle.SW_SHOWNORMAL:
                case ShowWindowStyle.SW_RESTORE:
                    if (form != null)
                        form.WindowState = FormWindowState.Normal;
                    control.Visible = true;
                    break;
                default:
                    control.Visible = true;
                    break;
            }
            return wasVisible;
        }

        /// <summary>
        /// The window at the screen point (IntPtr.Zero for none of the program's).
        /// </summary>
        public static IntPtr WindowFromPoint(Point screenPoint)
        {
            if (IsWindows)
                return NativeMethods.WindowFromPoint(new POINT { X = screenPoint.X, Y = screenPoint.Y });
            foreach (Form form in Application.OpenForms)
            {
                if (!form.Visible || !form.Bounds.Contains(screenPoint))
                    continue;
                Control found = form;
                Control child = found.GetChildAtPoint(found.PointToClient(screenPoint));
                while (child != null && child.Visible)
                {
                    found = child;
                    child = found.GetChildAtPoint(found.PointToClient(screenPoint));
                }
                return found.Handle;
            }
            return IntPtr.Zero;
        }

        /// <summary>
        /// Puts the message in the window's queue; false when it could not (no message queue off
        /// Windows).
        /// </summary>
        public static bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            if (IsWindows)
                return NativeMethods.PostMessage(hWnd, msg, wParam, lParam);
            return false;
        }
    }
}
