/*
 * Layered window for the radial menu. It adds a topmost switch through the Win32 SetWindowPos
 * call, centres the menu on the requested point while keeping it in the screen's working area, and
 * refits the radius on demand. It creates RadialMenuViewInfoEx, which UpdateSizeLocation casts
 * back to get the caption-based radius.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.Utils.Internal;
using DevExpress.XtraBars.Ribbon;

namespace LormeNix.DevEx.Structure
{
    internal class RadialMenuWindowEx : RadialMenuWindow
    {
        private const int SWP_NOSIZE = 0x1;
        private const int SWP_NOMOVE = 0x2;
        private const int SWP_SHOWWINDOW = 0x40;

        [DllImport("user32.dll")]
        public static extern IntPtr SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int Y, int cx, int cy, int wFlags);

        /// <summary>
        /// These are the SetWindowPos insert-after handles: -1 makes the window topmost and -2
        /// removes the topmost state.
        /// </summary>
        readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
        readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);

        private bool _topMost;

        public RadialMenuWindowEx(RadialMenu menu) : base(menu)
        {
            _topMost = true;
        }

        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }

        public bool TopMost
        {
            get
            {
                return _topMost;
            }
            set
            {
                _topMost = value;
                // Changes only the z-order: NOMOVE and NOSIZE make the zero position and size
                // ignored, and SHOWWINDOW also shows the window.
                SetWindowPos(Handle, _topMost ? HWND_TOPMOST : HWND_NOTOPMOST, 0, 0, 0, 0, SWP_NOMOVE | SWP_NOSIZE | SWP_SHOWWINDOW);
            }
        }

        protected override RadialMenuViewInfo CreateViewInfo()
        {
            return new RadialMenuViewInfoEx(this);
        }

        protected override Point CalcLocation(Point point)
        {
            // Shifts the point by half the window size so the menu is centred on it. For example,
            // point (500, 400) with a 300 by 300 window gives (350, 250) before clamping.
            int x = point.X - Bounds.Width / 2;
            int y = point.Y - Bounds.Height / 2;
            return CalcLocation(x, y);
        }

        private Point CalcLocation(int x, int y)
        {
            // Pulls the window back inside the working area of the screen that holds its top-left
            // corner. On each axis it checks the left or top edge before the right or bottom edge.
            Rectangle screen = Screen.FromPoint(new Point(x, y)).WorkingArea;
            if (x < screen.Left)
                x = screen.Left;
            else
                if (x + Bounds.Width > screen.Right)
                x = screen.Right - Bounds.Width;
            if (y < screen.Top)
                y = screen.Top;
            else
                if (y + Bounds.Height > screen.Bottom)
                y = screen.Bottom - Bounds.Height;
            return new Point(x, y);
        }
        public void UpdateSizeLocation()
        {
            // Does nothing while the window is hidden. MenuRadius is written only when it differs,
            // then the location is clamped and the window is resized and invalidated.
            if (IsVisible)
            {
                int radius = ((RadialMenuViewInfoEx)ViewInfo).CalculateMenuRadius();
                if (radius != Menu.MenuRadius)
                
                    Menu.MenuRadius = radius; 

                Location = CalcLocation(Location.X, Location.Y);
                UpdateSize(shouldInvalidate: true);

            }
        }
    }
}
